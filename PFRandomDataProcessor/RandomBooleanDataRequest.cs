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
  /// object properties and fields for the RandomBooleanDataRequest class. 
  /// </summary>
  public class RandomBooleanDataRequest {

    /// <summary>
    /// This variables is associated with the RandomBooleanRequest.NumericOutput property and 
    /// indicates that boolean values returned by the RandomBooleanData.Next() method, will
    /// be converted to numeric values.
    /// </summary>
    private bool _numericOutput;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputIntegerValue property, 
    /// and indicates that the random boolean values will be returned as 
    /// integer values in a System.Int32 object.
    /// </summary>
    private bool _outputIntegerValue;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputDoubleValue property, 
    /// and indicates that the random boolean values will be returned as 
    /// double values in a System.Double object.    
    /// </summary>
    private bool _outputDoubleValue;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputFloatValue property, 
    /// and indicates that the random boolean values will be returned as 
    /// float values in a System.Single object.   
    /// </summary>
    private bool _outputFloatValue;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputDecimalValue property, 
    /// and indicates that the random boolean values will be returned as 
    /// decimal values in a System.Decimal object.    
    /// </summary>
    private bool _outputDecimalValue;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputSignedInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// short values in a System.Int16 object.
    /// </summary>
    private bool _outputSignedInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.OutputUnsignedInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// unsigned short values in a System.UInt16 object.
    /// </summary>
    private bool _outputUnsignedInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.Output64bitInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// long values in a System.Int64 object.
    /// </summary>
    private bool _output64bitInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.Output32bitInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// integer values in a System.Int32 object.  
    /// </summary>
    private bool _output32bitInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.Output16bitInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// short values in a System.Int16 object.    
    /// </summary>
    private bool _output16bitInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.Output8bitInteger property, 
    /// and indicates that the random boolean values will be returned as 
    /// byte values in a System.Byte object.    
    /// </summary>
    private bool _output8bitInteger;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.StringOutput property, 
    /// and indicates that the random boolean values will be returned as 
    /// strings in a System.String object.
    /// </summary>
    private bool _stringOutput;
    
    /// <summary>
    /// This StringBuilder object accumulates status and diagnostic message information.
    /// </summary>
    private StringBuilder _msg = new StringBuilder();

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.Name property, and
    /// specifies the name to be assigned to a specific object.
    /// </summary>
    private string _name = string.Empty;

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.PercentOutputValuesAsTrue property and
    /// indicates the percentage of values that will be returned as
    /// "true". Values in this property must be between 0 and 100.
    /// </summary>
    private double _percentOutputValuesAsTrue = 50;

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.PercentOutputValuesAsFalse property and
    /// indicates the percentage of values that will be returned as
    /// "false". Values in this property must be between 0 and 100.
    /// </summary>
    private double _percentOutputValuesAsFalse = 50;

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.BooleanOutput property and
    /// indicates that boolean values will be returned by the Next() methods as 
    /// random true and false values.
    /// </summary>
    private bool _booleanOutput = true;

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.NumericTrueValue property and
    /// defines the numeric value to be returned by the Next() method when the boolean
    /// value is "true".
    /// </summary>
    private string _numericTrueValue = "1";

    /// <summary>
    /// This variable is associated with the RandomBooleanRequest.NumericFalseValue property and
    /// defines the numeric value to be returned by the Next() method when the boolean
    /// value is "false".
    /// </summary>
    private string _numericFalseValue = "0";

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.StringTrueValue property and
    /// defines the string value to be returned by the Next() method when the boolean
    /// value is "true".
    /// </summary>
    private string _stringTrueValue = "50";

    /// <summary>
    /// This variable is associated with the RandomBooleanDataRequest.StringFalseValue property and
    /// defines the string value to be returned by the Next() method
    /// when the boolean value is "false".
    /// </summary>
    private string _stringFalseValue = "50";

    /// <summary>
    /// This variable is associated with the NumRandomDataItems property, and
    /// specifies the number of random data items to be produced.
    /// </summary>
    private int _numRandomDataItems = 1000;


    ///The constructor method that initializes this object.
    public RandomBooleanDataRequest() {

    }

    /// <summary>
    /// XmlSerializer writes and reads every public property with both a getter and a setter, so
    /// each property below becomes one element in the saved XML; renaming one changes the element
    /// name and older files will no longer fill it on load.
    /// </summary>
    public string Name {
      get { return _name; }
      set { _name = value; }
    }
    
    /// <summary>
    /// Nothing here checks the 0 to 100 range or that the true and false percentages add up to 100;
    /// any double is stored and serialized as given.
    /// </summary>
    public double PercentOutputValuesAsTrue {
      get { return _percentOutputValuesAsTrue; }
      set { _percentOutputValuesAsTrue = value; }
    }

    /// <summary>
    /// Kept independently of PercentOutputValuesAsTrue; setting one never adjusts the other, so a
    /// pair such as 70 and 50 is stored unchanged.
    /// </summary>
    public double PercentOutputValuesAsFalse {
      get { return _percentOutputValuesAsFalse; }
      set { _percentOutputValuesAsFalse = value; }
    }

    /// <summary>
    /// Defaults to true while every other output flag defaults to false, so a request built with
    /// the parameterless constructor selects boolean output.
    /// </summary>
    public bool BooleanOutput {
      get { return _booleanOutput; }
      set { _booleanOutput = value; }
    }
    
    public bool NumericOutput {
      get { return _numericOutput; } 
      set { _numericOutput = value; }
    }

    /// <summary>
    /// Held as a string rather than a number, so any text is accepted and serialized unchanged; the
    /// defaults are "1" for true and "0" for false.
    /// </summary>
    public string NumericTrueValue {
      get { return _numericTrueValue; } 
      set { _numericTrueValue = value; }
    }

    public string NumericFalseValue {
      get { return _numericFalseValue; } 
      set { _numericFalseValue = value; }
    }
    
    public bool OutputIntegerValue {
      get { return _outputIntegerValue; } 
      set { _outputIntegerValue = value; }
    }

    public bool OutputDoubleValue {
      get { return _outputDoubleValue; } 
      set { _outputDoubleValue = value; }
    }

    public bool OutputFloatValue {
      get { return _outputFloatValue; } 
      set { _outputFloatValue = value; }
    }

    public bool OutputDecimalValue {
      get { return _outputDecimalValue; } 
      set { _outputDecimalValue = value; }
    }

    public bool OutputSignedInteger {
      get { return _outputSignedInteger; } 
      set { _outputSignedInteger = value; }
    }

    public bool OutputUnsignedInteger {
      get { return _outputUnsignedInteger; } 
      set { _outputUnsignedInteger = value; }
    }

    public bool Output64bitInteger {
      get { return _output64bitInteger; } 
      set { _output64bitInteger = value; }
    }

    public bool Output32bitInteger {
      get { return _output32bitInteger; } 
      set { _output32bitInteger = value; }
    }

    public bool Output16bitInteger {
      get { return _output16bitInteger; } 
      set { _output16bitInteger = value; }
    }

    public bool Output8bitInteger {
      get { return _output8bitInteger; } 
      set { _output8bitInteger = value; }
    }

    public bool StringOutput {
      get { return _stringOutput; } 
      set { _stringOutput = value; }
    }

    /// <summary>
    /// Both string defaults are "50", the same text for true and for false, so a caller choosing
    /// string output must set these to tell the two outcomes apart.
    /// </summary>
    public string StringTrueValue {
      get { return _stringTrueValue; } 
      set { _stringTrueValue = value; }
    }

    public string StringFalseValue {
      get { return _stringFalseValue; } 
      set { _stringFalseValue = value; }
    }

    /// <summary>
    /// Defaults to 1000; no lower or upper bound is enforced, so zero or a negative count is stored
    /// as given.
    /// </summary>
    public int NumRandomDataItems {
      get { return _numRandomDataItems; } 
      set { _numRandomDataItems = value; }
    }

    /// <summary>
    /// Saves RandomBooleanDataRequest parameters to an XML file.
    /// </summary>
    /// <param name="filePath">String: Contains the path & file name of the output XML file to save.</param>
    public void SaveToXmlFile(string filePath) {

      // The serializer type is fixed to this class, so it only handles instances of exactly this
      // type and not of a derived type.
      XmlSerializer mySerializer = new XmlSerializer(typeof(RandomBooleanDataRequest));

      // To write to a file, create a StreamWriter object; the using block closes it even if
      // Serialize throws.
      using (TextWriter myWriter = new StreamWriter(filePath)) {
        mySerializer.Serialize(myWriter, this);
      }
    }
    
    /// <summary>
    /// Reads an XML file containing RandomBooleanDataRequest serialized data, 
    /// then passes the deserialzed data to the RandomDataProcessor.RandomBooleanDataRequest 
    /// object instance and returns it to the calling procedure.
    /// </summary>
    /// <param name="filePath">String: Contains the file path and name of the XML file
    /// containing serialized RandomBooleanDataRequest data to be deserialized.</param>
    /// <returns>RandomBooleanDataRequest: A RandomBooleanDataRequest object containing deserialized 
    /// object properties and fields retrieved from the XML serialized file.</returns>
    public static RandomBooleanDataRequest LoadFromXmlFile(string filePath) {
      
      // The file is read through an XmlReader that rejects DTDs and has no resolver, so a document
      // carrying a DOCTYPE fails to load and external entities are never fetched.
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(RandomBooleanDataRequest));

      // To read the file, create a StreamReader; the using block closes it even if Deserialize
      // throws on a malformed file.
      using (TextReader xmlReader = new StreamReader(filePath)) {

        //  Do not process DTDs or resolve external entities.
        System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
        // Prohibit makes the reader throw on any DTD rather than silently skipping it.
        readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        // XmlReader.Create wraps the StreamReader, and the using block closes that underlying
        // reader rather than the wrapper.
        System.Xml.XmlReader safeReader = System.Xml.XmlReader.Create(xmlReader, readerSettings);

        // Call the Deserialize method and cast to the object type.
        RandomBooleanDataRequest localRequest =  (RandomBooleanDataRequest)xmlSerializer.Deserialize(safeReader);

        // Elements missing from the file keep the constructor and field-initializer defaults, such
        // as 1000 items and a 50 percent true rate.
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

      // The property listing comes first and the field listing second, each followed by a CRLF.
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


      // Static and non-public properties are included along with public instance ones, so the
      // listing covers every property this type declares or inherits.
      thisPropertyInfo = thisType.GetProperties(BindingFlags.Public | 
                                                BindingFlags.NonPublic | BindingFlags.Instance |
                                                BindingFlags.Static |
                                                BindingFlags.FlattenHierarchy);

      pMsg.Append("Class type:");
      pMsg.Append(thisType.FullName);
      pMsg.Append("\r\nClass properties for");
      pMsg.Append(thisType.FullName);
      pMsg.Append("\r\n");

      // Runs zero times when the type has no properties, leaving only the header lines.
      for(int x = 0; x<=(thisPropertyInfo.Length - 1); x++) {

        try {
          // A getter that throws is reported with a fixed message instead of stopping the whole
          // listing.
          fieldValue = thisPropertyInfo[x].GetValue(this, null);
        } catch {
          fieldValue = "Unable to retrieve value.";
        }

        //  Get property accessor details.
        if(thisPropertyInfo[x].GetGetMethod(true) != null) {
          pMsg.Append(" <");
          if(thisPropertyInfo[x].GetGetMethod(true).IsPublic) pMsg.Append(" public ");
          if(thisPropertyInfo[x].GetGetMethod(true).IsPrivate) pMsg.Append(" private ");
          // Anything that is neither public nor private, protected included, is labeled internal.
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
        // A null string property such as Name set to null prints as "<null value>".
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
            // A null array element would throw here because ToString is called without a null
            // check.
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
      
      // GetProperty and SetProperty have no effect on field lookup; the instance, static, public
      // and non-public flags are what bring in the private backing fields and the _msg builder.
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
        
        // Unlike the property loop, this read is not wrapped in try and catch, so an exception
        // while reading a field propagates to the caller.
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

        // Only field types that expose a public FieldsToString method are expanded through it;
        // other values, such as the StringBuilder, are printed with their own ToString.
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
      // Returns false for a field whose type is this class itself, which stops the listing from
      // recursing into an object of the same type.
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
          // The match is on the name alone, so any public FieldsToString overload, including one
          // that takes parameters, counts as a match.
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

      // GetMethod by name alone throws AmbiguousMatchException if the type has more than one
      // public FieldsToString overload.
      MethodInfo localMethodInfo = objectType.GetMethod("FieldsToString");

      // Invoked with no arguments, so the matched method must take no parameters, and its result
      // is cast to string below.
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

      // A StringWriter reports UTF-16, so the XML declaration in the returned string names utf-16
      // whatever encoding is later used to store it.
      XmlSerializer mySerializer = new XmlSerializer(typeof(RandomBooleanDataRequest));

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

      // The document is built by reparsing the serialized string, so it always matches what
      // ToXmlString produces at the moment of the call.
      return xmlDoc;

    }

  }
  
}
