/*
 * Two data holders for a generated person name and business name, each of which can be turned into
 * XML and back with XmlSerializer, through a file or a string, and can print its whole state
 * through reflection. ToString joins the output of PropertiesToString and FieldsToString.
 * FieldsToString asks UseFieldsToString whether a field's type has its own public FieldsToString
 * method, and if so calls it through GetFieldValues so that the field's contents are printed
 * nested. The XML methods and the reflection dump work independently and share only the instance
 * fields. XML serialization covers the public read/write properties, so the private fields are
 * written only indirectly, through those properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Data;

namespace PFRandomDataProcessor
{
    /// <summary>
    /// Holds one generated person name as a first name, a middle initial and a last name, tagged
    /// with a language and a gender that callers set through the properties.
    /// </summary>
    public class RandomPersonName
    {
        private enNameLanguage _language;
        private enGender _gender;

        /// <summary>
        /// This field is private, so XmlSerializer leaves it out of the XML, but FieldsToString
        /// still lists it with the StringBuilder's current text.
        /// </summary>
        private StringBuilder _msg = new StringBuilder();

        /// <summary>
        /// The name parts start as empty strings rather than null, so a fresh instance prints empty
        /// text in the dumps instead of "&lt;null value&gt;".
        /// </summary>
        private string _firstName = string.Empty;
        private string _middleInitial = string.Empty;
        private string _lastName = string.Empty;


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances in
        /// LoadFromXmlFile.
        /// </summary>
        public RandomPersonName()
        {
        }

        public enNameLanguage Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string MiddleInitial
        {
            get { return _middleInitial; }
            set { _middleInitial = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public enGender Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }

        /// <summary>
        /// Writes this instance as XML to filePath, creating the file or overwriting an existing
        /// one, with StreamWriter's default UTF-8 encoding.
        /// </summary>
        public void SaveToXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomPersonName));
            // Closing at the end of the using block flushes the buffered XML to disk, and closes
            // the file even if Serialize throws.
            using (TextWriter textWriter = new StreamWriter(filePath))
            {
                serializer.Serialize(textWriter, this);
            }
        }

        /// <summary>
        /// Reads a file written by SaveToXmlFile and returns a new instance. Deserialize throws
        /// InvalidOperationException when the root element or content does not match this type.
        /// </summary>
        public static RandomPersonName LoadFromXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomPersonName));
            RandomPersonName obj;
            using (TextReader textReader = new StreamReader(filePath))
            {
                obj = (RandomPersonName)serializer.Deserialize(textReader);
            }
            return obj;
        }

        /// <summary>
        /// The output is the property block, a blank line, then the field block, each ending with
        /// CRLF line breaks.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.Append(PropertiesToString());
            b.Append("\r\n");
            b.Append(FieldsToString());
            b.Append("\r\n");
            return b.ToString();
        }

        /// <summary>
        /// Builds one line per property found by reflection. Each line holds accessor tags, then
        /// the property's full type name, its name and its value. For Language the line starts "
        /// &lt; public  get &gt;  &lt; public  set &gt; ", followed by the enum's full type name, "
        /// Language: " and the enum value's name.
        /// </summary>
        public string PropertiesToString()
        {
            PropertyInfo[] properties;
            int index = 0;
            StringBuilder b = new StringBuilder();
            Type instanceType = this.GetType();
            // The flags include NonPublic and Static, so non-public and static properties are
            // listed as well as the public instance ones.
            properties = instanceType.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

            b.Append("Class type:");
            b.Append(instanceType.FullName);
            b.Append("\r\nClass properties for");
            b.Append(instanceType.FullName);
            b.Append("\r\n");
            for (int i = 0; i <= properties.Length - 1; i++)
            {
                PropertyInfo prop = properties[i];
                // The value is read for every property that reflection returns, before any
                // accessor is checked.
                object propValue = prop.GetValue(this, null);

                // GetGetMethod(true) also returns non-public getters. An accessor that is neither
                // public nor private, such as a protected one, is tagged " internal ".
                if ((prop.GetGetMethod(true) != null))
                {
                    b.Append(" <");
                    if ((prop.GetGetMethod(true).IsPublic))
                    {
                        b.Append(" public ");
                    }
                    if ((prop.GetGetMethod(true).IsPrivate))
                    {
                        b.Append(" private ");
                    }
                    if ((!prop.GetGetMethod(true).IsPublic && !prop.GetGetMethod(true).IsPrivate))
                    {
                        b.Append(" internal ");
                    }
                    if ((prop.GetGetMethod(true).IsStatic))
                    {
                        b.Append(" static ");
                    }
                    b.Append(" get ");
                    b.Append("> ");
                }

                if ((prop.GetSetMethod(true) != null))
                {
                    b.Append(" <");
                    if ((prop.GetSetMethod(true).IsPublic))
                    {
                        b.Append(" public ");
                    }
                    if ((prop.GetSetMethod(true).IsPrivate))
                    {
                        b.Append(" private ");
                    }
                    if ((!prop.GetSetMethod(true).IsPublic && !prop.GetSetMethod(true).IsPrivate))
                    {
                        b.Append(" internal ");
                    }
                    if ((prop.GetSetMethod(true).IsStatic))
                    {
                        b.Append(" static ");
                    }
                    b.Append(" set ");
                    b.Append("> ");

                }
                b.Append(" ");
                b.Append(prop.PropertyType.FullName);
                b.Append(" ");
                b.Append(prop.Name);
                b.Append(": ");
                // A null value prints as "<null value>". Otherwise the value's own ToString is
                // used, so an empty name prints nothing after the colon.
                if ((propValue != null))
                {
                    b.Append(propValue.ToString());
                }
                else
                {
                    b.Append("<null value>");
                }
                b.Append("  ");

                // Array-typed properties also get one "Index n: value" entry per element. The
                // "#,##0" format uses the current culture, so index 1234 prints as "1,234" under
                // an English culture.
                if ((prop.PropertyType.IsArray))
                {
                    System.Collections.IList coll = (System.Collections.IList)prop.GetValue(this, null);
                    for (index = 0; index < coll.Count; index++)
                    {
                        b.Append("Index ");
                        b.Append(index.ToString("#,##0"));
                        b.Append(": ");
                        b.Append(coll[index].ToString());
                        b.Append("  ");
                    }
                }
                b.Append("\r\n");
            }
            return b.ToString();
        }

        /// <summary>
        /// Lists every field with its visibility and static tags, full type name, name and value.
        /// It includes the private backing fields, so the property values show up again here under
        /// names such as _firstName.
        /// </summary>
        public string FieldsToString()
        {
            FieldInfo[] fields;
            int index = 0;
            StringBuilder b = new StringBuilder();
            Type instanceType = this.GetType();

            fields = instanceType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty | BindingFlags.SetProperty);
            bool getFields = false;

            b.Append("\r\nClass fields for ");
            b.Append(instanceType.FullName);
            b.Append("\r\n");
            for (int j = 0; j <= fields.Length - 1; j++)
            {
                FieldInfo fld = fields[j];
                // The value is read through reflection, which also reaches private fields.
                object fldValue = fld.GetValue(this);
                if ((fld.IsPublic))
                {
                    b.Append(" public ");
                }
                if ((fld.IsPrivate))
                {
                    b.Append(" private ");
                }
                // Any field that is neither public nor private is tagged " internal ", the same
                // rule used for property accessors.
                if ((!fld.IsPublic && !fld.IsPrivate))
                {
                    b.Append(" internal ");
                }
                if ((fld.IsStatic))
                {
                    b.Append(" static ");
                }

                b.Append(" ");
                b.Append(fld.FieldType.FullName);
                b.Append(" ");
                b.Append(fld.Name);
                b.Append(": ");
                // Decides whether the field's value is printed through its type's own
                // FieldsToString instead of through ToString. For System.String this is false,
                // because string has no such method.
                getFields = UseFieldsToString(fld.FieldType);

                if ((fldValue != null))
                {
                    // The nested call is made only for a non-null value, because GetFieldValues
                    // needs an instance to invoke the method on.
                    if ((getFields == true))
                    {
                        b.Append(GetFieldValues(fldValue));
                    }
                    else
                    {
                        b.Append(fldValue.ToString());
                    }
                }
                else
                {
                    b.Append("<null value>");
                }
                b.Append("  ");

                // Array fields list their elements the same way as array properties, after the
                // field's own value.
                if ((fld.FieldType.IsArray))
                {
                    System.Collections.IList coll = (System.Collections.IList)fld.GetValue(this);
                    for (index = 0; index < coll.Count; index++)
                    {
                        b.Append("Index ");
                        b.Append(index.ToString("#,##0"));
                        b.Append(": ");
                        b.Append(coll[index].ToString());
                        b.Append("  ");
                    }
                }

                b.Append("\r\n");
            }
            return b.ToString();
        }

        /// <summary>
        /// Returns true when pType differs from this class by full name and has a public method
        /// named FieldsToString. A field of this class's own type is printed with ToString rather
        /// than another FieldsToString call. A field typed RandomBusinessName inside
        /// RandomPersonName would return true, because that class defines FieldsToString.
        /// </summary>
        private bool UseFieldsToString(Type pType)
        {
            bool returnFlag = false;
            if (pType.FullName != this.GetType().FullName)
            {
                // GetMethods() without flags returns only public methods, so a private
                // FieldsToString on pType does not count.
                MethodInfo[] methods = pType.GetMethods();

                foreach (MethodInfo m in methods)
                {
                    if (m.Name == "FieldsToString")
                    {
                        returnFlag = true;
                        break;
                    }
                }
            }
            return returnFlag;
        }

        /// <summary>
        /// Finds FieldsToString by name on the value's runtime type, which may be a subclass of the
        /// declared field type. It invokes the method with no arguments and returns its string.
        /// GetMethod throws AmbiguousMatchException if that type has more than one public overload
        /// with this name.
        /// </summary>
        private string GetFieldValues(object typeInstance)
        {
            Type instanceType;
            MethodInfo method;
            object methodValue;

            instanceType = typeInstance.GetType();
            method = instanceType.GetMethod("FieldsToString");
            methodValue = method.Invoke(typeInstance, null);

            return (string)methodValue;
        }

        /// <summary>
        /// Serializes into memory. Because StringWriter is UTF-16, the XML declaration in the
        /// result states encoding="utf-16".
        /// </summary>
        public string ToXmlString()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomPersonName));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Serializes to a string and parses that string back, so the DOM holds the same elements
        /// XmlSerializer writes: one for each public read/write property, under a RandomPersonName
        /// root.
        /// </summary>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument d = new XmlDocument();
            d.LoadXml(this.ToXmlString());
            return d;
        }
    }


    /// <summary>
    /// Holds one generated business name, tagged with a country and a language. It has the same XML
    /// and reflection-dump members as RandomPersonName, applied to its own type.
    /// </summary>
    public class RandomBusinessName
    {
        private enCountry _country;
        private enNameLanguage _language;

        private StringBuilder _msg = new StringBuilder();

        /// <summary>
        /// Starts empty rather than null, so the dumps print empty text for an unset name.
        /// </summary>
        private string _businessName = string.Empty;


        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// loading from a file or a string.
        /// </summary>
        public RandomBusinessName()
        {
        }

        public enCountry Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public enNameLanguage Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public string BusinessName
        {
            get { return _businessName; }
            set { _businessName = value; }
        }

        /// <summary>
        /// Writes this instance as XML to filePath, creating or overwriting the file.
        /// </summary>
        public void SaveToXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomBusinessName));
            // Closing at the end of the using block flushes the buffered XML to disk.
            using (TextWriter textWriter = new StreamWriter(filePath))
            {
                serializer.Serialize(textWriter, this);
            }
        }

        /// <summary>
        /// Rebuilds an instance from a file written by SaveToXmlFile. Deserialize throws
        /// InvalidOperationException if the XML does not match a RandomBusinessName root.
        /// </summary>
        public static RandomBusinessName LoadFromXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomBusinessName));
            RandomBusinessName obj;
            using (TextReader textReader = new StreamReader(filePath))
            {
                obj = (RandomBusinessName)serializer.Deserialize(textReader);
            }
            return obj;
        }

        /// <summary>
        /// The output is the property block, a blank line, the field block and a final CRLF.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.Append(PropertiesToString());
            b.Append("\r\n");
            b.Append(FieldsToString());
            b.Append("\r\n");
            return b.ToString();
        }

        /// <summary>
        /// Lists Country, Language and BusinessName, plus any non-public or static properties, with
        /// accessor tags, full type name, name and value, one per line.
        /// </summary>
        public string PropertiesToString()
        {
            PropertyInfo[] properties;
            int index = 0;
            StringBuilder b = new StringBuilder();
            Type instanceType = this.GetType();
            properties = instanceType.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

            b.Append("Class type:");
            b.Append(instanceType.FullName);
            b.Append("\r\nClass properties for");
            b.Append(instanceType.FullName);
            b.Append("\r\n");
            for (int i = 0; i <= properties.Length - 1; i++)
            {
                PropertyInfo prop = properties[i];
                object propValue = prop.GetValue(this, null);

                // A getter or setter that is neither public nor private is tagged " internal ".
                if ((prop.GetGetMethod(true) != null))
                {
                    b.Append(" <");
                    if ((prop.GetGetMethod(true).IsPublic))
                    {
                        b.Append(" public ");
                    }
                    if ((prop.GetGetMethod(true).IsPrivate))
                    {
                        b.Append(" private ");
                    }
                    if ((!prop.GetGetMethod(true).IsPublic && !prop.GetGetMethod(true).IsPrivate))
                    {
                        b.Append(" internal ");
                    }
                    if ((prop.GetGetMethod(true).IsStatic))
                    {
                        b.Append(" static ");
                    }
                    b.Append(" get ");
                    b.Append("> ");
                }

                if ((prop.GetSetMethod(true) != null))
                {
                    b.Append(" <");
                    if ((prop.GetSetMethod(true).IsPublic))
                    {
                        b.Append(" public ");
                    }
                    if ((prop.GetSetMethod(true).IsPrivate))
                    {
                        b.Append(" private ");
                    }
                    if ((!prop.GetSetMethod(true).IsPublic && !prop.GetSetMethod(true).IsPrivate))
                    {
                        b.Append(" internal ");
                    }
                    if ((prop.GetSetMethod(true).IsStatic))
                    {
                        b.Append(" static ");
                    }
                    b.Append(" set ");
                    b.Append("> ");

                }
                b.Append(" ");
                b.Append(prop.PropertyType.FullName);
                b.Append(" ");
                b.Append(prop.Name);
                b.Append(": ");
                if ((propValue != null))
                {
                    b.Append(propValue.ToString());
                }
                else
                {
                    b.Append("<null value>");
                }
                b.Append("  ");

                // Array-typed properties add indexed entries formatted with the current culture's
                // group separator.
                if ((prop.PropertyType.IsArray))
                {
                    System.Collections.IList coll = (System.Collections.IList)prop.GetValue(this, null);
                    for (index = 0; index < coll.Count; index++)
                    {
                        b.Append("Index ");
                        b.Append(index.ToString("#,##0"));
                        b.Append(": ");
                        b.Append(coll[index].ToString());
                        b.Append("  ");
                    }
                }
                b.Append("\r\n");
            }
            return b.ToString();
        }

        /// <summary>
        /// Lists _country, _language, _msg and _businessName the same way as in RandomPersonName. A
        /// field whose type exposes a public FieldsToString is printed through that method instead
        /// of ToString.
        /// </summary>
        public string FieldsToString()
        {
            FieldInfo[] fields;
            int index = 0;
            StringBuilder b = new StringBuilder();
            Type instanceType = this.GetType();

            fields = instanceType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty | BindingFlags.SetProperty);
            bool getFields = false;

            b.Append("\r\nClass fields for ");
            b.Append(instanceType.FullName);
            b.Append("\r\n");
            for (int j = 0; j <= fields.Length - 1; j++)
            {
                FieldInfo fld = fields[j];
                object fldValue = fld.GetValue(this);
                if ((fld.IsPublic))
                {
                    b.Append(" public ");
                }
                if ((fld.IsPrivate))
                {
                    b.Append(" private ");
                }
                if ((!fld.IsPublic && !fld.IsPrivate))
                {
                    b.Append(" internal ");
                }
                if ((fld.IsStatic))
                {
                    b.Append(" static ");
                }

                b.Append(" ");
                b.Append(fld.FieldType.FullName);
                b.Append(" ");
                b.Append(fld.Name);
                b.Append(": ");
                // The check is by method name only. Any type with a public member method called
                // FieldsToString gets the nested output.
                getFields = UseFieldsToString(fld.FieldType);

                if ((fldValue != null))
                {
                    if ((getFields == true))
                    {
                        b.Append(GetFieldValues(fldValue));
                    }
                    else
                    {
                        b.Append(fldValue.ToString());
                    }
                }
                else
                {
                    b.Append("<null value>");
                }
                b.Append("  ");

                if ((fld.FieldType.IsArray))
                {
                    System.Collections.IList coll = (System.Collections.IList)fld.GetValue(this);
                    for (index = 0; index < coll.Count; index++)
                    {
                        b.Append("Index ");
                        b.Append(index.ToString("#,##0"));
                        b.Append(": ");
                        b.Append(coll[index].ToString());
                        b.Append("  ");
                    }
                }

                b.Append("\r\n");
            }
            return b.ToString();
        }

        /// <summary>
        /// Returns false for this class's own type and for any type without a public FieldsToString
        /// method, including the enum and string field types here.
        /// </summary>
        private bool UseFieldsToString(Type pType)
        {
            bool returnFlag = false;
            if (pType.FullName != this.GetType().FullName)
            {
                MethodInfo[] methods = pType.GetMethods();

                foreach (MethodInfo m in methods)
                {
                    if (m.Name == "FieldsToString")
                    {
                        returnFlag = true;
                        break;
                    }
                }
            }
            return returnFlag;
        }

        /// <summary>
        /// Calls FieldsToString on the value's runtime type through reflection. FieldsToString only
        /// calls this for non-null values, after UseFieldsToString returned true.
        /// </summary>
        private string GetFieldValues(object typeInstance)
        {
            Type instanceType;
            MethodInfo method;
            object methodValue;

            instanceType = typeInstance.GetType();
            method = instanceType.GetMethod("FieldsToString");
            methodValue = method.Invoke(typeInstance, null);

            return (string)methodValue;
        }

        /// <summary>
        /// The result is UTF-16-declared XML that LoadFromXmlString can read back into an equal set
        /// of property values.
        /// </summary>
        public string ToXmlString()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomBusinessName));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Reverses ToXmlString. The reader is closed after a successful Deserialize. Input whose
        /// root or content does not match throws InvalidOperationException from Deserialize.
        /// </summary>
        public static RandomBusinessName LoadFromXmlString(string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RandomBusinessName));
            StringReader reader = new StringReader(xmlString);
            RandomBusinessName obj;
            obj = (RandomBusinessName)serializer.Deserialize(reader);
            reader.Close();
            return obj;
        }

        /// <summary>
        /// Round-trips through ToXmlString, so the document's root element is RandomBusinessName
        /// with one child element for each public read/write property.
        /// </summary>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument d = new XmlDocument();
            d.LoadXml(this.ToXmlString());
            return d;
        }


    }
}
