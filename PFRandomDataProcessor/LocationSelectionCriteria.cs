/*
 * Holds location filters (a country plus lists of regions, subregions, states or provinces, MSA
 * area codes and CMSA large cities) and converts them to and from XML through XmlSerializer,
 * either as a file, a string or an XmlDocument. Loading always builds a new instance instead of
 * filling the current one, and ToXmlDocument is built on ToXmlString. ToString uses reflection to
 * list every property and then every field with its modifiers, type and value. While listing
 * fields, it checks each field's type for a public FieldsToString method and calls it through
 * reflection in place of the plain ToString.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using PFCollectionsObjects;

namespace PFRandomDataProcessor {

    public class LocationSelectionCriteria {
        #region private variables

        /// <summary>
        /// A new instance holds the enum's default value until Country is assigned.
        /// </summary>
        private enCountry _country;
        private StringBuilder _msg = new StringBuilder();
        /// <summary>
        /// The lists start out empty rather than null, so callers can add items at once, but each
        /// setter replaces the whole list and will also accept null.
        /// </summary>
        private PFList<string> _regions = new PFList<string>();
        private PFList<string> _subRegions = new PFList<string>();
        private PFList<string> _statesProvinces = new PFList<string>();
        private PFList<string> _msaAreaCodes = new PFList<string>();
        private PFList<string> _cmsaLargeCities = new PFList<string>();
        #endregion
        #region constructor
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the instance it
        /// fills during LoadFromXmlFile and LoadFromXmlString.
        /// </summary>
        public LocationSelectionCriteria() {

        }

        public enCountry Country {
            get {
                return _country;
            }
            set {
                _country = value;
            }
        }

        /// <summary>
        /// The getter hands out the live list, so items added through it change this instance and
        /// are included in the next serialization.
        /// </summary>
        public PFList<string> Regions {
            get {
                return _regions;
            }
            set {
                _regions = value;
            }
        }

        public PFList<string> SubRegions {
            get {
                return _subRegions;
            }
            set {
                _subRegions = value;
            }
        }

        public PFList<string> StatesProvinces {
            get {
                return _statesProvinces;
            }
            set {
                _statesProvinces = value;
            }
        }

        public PFList<string> MsaAreaCodes {
            get {
                return _msaAreaCodes;
            }
            set {
                _msaAreaCodes = value;
            }
        }

        public PFList<string> CmsaLargeCities {
            get {
                return _cmsaLargeCities;
            }
            set {
                _cmsaLargeCities = value;
            }
        }
        /// <summary>
        /// This method will save the settings to xml file located at the 
        /// filePath parameter passed to this method.
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveToXmlFile(string filePath) {
            XmlSerializer xml = new XmlSerializer(typeof(LocationSelectionCriteria));
            // StreamWriter creates the file or overwrites an existing one; the using block closes
            // it even if Serialize throws.
            using (TextWriter txt = new StreamWriter(filePath)) {
                // XmlSerializer writes only public read/write members, so the private fields such
                // as _msg are not saved; only Country and the five lists are.
                xml.Serialize(txt, this);
            }
        }
        /// <summary>
        /// This static method will load and return a 
        /// LocationSelectionCriteria object from the file located at the filePath
        /// parameter passed to this method.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static LocationSelectionCriteria LoadFromXmlFile(string filePath) {
            XmlSerializer xml = new XmlSerializer(typeof(LocationSelectionCriteria));
            // The using block closes the file even if Deserialize throws on malformed XML.
            using (TextReader txtReader = new StreamReader(filePath)) {
                // Deserialize throws InvalidOperationException if the root element does not match
                // this type, and the using block still closes the file.
                LocationSelectionCriteria criteria = (LocationSelectionCriteria)xml.Deserialize(txtReader);
                return criteria;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// This method will write out the data members currently stored in this instance
        /// of the location selection criteria.  These data members are derived from the fields and the properties
        /// of this class.  This method uses reflection to determine the object as well as to get the
        /// data from the properties and fields.
        /// </summary>
        public override string ToString() {
            // The property block comes first and the field block second, each followed by a CRLF,
            // so a value that has both a property and a backing field appears twice.
            StringBuilder returnString = new StringBuilder();

            // get some object information
            returnString.Append(this.PropertiesToString());
            returnString.Append("\r\n");

            returnString.Append(this.FieldsToString());
            returnString.Append("\r\n");

            return returnString.ToString();
        }

        public string PropertiesToString() {
            StringBuilder returnString = new StringBuilder();

            Type objectType = this.GetType();
            // With NonPublic and Static included, the lookup also returns private and static
            // properties; FlattenHierarchy adds public and protected static properties from base
            // types.
            PropertyInfo[] pInfo = objectType.GetProperties(BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | System.Reflection.BindingFlags.Instance);

            // output the properties for this object
            returnString.Append("Class type:");
            returnString.Append(objectType.FullName);
            returnString.Append("\r\nClass properties for");
            returnString.Append(objectType.FullName);
            returnString.Append("\r\n");

            for (int i = 0; i <= pInfo.Length - 1; i++) {
                PropertyInfo pI = pInfo[i];
                object propertyValue = pI.GetValue(this, null);

                // GetGetMethod(true) also returns non-public accessors, and null means there is no
                // getter; for Regions the text so far is " < public  get > ", and the setter block
                // then adds " < public  set > ".
                if (pI.GetGetMethod(true) != null) {
                    returnString.Append(" <");
                    if (pI.GetGetMethod(true).IsPublic) {
                        returnString.Append(" public ");
                    }
                    if (pI.GetGetMethod(true).IsPrivate) {
                        returnString.Append(" private ");
                    }
                    // An accessor that is neither public nor private, such as internal or
                    // protected, is tagged internal.
                    if (!(pI.GetGetMethod(true).IsPublic || pI.GetGetMethod(true).IsPrivate)) {
                        returnString.Append(" internal ");
                    }
                    if (pI.GetGetMethod(true).IsStatic) {
                        returnString.Append(" static ");
                    }
                    returnString.Append(" get ");
                    returnString.Append("> ");
                }
                if (pI.GetSetMethod(true) != null) {
                    returnString.Append(" <");
                    if (pI.GetSetMethod(true).IsPublic) {
                        returnString.Append(" public ");
                    }
                    if (pI.GetSetMethod(true).IsPrivate) {
                        returnString.Append(" private ");
                    }
                    if (!(pI.GetSetMethod(true).IsPublic || pI.GetSetMethod(true).IsPrivate)) {
                        returnString.Append(" internal ");
                    }
                    if (pI.GetSetMethod(true).IsStatic) {
                        returnString.Append(" static ");
                    }
                    returnString.Append(" set ");
                    returnString.Append("> ");
                }
                returnString.Append(" ");
                returnString.Append(pI.PropertyType.FullName);
                returnString.Append(" ");
                returnString.Append(pI.Name);
                returnString.Append(": ");
                if (propertyValue != null) {
                    returnString.Append(propertyValue.ToString());
                } else {
                    returnString.Append("<null value>");
                }
                returnString.Append("  ");
                // PFList properties are not array types, so only the list's own ToString output
                // appears for them; for real arrays each item is added with its index formatted
                // "#,##0", for example 1234 as "1,234".
                if (pI.PropertyType.IsArray) {
                    IList t = (IList)pI.GetValue(this, null);
                    for (int j = 0; j < t.Count; j++) {
                        returnString.Append("Index ");
                        returnString.Append(j.ToString("#,##0"));
                        returnString.Append(": ");
                        returnString.Append(t[j].ToString());
                        returnString.Append("  ");
                    }
                }
                returnString.Append("\r\n");
            }
            return returnString.ToString();
        }

        public string FieldsToString() {
            StringBuilder returnString = new StringBuilder();

            Type objectType = this.GetType();
            // NonPublic returns the private backing fields such as _regions and _msg, and each one
            // is listed with the same modifier tags used for the properties.
            FieldInfo[] fiArray = objectType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty | BindingFlags.SetProperty);
            bool useFieldsToString = false;

            // output the fields for this object
            returnString.Append("\r\nClass fields for ");
            returnString.Append(objectType.FullName);
            returnString.Append("\r\n");
            int i = 0;
            for (i = 0; i <= fiArray.Length - 1; i++) {
                FieldInfo fI = fiArray[i];
                object fieldValue = fI.GetValue(this);

                if (fI.IsPublic) {
                    returnString.Append(" public ");
                }
                if (fI.IsPrivate) {
                    returnString.Append(" private ");
                }
                if (!(fI.IsPublic || fI.IsPrivate)) {
                    returnString.Append(" internal ");
                }
                if (fI.IsStatic) {
                    returnString.Append(" static ");
                }
                returnString.Append(" ");
                returnString.Append(fI.FieldType.FullName);
                returnString.Append(" ");
                returnString.Append(fI.Name);
                returnString.Append(": ");
                // The choice is made per field type: if the type has a FieldsToString method, its
                // output replaces ToString for that field's value.
                useFieldsToString = this.UseFieldsToString(fI.FieldType);
                if (fieldValue != null) {
                    if (useFieldsToString) {
                        returnString.Append(this.GetFieldValues(fieldValue));
                    } else {
                        returnString.Append(fieldValue.ToString());
                    }
                } else {
                    returnString.Append("<null value>");
                }
                returnString.Append("  ");
                if (fI.FieldType.IsArray) {
                    IList t = (IList)fI.GetValue(this);
                    for (int j = 0; j < t.Count; j++) {
                        returnString.Append("Index ");
                        returnString.Append(j.ToString("#,##0"));
                        returnString.Append(": ");
                        returnString.Append(t[j].ToString());
                        returnString.Append("  ");
                    }
                }
                returnString.Append("\r\n");
            }
            return returnString.ToString();
        }

        /// <summary>
        /// This method determines whether or not the type passed to this method has a
        /// FieldsToString method.  It is looking for a method that returns a string 
        /// so it can build up this classes string.  The fail back is a standard ToString.
        /// </summary>
        /// <param name="pType"></param>
        /// <returns></returns>
        private bool UseFieldsToString(Type pType) {
            bool returnCode = false;

            // Skipping fields whose type is this same class keeps a field of this type from
            // sending GetFieldValues back into this FieldsToString.
            if (pType.FullName != this.GetType().FullName) {
                // GetMethods() with no flags returns only public methods, so only a public
                // FieldsToString counts, and a match on the name alone is enough regardless of
                // parameters.
                MethodInfo[] mArray = pType.GetMethods();
                foreach (MethodInfo m in mArray) {
                    if (m.Name == "FieldsToString") {
                        returnCode = true;
                        break;
                    }
                }
            }
            return returnCode;
        }

        private string GetFieldValues(object typeInstance) {
            Type typeOfObject = typeInstance.GetType();
            // Looking up the method by name alone expects exactly one public FieldsToString;
            // Invoke with null arguments then needs it to take no parameters, and its result is
            // cast to string.
            MethodInfo mInfo = typeOfObject.GetMethod("FieldsToString");
            object Result = mInfo.Invoke(typeInstance, null);
            return (string)Result;
        }

        /// <summary>
        /// This method returns a string containing this location selection
        /// criteria in xml format.  It can be used to save and serialize
        /// the criteria to a file for later reuse.
        /// </summary>
        public string ToXmlString() {
            XmlSerializer mySerializer = new XmlSerializer(typeof(LocationSelectionCriteria));
            // A StringWriter is UTF-16, so the XML declaration in the returned string says utf-16.
            StringWriter textWriter = new StringWriter();

            mySerializer.Serialize(textWriter, this);
            return textWriter.ToString();
        }

        public static LocationSelectionCriteria LoadFromXmlString(string xmlString) {
            XmlSerializer mySerializer = new XmlSerializer(typeof(LocationSelectionCriteria));
            // LoadFromXmlString expects the text that ToXmlString produces, and, like
            // LoadFromXmlFile, it returns a new instance that shares no lists with the caller.
            StringReader textReader = new StringReader(xmlString);
            LocationSelectionCriteria criteria =
                (LocationSelectionCriteria)mySerializer.Deserialize(textReader);
            textReader.Close();
            return criteria;
        }

        public XmlDocument ToXmlDocument() {
            XmlDocument returnDoc = new XmlDocument();
            // The document is a separate copy parsed from the serialized string, so editing it
            // does not change this instance; LoadXml accepts the utf-16 declaration because the
            // input is already a string.
            returnDoc.LoadXml(this.ToXmlString());
            return returnDoc;
        }

        #endregion
    }
}
