using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace PFRandomDataProcessor {
  
  /// <summary>
  /// This class contains properties and methods to serialize/deserialize
  /// object properties and fields for the RandomBytesDataRequest class. 
  /// </summary>
  public class RandomBytesDataRequest {

    /// <summary>
    /// This variable is associated with the OutputByte property, 
    /// and indicates that the random byte values will be returned as 
    /// bytes - by calling the RandomBytesData.Next() methods.    
    /// </summary>
    private bool _outputByte;

    /// <summary>
    /// This variable is associated with the OutputChar property, 
    /// and indicates that the random byte values will be returned as 
    /// chars.
    /// </summary>
    private bool _outputChar;

    /// <summary>
    /// This variable is associated with the OutputArrayOfValues property, 
    /// and indicates that the random byte values will be returned as 
    /// bytes - by calling the RandomBytesData.GetBytes() method.
    /// </summary>
    private bool _outputArrayOfValues;

    /// <summary>
    /// This variable is associated with the OutputSingleValue property, 
    /// and indicates that the random byte values will be returned as 
    /// bytes - by calling the RandomBytesData.Next() method.    
    /// </summary>
    private bool _outputSingleValue;
    
    /// <summary>
    /// This StringBuilder object accumulates status and diagnostic message information.
    /// </summary>
    private StringBuilder _msg = new StringBuilder();

    /// <summary>
    /// This variable is associated with the RandomBytesDataRequest.Name property, and
    /// specifies the name to be assigned to a specific object.
    /// </summary>
    private string _name = string.Empty;

    /// <summary>
    /// This variable is associated with the MinArrayLength property, and
    /// specifies the minimum array length, when random byte data is being 
    /// output as a set of bytes in a byte array.
    /// </summary>
    private string _minArrayLength = string.Empty;

    /// <summary>
    /// This variable is associated with the MaxArrayLength property, and
    /// specifies the maximum array length, when random byte data is being 
    /// output as a set of bytes in a byte array.
    /// </summary>
    private string _maxArrayLength = string.Empty;

    /// <summary>
    /// This variable is associated with the NumRandomDataItems property, and
    /// specifies the number of random data items to be produced.
    /// </summary>
    private int _numRandomDataItems = 1000;


    ///The constructor method that initializes this object.
    public RandomBytesDataRequest() {

    }

    /// <summary>
    /// As in the boolean request, every public read-write property here becomes an element in the
    /// XML that SaveToXmlFile writes.
    /// </summary>
    public string Name {
      get { return _name; }
      set { _name = value; }
    }
    
    public bool OutputByte {
      get { return _outputByte; } 
      set { _outputByte = value; }
    }
    
    public bool OutputChar {
      get { return _outputChar; } 
      set { _outputChar = value; }
    }

    public bool OutputArrayOfValues {
      get { return _outputArrayOfValues; } 
      set { _outputArrayOfValues = value; }
    }

    /// <summary>
    /// Stored as text and defaulted to an empty string; nothing here parses it or checks that it is
    /// not greater than MaxArrayLength.
    /// </summary>
    public string MinArrayLength {
      get { return _minArrayLength; } 
      set { _minArrayLength = value; }
    }

    /// <summary>
    /// Empty by default like MinArrayLength; any text, including non-numeric text, is stored and
    /// serialized unchanged.
    /// </summary>
    public string MaxArrayLength {
      get { return _maxArrayLength; } 
      set { _maxArrayLength = value; }
    }

    /// <summary>
    /// All four output flags default to false, and nothing here keeps them mutually exclusive, so
    /// any combination can be set and saved.
    /// </summary>
    public bool OutputSingleValue {
      get { return _outputSingleValue; } 
      set { _outputSingleValue = value; }
    }

    /// <summary>
    /// Defaults to 1000 with no bounds check, so zero or a negative value is accepted.
    /// </summary>
    public int NumRandomDataItems {
      get { return _numRandomDataItems; } 
      set { _numRandomDataItems = value; }
    }

    /// <summary>
    /// Saves RandomBytesDataRequest parameters to an XML file.
    /// </summary>
    /// <param name="filePath">String: Contains the path & file name of the output XML file to save.</param>
    public void SaveToXmlFile(string filePath) {

      XmlSerializer mySerializer = new XmlSerializer(typeof(RandomBytesDataRequest));

      // To write to a file, create a StreamWriter object; the using block closes it even if
      // Serialize throws.
      using (TextWriter myWriter = new StreamWriter(filePath)) {
        mySerializer.Serialize(myWriter, this);
      }
    }
    
    /// <summary>
    /// Reads an XML file containing RandomBytesDataRequest serialized data, 
    /// then passes the deserialzed data to the RandomDataProcessor.RandomBytesDataRequest 
    /// object instance and returns it to the calling procedure.
    /// </summary>
    /// <param name="filePath">String: Contains the file path and name of the XML file
    /// containing serialized RandomBytesDataRequest data to be deserialized.</param>
    /// <returns>RandomBytesDataRequest: A RandomBytesDataRequest object containing deserialized 
    /// object properties and fields retrieved from the XML serialized file.</returns>
    public static RandomBytesDataRequest LoadFromXmlFile(string filePath) {
      
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(RandomBytesDataRequest));

      // To read the file, create a StreamReader; the using block closes it even if Deserialize
      // throws.
      using (TextReader xmlReader = new StreamReader(filePath)) {

        //  Do not process DTDs or resolve external entities.
        System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
        // Any DOCTYPE in the input makes loading throw instead of being processed.
        readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        System.Xml.XmlReader safeReader = System.Xml.XmlReader.Create(xmlReader, readerSettings);

        // Call the Deserialize method and cast to the object type.
        RandomBytesDataRequest localRequest =  (RandomBytesDataRequest)xmlSerializer.Deserialize(safeReader);

        // Elements absent from the file keep their defaults, such as empty array lengths and 1000
        // items.
        return localRequest;
      }
    }
    
    
    /// <summary>
    /// Iterates through the object's properties and fields and returns a formatted string of the
    /// names, types and current values.
    /// </summary>
    /// <returns></returns>
    public override string ToString() {
      
      StringBuilder pMsg = new StringBuilder();

      pMsg.Append(this.PropertiesToString());
      pMsg.Append("\r\n");
      pMsg.Append(this.FieldsToString());
      pMsg.Append("\r\n");

      return pMsg.ToString();
    }

    /// <summary>
    /// Iterates through the object's properties and returns a formatted string of the property
    /// names, types and current property values.  This method should be called if the
    /// ToString() method has been overridden and should instead return other criteria
    /// of information to the calling process.
    /// </summary>
    /// <returns>String object.</returns>
    public string PropertiesToString() {
      
      StringBuilder pMsg = new StringBuilder();
      object fieldValue = null;
      Type thisType = this.GetType();
      PropertyInfo[] thisPropertyInfo = null;


      // Non-public and static properties are listed as well as public ones.
      thisPropertyInfo = thisType.GetProperties(BindingFlags.Public | 
                                                BindingFlags.NonPublic | BindingFlags.Instance |
                                                BindingFlags.Static |
                                                BindingFlags.FlattenHierarchy);

      pMsg.Append("Class type:");
      pMsg.Append(thisType.FullName);
      pMsg.Append("\r\nClass properties for");
      pMsg.Append(thisType.FullName);
      pMsg.Append("\r\n");

      for(int x = 0; x<=(thisPropertyInfo.Length - 1); x++) {

        try {
          // A failing getter is shown as a fixed message so the rest of the listing still prints.
          fieldValue = thisPropertyInfo[x].GetValue(this, null);
        } catch {
          fieldValue = "Unable to retrieve value.";
        }

        //  Get property accessor details.
        if(thisPropertyInfo[x].GetGetMethod(true) != null) {
          pMsg.Append(" <");
          if(thisPropertyInfo[x].GetGetMethod(true).IsPublic) pMsg.Append(" public ");
          if(thisPropertyInfo[x].GetGetMethod(true).IsPrivate) pMsg.Append(" private ");
          if(!thisPropertyInfo[x].GetGetMethod(true).IsPublic && !thisPropertyInfo[x].GetGetMethod(true).IsPrivate) pMsg.Append(" internal ");
          if(thisPropertyInfo[x].GetGetMethod(true).IsStatic) pMsg.Append(" static ");
          pMsg.Append(" get ");
          pMsg.Append("> ");
        }
        if(thisPropertyInfo[x].GetSetMethod(true) != null) {
          pMsg.Append(" <");
          if(thisPropertyInfo[x].GetSetMethod(true).IsPublic) pMsg.Append(" public ");
          if(thisPropertyInfo[x].GetSetMethod(true).IsPrivate) pMsg.Append(" private ");
          if(!thisPropertyInfo[x].GetSetMethod(true).IsPublic && !thisPropertyInfo[x].GetSetMethod(true).IsPrivate) pMsg.Append(" internal ");
          if(thisPropertyInfo[x].GetSetMethod(true).IsStatic) pMsg.Append(" static ");
          pMsg.Append(" set ");
          pMsg.Append("> ");
        }

        pMsg.Append(" ");
        pMsg.Append(thisPropertyInfo[x].PropertyType.FullName);
        pMsg.Append(" ");
        pMsg.Append(thisPropertyInfo[x].Name);
        pMsg.Append(": ");
        if(fieldValue != null) {
          pMsg.Append(fieldValue.ToString());
        } else {
          pMsg.Append("<null value>");
        }
        pMsg.Append("  ");

        //  If property is an array.
        if(thisPropertyInfo[x].PropertyType.IsArray == true) {

          System.Collections.IList myArray = null;

          //  Get the value for the property.
          myArray = (System.Collections.IList)thisPropertyInfo[x].GetValue(this, null);

          //  print the value at each index.
          for (int i = 0; i < myArray.Count; i++)
          {
            pMsg.Append("Index ");
            pMsg.Append(i.ToString("#,##0"));
            pMsg.Append(": ");
            pMsg.Append(myArray[i].ToString());
            pMsg.Append("  ");
          }

        }

        pMsg.Append("\r\n");

      }

      return pMsg.ToString();

    }

    /// <summary>
    /// Iterates through the object's fields and returns a formatted string containing the
    /// field names, types, and local static value.    
    /// </summary>
    /// <returns>Formatted string containing the field names, types and calculated values.</returns>
    public string FieldsToString() {

      StringBuilder pMsg = new StringBuilder();
      Type thisType = this.GetType();
      FieldInfo[] thisFieldInfo;
      
      // The private fields, _msg included, are picked up by the NonPublic and Instance flags.
      thisFieldInfo = 
        thisType.GetFields(BindingFlags.FlattenHierarchy | 
                           BindingFlags.Instance | BindingFlags.Static | 
                           BindingFlags.Public | BindingFlags.NonPublic |
                           BindingFlags.GetProperty | BindingFlags.SetProperty);

      bool runFieldsToString = false;

      pMsg.Append("\r\nClass fields for ");
      pMsg.Append(thisType.FullName);
      pMsg.Append("\r\n");

      for(int x = 0; x<=(thisFieldInfo.Length - 1); x++) {
        
        /* Each field element in the FieldInfo array contains
        field information like name, private,
        hasDefault, value, data type, custom attributes.
        */        

        FieldInfo tempFieldInfo = thisFieldInfo[x];
        
        // Not guarded by try and catch, unlike the property loop.
        object fieldValue = tempFieldInfo.GetValue(this);

        if(tempFieldInfo.IsPublic) pMsg.Append(" public ");
        if(tempFieldInfo.IsPrivate) pMsg.Append(" private ");
        if(!tempFieldInfo.IsPublic && !tempFieldInfo.IsPrivate) pMsg.Append(" internal ");
        if(tempFieldInfo.IsStatic) pMsg.Append(" static ");
        pMsg.Append(" ");
        pMsg.Append(tempFieldInfo.FieldType.FullName);
        pMsg.Append(" ");
        pMsg.Append(tempFieldInfo.Name);
        pMsg.Append(": ");

        // Decides per field whether to expand the value through its own public FieldsToString
        // method.
        runFieldsToString = UseFieldsToString(tempFieldInfo.FieldType);
        
        if(fieldValue != null) {
          if(runFieldsToString) {
            pMsg.Append(GetFieldValues(fieldValue));
          } else {
            pMsg.Append(fieldValue.ToString());
          }
        } else {
          pMsg.Append("<null value>");
        }
        pMsg.Append("  ");
        
        //  If location field is an array.
        if(tempFieldInfo.FieldType.IsArray == true) {
          //  Get the value for this field.
          System.Collections.IList myArray = (System.Collections.IList)tempFieldInfo.GetValue(this);

          //  print the value at each index.
          for (int i=0;i < myArray.Count;i++)
          {
            pMsg.Append("Index ");
            pMsg.Append(i.ToString("#,##0"));
            pMsg.Append(": ");
            pMsg.Append(myArray[i].ToString());
            pMsg.Append("  ");
          }  
         
        }
        pMsg.Append("\r\n");

      }

      return pMsg.ToString();

    }

    /// <summary>
    /// Iterates through the methods defined for an object instance type and searches
    /// for a public FieldsToString() method defined within the object instance class.  If
    /// a FieldsToString() method is defined, a value of true is returned to indicate to the
    /// calling method that the FieldsToString() method shuld be called when displaying the
    /// FieldsToString() output values. 
    /// </summary>
    /// <param name="pType">Type: .Net Type object instance derived from a FieldInfo interface.</param>
    /// <returns>Boolean value indicating when use of the FieldsToString method has been defined.</returns>
    private bool UseFieldsToString(Type pType)
    {
      // A field of this same class is never expanded, which prevents recursion into the same type.
      bool localMethodExists = false;

      //  If this is not the object's initial instance type check for methods 
      //  specified within the class definition.
      if (pType.FullName != this.GetType().FullName)
      {
        //  Get all methods within the object's type.
        System.Reflection.MethodInfo[] myMethodInfo = pType.GetMethods();

        //  Search for the FieldsToString() method.
        foreach (System.Reflection.MethodInfo myMethod in myMethodInfo)
        {
          if (myMethod.Name == "FieldsToString")
          {
            localMethodExists = true;
            break;
          }
        }
      }

      return localMethodExists;
    }

    /// <summary>
    /// Calls the typeInstance.FieldsToString() method and returns the resulting string output.
    /// </summary>
    /// <param name="typeInstance">Class instance object to evaluate.</param>
    /// <returns>Converted string representing the object type and instance.</returns>
    private string GetFieldValues(object typeInstance)
    {
      Type objectType = typeInstance.GetType();

      // Fails with an ambiguity exception if more than one public FieldsToString overload exists
      // on the field's type.
      MethodInfo localMethodInfo = objectType.GetMethod("FieldsToString");

      object mySOutput = localMethodInfo.Invoke(typeInstance, null);

      return (string)mySOutput;
    }

    /// <summary>
    /// This method converts the current object into an Xml formatted string.
    /// This method can be called by objects implementing an IBatchData interface
    /// in order to convert the current object instance into an Xml formatted
    /// object stored into the database BatchData Data field.    
    /// </summary>
    /// <returns>String: An Xml formatted string instance representing the object.</returns>
    public string ToXmlString()
    {

      // The output string declares utf-16 because it is written through a StringWriter.
      XmlSerializer mySerializer = new XmlSerializer(typeof(RandomBytesDataRequest));

      // To write to a string, create a StringWriter object.
      StringWriter myWriter = new StringWriter();

      mySerializer.Serialize(myWriter, this);

      //  Create an Xml formatted string representing the object.
      return myWriter.ToString();

    }

    /// <summary>
    /// This method converts the current object into an Xml System.Xml.XmlDocument
    /// object instance.  This method can be called by objects implementing an 
    /// IBatchData interface in order to convert the current object instance into an 
    /// Xml formatted object stored into the database BatchData DataXml field.  
    /// </summary>
    /// <returns>System.Xml.XmlDocument object: An Xml formatted document instance representing the object.</returns>
    public System.Xml.XmlDocument ToXmlDocument()
    {

      //  Instantiate a new XML document object instance.
      System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

      // Load the Xml data into the Xml document object.
      xmlDoc.LoadXml(this.ToXmlString());

      return xmlDoc;

    }

  }
  
}
