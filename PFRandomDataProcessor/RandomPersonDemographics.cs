/*
 * Holds a country and a birth date kept as text, writes them to XML and reads them back through
 * XmlSerializer, and renders itself as a reflective text dump. Only the public read/write
 * properties Country and BirthDate take part in serialization; the private _msg builder does not.
 * The constructor seeds BirthDate with a far-future date string, so an instance that is never
 * given a date still has a non-null value. ToString combines PropertiesToString and
 * FieldsToString. FieldsToString uses UseFieldsToString and GetFieldValues to let any field type
 * with a public FieldsToString method describe itself.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PFRandomDataProcessor {
	public class RandomPersonDemographics {
		/// <summary>
		/// Set in the constructor, not by an initializer. Only FieldsToString sees it, since it has
		/// no property and XmlSerializer skips it.
		/// </summary>
		private StringBuilder _msg;
		/// <summary>
		/// Left at the enum's zero value until Country is set, and serialized as that value.
		/// </summary>
		private enCountry _country;
		/// <summary>
		/// Free text: BirthDate accepts any string, with no date parsing or format check.
		/// </summary>
		private string _birthDate;

		/// <summary>
		/// XmlSerializer creates the object through this public parameterless constructor when
		/// loading, so a loaded instance first gets these defaults and then the XML values.
		/// </summary>
		public RandomPersonDemographics() {
			this._msg = new StringBuilder();
			// DateTime.MaxValue formatted as yyyy/MM/dd gives 9999/12/31 under a Gregorian culture
			// that uses '/'. The '/' is replaced by the current culture's date separator, so the
			// stored default can differ from one culture to another.
			this._birthDate = DateTime.MaxValue.ToString("yyyy/MM/dd");
		}

		public enCountry Country {
			get { return this._country; }
			set { this._country = value; }
		}

		public string BirthDate {
			get { return this._birthDate; }
			set { this._birthDate = value; }
		}

		/// <summary>
		/// The file at filePath is created or overwritten. Closing flushes the writer, so the file is
		/// complete only after this returns normally.
		/// </summary>
		public void SaveToXmlFile(string filePath) {
			XmlSerializer serializer = new XmlSerializer(typeof (RandomPersonDemographics));
			using (TextWriter textWriter = new StreamWriter(filePath)) {
				serializer.Serialize(textWriter, this);
			}
		}

		/// <summary>
		/// The file must hold XML written for this type. Anything else makes Deserialize throw;
		/// the reader is closed either way.
		/// </summary>
		public static RandomPersonDemographics LoadFromXmlFile(string filePath) {
			XmlSerializer deserializer = new XmlSerializer(typeof (RandomPersonDemographics));
			using (TextReader textReader = new StreamReader(filePath)) {
				RandomPersonDemographics obj = (RandomPersonDemographics) deserializer.Deserialize(textReader);
				return obj;
			}
		}

		/// <summary>
		/// The CRLF appended here plus the leading CRLF of FieldsToString leave a blank line
		/// between the property block and the field block.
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
			// Public, non-public, static and instance properties are asked for; this class yields
			// Country and BirthDate.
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
				// With true, GetGetMethod also returns non-public accessors, and anything neither
				// public nor private is written as internal. An unset BirthDate on a '/' culture
				// prints " < public  get >  < public  set >  System.String BirthDate: 9999/12/31
				// ".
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
				// Each element of an array-typed member is appended as "Index n: value". The #,##0
				// format turns index 2500 into 2,500 where commas group digits.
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
				// The decision uses the declared field type, whereas GetFieldValues finds the
				// method on the value's actual runtime type.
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
			// A field of this very class type is not delegated and falls back to ToString.
			// GetMethods lists only public methods, so a non-public FieldsToString is missed.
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
			// Invoke passes no arguments, so FieldsToString must take none, and two public
			// overloads of that name make GetMethod throw AmbiguousMatchException.
			MethodInfo mi = t.GetMethod("FieldsToString");
			object o = mi.Invoke(typeInstance, null);
			return (string) o;
		}

		public string ToXmlString() {
			XmlSerializer serializer = new XmlSerializer(typeof (RandomPersonDemographics));
			// Since a StringWriter reports UTF-16, the XML declaration names utf-16; this text is
			// what LoadFromXmlString takes back.
			StringWriter strWriter = new StringWriter();
			serializer.Serialize(strWriter, this);
			return strWriter.ToString();
		}

		public static RandomPersonDemographics LoadFromXmlString(string xmlString) {
			XmlSerializer deserializer = new XmlSerializer(typeof (RandomPersonDemographics));
			StringReader strReader = new StringReader(xmlString);
			// Country and BirthDate are taken from the XML. If BirthDate is absent there, the
			// constructor's far-future default remains.
			RandomPersonDemographics obj = (RandomPersonDemographics) deserializer.Deserialize(strReader);
			strReader.Close();
			return obj;
		}

		public XmlDocument ToXmlDocument() {
			XmlDocument xdoc = new XmlDocument();
			// The DOM comes from reparsing ToXmlString output, so its root element is
			// RandomPersonDemographics, with Country and BirthDate children.
			xdoc.LoadXml(this.ToXmlString());
			return xdoc;
		}
	} //end class
} //end namespace
