/*
 * Holds one generated location as ten public properties, nine of them strings, plus a country
 * value, and moves it to and from XML with XmlSerializer through a file, a string or an
 * XmlDocument. ToXmlDocument builds on ToXmlString, and both load methods build a new instance
 * from XML. ToString uses reflection to list every property and then every field, with each
 * member's accessibility, type and current value. FieldsToString expands a field through that
 * field's own FieldsToString when the field's type has one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Xml;

namespace PFRandomDataProcessor
{
    public class RandomLocation
    {
        /// <summary>
        /// Has no initializer, so it holds the default value of its type until Country is set or
        /// XML supplies it.
        /// </summary>
        enCountry _country;
        StringBuilder _msg = new StringBuilder();

        /// <summary>
        /// The string fields start as String.Empty, so a fresh instance returns and prints empty
        /// strings instead of null. A property whose element is missing from loaded XML keeps this
        /// starting value.
        /// </summary>
        string _city = String.Empty;
        string _neighborhood = String.Empty;
        string _stateProvince = String.Empty;
        string _zipPostalCode = String.Empty;
        string _stateProvinceName = String.Empty;
        string _regionName = String.Empty;
        string _subRegionName = String.Empty;
        string _areaCode = String.Empty;
        string _countryCode = String.Empty;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the instance it fills
        /// during deserialization.
        /// </summary>
        public RandomLocation()
        {

        }

        public enCountry Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string Neighborhood
        {
            get { return _neighborhood; }
            set { _neighborhood = value; }
        }

        public string StateProvince
        {
            get { return _stateProvince; }
            set { _stateProvince = value; }
        }

        public string ZipPostalCode
        {
            get { return _zipPostalCode; }
            set { _zipPostalCode = value; }
        }

        public string StateProvinceName
        {
            get { return _stateProvinceName; }
            set { _stateProvinceName = value; }
        }

        public string RegionName
        {
            get { return _regionName; }
            set { _regionName = value; }
        }

        public string SubRegionName
        {
            get { return _subRegionName; }
            set { _subRegionName = value; }
        }

        public string AreaCode
        {
            get { return _areaCode; }
            set { _areaCode = value; }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }

        /// <summary>
        /// All backing fields are private, so the XML holds one element for each public read/write
        /// property: the ten properties above.
        /// </summary>
        public void SaveToXmlFile(string filePath)
        {

            XmlSerializer Serializer =
                new XmlSerializer(typeof(RandomLocation));
            // StreamWriter creates the file or overwrites an existing one at this path.
            // Closing the writer at the end of the using block flushes the buffered XML to disk,
            // and closes the file even if Serialize throws.
            using (TextWriter writer = new StreamWriter(filePath))
            {
                Serializer.Serialize(writer, this);
            }

        }

        /// <summary>
        /// Reads XML in the shape written by SaveToXmlFile or ToXmlString. StreamReader throws if
        /// the file is missing, and XmlSerializer throws InvalidOperationException when the XML
        /// does not match this type.
        /// </summary>
        public static RandomLocation LoadFromXmlFile(string filePath)
        {
            // Create an instance of the classtype to deserialize
            XmlSerializer Serializer = new XmlSerializer(typeof(RandomLocation));

            // Create text reader to read file; the using block closes it even if Deserialize throws.
            using (TextReader reader = new StreamReader(filePath))
            {
                // Create an instance of classtype using Deserialize method to convert
                // XML to an object.
                RandomLocation returnValue = (RandomLocation)Serializer.Deserialize(reader);

                // Returning from inside the using block still disposes the reader before the
                // caller receives the object.
                return returnValue;
            }

        }

        /// <summary>
        /// PropertiesToString ends every line with CRLF, and FieldsToString begins with one. With
        /// the CRLF added here between them, the two sections are separated by blank lines.
        /// </summary>
        public override string ToString()
        {
            StringBuilder retVal = new StringBuilder();
            retVal.Append(PropertiesToString());
            retVal.Append("\r\n");
            retVal.Append(FieldsToString());
            retVal.Append("\r\n");

            return retVal.ToString();
        }

        public string PropertiesToString()
        {
            StringBuilder retVal = new StringBuilder();

            // GetType returns the runtime type, so an instance of a derived class lists that
            // class's members too. The flags include NonPublic and Static, so private and static
            // properties are listed along with the public ones.
            Type thisType = this.GetType();

            // Class properties
            PropertyInfo[] propInfo = thisType.GetProperties(BindingFlags.Public
                       | BindingFlags.NonPublic
                       | BindingFlags.Instance
                       | BindingFlags.Static
                       | BindingFlags.FlattenHierarchy);

            retVal.Append("Class type:");
            retVal.Append(thisType.FullName);
            retVal.Append("\r\nClass properties for");
            retVal.Append(thisType.FullName);
            retVal.Append("\r\n");

            int i = 0;
            for (i = 0; i <= propInfo.Length - 1; i++)
            {

                System.Reflection.PropertyInfo pInfo = propInfo[i];
                // The value is read through the property's getter before its accessors are
                // described.
                object value = pInfo.GetValue(this, null);
                // GetGetMethod(true) also returns non-public accessors and is null only when the
                // property has no get accessor. A public getter produces " < public  get > ".
                if (pInfo.GetGetMethod(true) != null)
                {
                    retVal.Append(" <");
                    if (pInfo.GetGetMethod(true).IsPublic)
                    {
                        retVal.Append(" public ");
                    }
                    if (pInfo.GetGetMethod(true).IsPrivate)
                    {
                        retVal.Append(" private ");
                    }
                    // Any accessor that is neither public nor private is labeled internal, and
                    // that includes protected accessors.
                    if (!(pInfo.GetGetMethod(true).IsPublic) && !(pInfo.GetGetMethod(true).IsPrivate))
                    {
                        retVal.Append(" internal ");
                    }
                    if (pInfo.GetGetMethod(true).IsStatic)
                    {
                        retVal.Append(" static ");
                    }
                    retVal.Append(" get ");
                    retVal.Append("> ");

                }

                // Setters are described the same way. For City set to Paris, the whole line reads
                // " < public  get >  < public  set >  System.String City: Paris  " followed by
                // CRLF.
                if (pInfo.GetSetMethod(true) != null)
                {
                    retVal.Append(" <");
                    if (pInfo.GetSetMethod(true).IsPublic)
                    {
                        retVal.Append(" public ");
                    }
                    if (pInfo.GetSetMethod(true).IsPrivate)
                    {
                        retVal.Append(" private ");
                    }
                    if (!(pInfo.GetSetMethod(true).IsPublic) && !(pInfo.GetSetMethod(true).IsPrivate))
                    {
                        retVal.Append(" internal ");
                    }
                    if (pInfo.GetSetMethod(true).IsStatic)
                    {
                        retVal.Append(" static ");
                    }
                    retVal.Append(" set ");
                    retVal.Append("> ");

                }

                retVal.Append(" ");
                retVal.Append(pInfo.PropertyType.FullName);
                retVal.Append(" ");
                retVal.Append(pInfo.Name);
                retVal.Append(": ");
                // A null value prints "<null value>", while an empty string prints nothing after
                // the colon.
                if (value != null)
                {
                    retVal.Append(value.ToString());
                }
                else { retVal.Append("<null value>"); }
                retVal.Append("  ");

                // After the array's own ToString text, each element is listed with its index. The
                // "#,##0" format uses the current culture, so index 1234 prints as 1,234 under
                // comma grouping.
                if (pInfo.PropertyType.IsArray)
                {

                    IList theList = (IList)pInfo.GetValue(this, null);
                    for (int j = 0; j < theList.Count; j++)
                    {
                        retVal.Append("Index ");
                        retVal.Append(j.ToString("#,##0"));
                        retVal.Append(": ");
                        retVal.Append(theList[j].ToString());
                        retVal.Append("  ");
                    }

                }

                retVal.Append("\r\n");
            }

            return retVal.ToString();

        }

        /// <summary>
        /// Lists the fields of the runtime type with the same reflection approach as
        /// PropertiesToString, but without angle-bracketed accessor groups. For example, _city set
        /// to Paris prints " private  System.String _city: Paris  ".
        /// </summary>
        public string FieldsToString()
        {
            StringBuilder retVal = new StringBuilder();
            Type thisType = this.GetType();

            // Class fields
            FieldInfo[] fieldInfo = thisType.GetFields(BindingFlags.Public
                                        | BindingFlags.NonPublic
                                        | BindingFlags.Instance
                                        | BindingFlags.Static
                                        | BindingFlags.FlattenHierarchy
                                        | BindingFlags.GetProperty
                                        | BindingFlags.SetProperty);

            // Recomputed for each field from that field's declared type.
            bool useFieldsToString = false;

            retVal.Append("\r\nClass fields for ");
            retVal.Append(thisType.FullName);
            retVal.Append("\r\n");

            int i = 0;
            for (i = 0; i <= fieldInfo.Length - 1; i++)
            {

                System.Reflection.FieldInfo fInfo = fieldInfo[i];
                object value = fInfo.GetValue(this);
                if (fInfo.IsPublic)
                {
                    retVal.Append(" public ");
                }
                if (fInfo.IsPrivate)
                {
                    retVal.Append(" private ");
                }
                if (!(fInfo.IsPublic) && !(fInfo.IsPrivate))
                {
                    retVal.Append(" internal ");
                }
                if (fInfo.IsStatic)
                {
                    retVal.Append(" static ");
                }

                retVal.Append(" ");
                retVal.Append(fInfo.FieldType.FullName);
                retVal.Append(" ");
                retVal.Append(fInfo.Name);
                retVal.Append(": ");

                // The decision uses the field's declared type, but GetFieldValues looks up the
                // method on the runtime type of the value.
                useFieldsToString = UseFieldsToString(fInfo.FieldType);

                if (value != null)
                {
                    // When the field's type has a FieldsToString method, that method's multi-line
                    // output is placed inline after the colon instead of the value's ToString.
                    if (useFieldsToString)
                    { retVal.Append(GetFieldValues(value)); }
                    else { retVal.Append(value.ToString()); }
                }
                else { retVal.Append("<null value>"); }
                retVal.Append("  ");

                // Array fields also list each element by index, in the same way as array
                // properties.
                if (fInfo.FieldType.IsArray)
                {

                    IList theList = (IList)fInfo.GetValue(this);
                    for (int j = 0; j < theList.Count; j++)
                    {
                        retVal.Append("Index ");
                        retVal.Append(j.ToString("#,##0"));
                        retVal.Append(": ");
                        retVal.Append(theList[j].ToString());
                        retVal.Append("  ");
                    }

                }

                retVal.Append("\r\n");
            }

            return retVal.ToString();


        }

        /// <summary>
        /// Returns true only when pType's full name differs from this object's runtime type and
        /// pType has a public method named FieldsToString. A field of this object's own type is
        /// therefore printed with ToString rather than expanded. Strings and StringBuilder have no
        /// such method, so they return false.
        /// </summary>
        private bool UseFieldsToString(Type pType)
        {
            bool retVal = false;

            if (pType.FullName != this.GetType().FullName)
            {

                MethodInfo[] methods = pType.GetMethods();

                foreach (MethodInfo method in methods)
                {
                    if (method.Name == "FieldsToString")
                    {

                        retVal = true;
                        break;

                    }
                }
            }



            return retVal;

        }

        /// <summary>
        /// Finds FieldsToString by name on the value's runtime type and calls it with no arguments.
        /// It is only called after UseFieldsToString returned true and the value was checked for
        /// null.
        /// </summary>
        private string GetFieldValues(object typeInstance)
        {
            Type type = typeInstance.GetType();
            MethodInfo methodInfo = type.GetMethod("FieldsToString");
            object result = methodInfo.Invoke(typeInstance, null);

            return (string)result;

        }

        /// <summary>
        /// Produces the same elements as SaveToXmlFile, but in memory. Because StringWriter reports
        /// UTF-16, the XML declaration names utf-16 as the encoding.
        /// </summary>
        public string ToXmlString()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(RandomLocation));
            StringWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, this);

            return textWriter.ToString();
        }

        /// <summary>
        /// The in-memory counterpart of LoadFromXmlFile, and it accepts the output of ToXmlString.
        /// </summary>
        public static RandomLocation LoadFromXmlString(string xmlString)
        {

            // Create an instance of the classtype to deserialize
            XmlSerializer Serializer = new XmlSerializer(typeof(RandomLocation));

            StringReader reader = new StringReader(xmlString);

            // Create an instance of classtype using Deserialize method to convert
            // XML to an object.
            RandomLocation returnValue = (RandomLocation)Serializer.Deserialize(reader);

            reader.Close();

            return returnValue;

        }

        /// <summary>
        /// Serializes to a string first and then parses that text, so the document contains exactly
        /// what ToXmlString produces.
        /// </summary>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ToXmlString());

            return doc;
        }

    }
}
