/*
 * Holds a country and a first address line, writes them to XML and reads them back through
 * XmlSerializer, by file or by string, and describes itself as text by reflection. XmlSerializer
 * works through the public read/write properties Country and AddressLine1, so the private _msg
 * builder never reaches the XML. ToString joins PropertiesToString and FieldsToString. For each
 * field, FieldsToString asks UseFieldsToString whether the field's declared type has a public
 * FieldsToString method; if so, GetFieldValues calls that method on the value instead of its
 * ToString. ToXmlDocument parses the output of ToXmlString, so both carry the same XML.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PFRandomDataProcessor {
	public class RandomAddressLine1 {
		/// <summary>
		/// Holds the enum's zero value until Country is set, and that value is what gets serialized
		/// for an unset instance.
		/// </summary>
		private enCountry _country;
		/// <summary>
		/// No property exposes this builder, so XmlSerializer skips it, but FieldsToString still
		/// lists it because that method reads private fields too.
		/// </summary>
		private StringBuilder _msg = new StringBuilder();
		/// <summary>
		/// Starts empty rather than null, so an unset instance lists as an empty value instead of
		/// "&lt;null value&gt;" and still writes an AddressLine1 element.
		/// </summary>
		private string _addressLine1 = String.Empty;

		/// <summary>
		/// XmlSerializer builds instances through this public parameterless constructor when either
		/// Load method runs.
		/// </summary>
		public RandomAddressLine1() {}

		public enCountry Country {
			get { return this._country; }
			set { this._country = value; }
		}

		public string AddressLine1 {
			get { return this._addressLine1; }
			set { this._addressLine1 = value; }
		}

		/// <summary>
		/// The file at filePath is created or overwritten. Closing flushes the writer, so the file is
		/// complete only after this returns normally.
		/// </summary>
		public void SaveToXmlFile(string filePath) {
			XmlSerializer serializer = new XmlSerializer(typeof (RandomAddressLine1));
			using (TextWriter textWriter = new StreamWriter(filePath)) {
				serializer.Serialize(textWriter, this);
			}
		}

		/// <summary>
		/// The file must hold XML written for this type. Anything else makes Deserialize throw;
		/// the reader is closed either way.
		/// </summary>
		public static RandomAddressLine1 LoadFromXmlFile(string filePath) {
			XmlSerializer deserializer = new XmlSerializer(typeof (RandomAddressLine1));
			using (TextReader textReader = new StreamReader(filePath)) {
				RandomAddressLine1 obj = (RandomAddressLine1) deserializer.Deserialize(textReader);
				return obj;
			}
		}

		/// <summary>
		/// The property block comes first. The field block starts with its own CRLF, so a blank
		/// line separates the two blocks.
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append(this.PropertiesToString());
			sb.Append("\r\n");
			sb.Append(this.FieldsToString());
			sb.Append("\r\n");
			return sb.ToString();
		}

		public string PropertiesToString() {
			StringBuilder sb = new StringBuilder();
			Type t = this.GetType();
			// Static and non-public properties are asked for as well as public ones; for this
			// class the result is Country and AddressLine1.
			PropertyInfo[] pia =
				t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance |
				                BindingFlags.FlattenHierarchy);
			sb.Append("Class type:");
			sb.Append(t.FullName);
			sb.Append("\r\nClass properties for");
			sb.Append(t.FullName);
			sb.Append("\r\n");
			for (int x = 0; x <= pia.Length - 1; x++) {
				PropertyInfo pi = pia[x];
				object o = pi.GetValue(this, null);
				// GetGetMethod(true) also returns non-public accessors, and any accessor that is
				// neither public nor private is labeled internal. For AddressLine1 holding "abc",
				// the line reads " < public  get >  < public  set >  System.String AddressLine1:
				// abc  ".
				if (pi.GetGetMethod(true) != null) {
					sb.Append(" <");
					if (pi.GetGetMethod(true).IsPublic) sb.Append(" public ");
					if (pi.GetGetMethod(true).IsPrivate) sb.Append(" private ");
					if ((!pi.GetGetMethod(true).IsPublic) && (!pi.GetGetMethod(true).IsPrivate))
						sb.Append(" internal ");
					if (pi.GetGetMethod(true).IsStatic) sb.Append(" static ");
					sb.Append(" get ");
					sb.Append("> ");
				}
				if (pi.GetSetMethod(true) != null) {
					sb.Append(" <");
					if (pi.GetSetMethod(true).IsPublic) sb.Append(" public ");
					if (pi.GetSetMethod(true).IsPrivate) sb.Append(" private ");
					if ((!pi.GetSetMethod(true).IsPublic) && (!pi.GetSetMethod(true).IsPrivate))
						sb.Append(" internal ");
					if (pi.GetSetMethod(true).IsStatic) sb.Append(" static ");
					sb.Append(" set ");
					sb.Append("> ");
				}
				sb.Append(" ");
				sb.Append(pi.PropertyType.FullName);
				sb.Append(" ");
				sb.Append(pi.Name);
				sb.Append(": ");
				if (o != null) {
					sb.Append(o.ToString());
				} else {
					sb.Append("<null value>");
				}
				sb.Append("  ");
				// After the value, each element of an array-typed member is appended as "Index n:
				// value". The format #,##0 groups thousands, so index 1234 prints as 1,234 under a
				// culture with a comma group separator.
				if (pi.PropertyType.IsArray) {
					IList array = (IList) pi.GetValue(this, null);
					for (int idx = 0; idx < array.Count; idx++) {
						sb.Append("Index ");
						sb.Append(idx.ToString("#,##0"));
						sb.Append(": ");
						sb.Append(array[idx].ToString());
						sb.Append("  ");
					}
				}
				sb.Append("\r\n");
			}
			return (sb.ToString());
		}

		public string FieldsToString() {
			StringBuilder sb = new StringBuilder();
			bool useFieldToString = false;
			Type t = this.GetType();
			FieldInfo[] fia =
				t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance |
				            BindingFlags.FlattenHierarchy | BindingFlags.GetProperty | BindingFlags.SetProperty);
			sb.Append("\r\nClass fields for ");
			sb.Append(t.FullName);
			sb.Append("\r\n");
			for (int x = 0; x <= fia.Length - 1; x++) {
				FieldInfo fi = fia[x];
				object o = fi.GetValue(this);
				if (fi.IsPublic) sb.Append(" public ");
				if (fi.IsPrivate) sb.Append(" private ");
				if ((!fi.IsPublic) && (!fi.IsPrivate)) sb.Append(" internal ");
				if (fi.IsStatic) sb.Append(" static ");
				sb.Append(" ");
				sb.Append(fi.FieldType.FullName);
				sb.Append(" ");
				sb.Append(fi.Name);
				sb.Append(": ");
				// The choice goes by the field's declared type, while GetFieldValues looks the
				// method up on the value's runtime type.
				useFieldToString = UseFieldsToString(fi.FieldType);
				if (o != null) {
					if (useFieldToString) {
						sb.Append(this.GetFieldValues(o));
					} else {
						sb.Append(o.ToString());
					}
				} else {
					sb.Append("<null value>");
				}
				sb.Append("  ");
				if (fi.FieldType.IsArray) {
					IList array = (IList) fi.GetValue(this);
					for (int idx = 0; idx < array.Count; idx++) {
						sb.Append("Index ");
						sb.Append(idx.ToString("#,##0"));
						sb.Append(": ");
						sb.Append(array[idx].ToString());
						sb.Append("  ");
					}
				}
				sb.Append("\r\n");
			}
			return (sb.ToString());
		}

		private bool UseFieldsToString(Type pType) {
			bool useFieldsToString = false;
			// A field whose type has the same full name as this class is never delegated and falls
			// back to ToString. GetMethods returns only public methods, so a non-public
			// FieldsToString is not found.
			if (pType.FullName != this.GetType().FullName) {
				MethodInfo[] methods = pType.GetMethods();
				foreach (MethodInfo mi in methods) {
					if (mi.Name == "FieldsToString") {
						useFieldsToString = true;
						break;
					}
				}
			}
			return (useFieldsToString);
		}

		private string GetFieldValues(object typeInstance) {
			Type t = typeInstance.GetType();
			// Invoke is called with no arguments, so the found method must be parameterless. If
			// the type has more than one public FieldsToString, GetMethod throws
			// AmbiguousMatchException.
			MethodInfo mi = t.GetMethod("FieldsToString");
			object o = mi.Invoke(typeInstance, null);
			return (string) o;
		}

		public string ToXmlString() {
			XmlSerializer serializer = new XmlSerializer(typeof (RandomAddressLine1));
			// A StringWriter reports UTF-16, so the XML declaration in the returned text names
			// utf-16; LoadFromXmlString takes this text back as input.
			StringWriter strWriter = new StringWriter();
			serializer.Serialize(strWriter, this);
			return strWriter.ToString();
		}

		public static RandomAddressLine1 LoadFromXmlString(string xmlString) {
			XmlSerializer deserializer = new XmlSerializer(typeof (RandomAddressLine1));
			StringReader strReader = new StringReader(xmlString);
			// Only Country and AddressLine1 come back from the XML; _msg is the fresh builder made
			// by the field initializer.
			RandomAddressLine1 obj = (RandomAddressLine1) deserializer.Deserialize(strReader);
			strReader.Close();
			return obj;
		}

		public XmlDocument ToXmlDocument() {
			XmlDocument xdoc = new XmlDocument();
			// The root element is RandomAddressLine1, with Country and AddressLine1 as child
			// elements, because the DOM is parsed from the serializer's own output.
			xdoc.LoadXml(this.ToXmlString());
			return xdoc;
		}
	} //end class
} //end namespace
