/*
 * Stores a task's settings (a file to run, arguments, working directory, window and
 * output-redirection flags, a schedule and a history limit) and persists them as XML, either in a
 * file or as text in a SQL Server table keyed by task name. Each constructor calls InitInstance,
 * which can replace the default SQL templates declared at the end of the class with values from
 * the application config. SaveToDatabase runs the exists query, then either the update or the
 * insert template, filling it with the output of ToXmlString. LoadFromDatabase reads the first
 * matching row and rebuilds the task through LoadFromXmlString. ToString joins two reflection
 * dumps, one of the properties and one of the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Data.Common;
using PFDataAccessObjects;
using PFSchedulerObjects;
using System.Reflection;

namespace PFTaskObjects
{
    /// <summary>
    /// Only public read/write properties travel through XmlSerializer, so the SQL templates and
    /// other private fields are never part of the stored XML.
    /// </summary>
    public class PFTask
    {

        //specific constructors

        public PFTask()
        {
            
            // XmlSerializer builds instances through this parameterless constructor, so tasks
            // loaded from a file or a string also run InitInstance and read the config file.
            InitInstance();
        }

        public PFTask(string taskName)
        {
            _taskName = taskName;
            InitInstance();
        }



        /// <summary>
        /// Field initializers have already set the default templates before this runs. A key that
        /// is missing, or that holds an empty string, leaves the default in place. Only a non-empty
        /// value replaces it.
        /// </summary>
        private void InitInstance()
        {

            //first look for configuration values
            string tempValue = string.Empty;

            // A replacement template must keep the same placeholders, because callers substitute
            // only the literal texts <taskname> and <taskobject>.
            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsSelectAllSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsSelectAllSQL = tempValue;
            
            }

            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsSelectTaskSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsSelectTaskSQL = tempValue;
            
            }

            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsInsertSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsInsertSQL = tempValue;
            
            }

            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsUpdateSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsUpdateSQL = tempValue;
            
            }

            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsDeleteSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsDeleteSQL = tempValue;
            
            }

            tempValue =  AppGlobals.AppConfig.GetStringValueFromConfigFile("TaskDefinitionsIfTaskExistsSQL",string.Empty);
            if (tempValue.Length > 0) {

                _taskDefinitionsIfTaskExistsSQL = tempValue;
            
            }


        }


        #region Public Properties



        /// <summary>
        /// Each new instance gets a fresh Guid from the field initializer. Deserialization then
        /// overwrites it through this setter with the stored value.
        /// </summary>
        public Guid ID
        {
            set
            {
                _ID = value;
            }
            get
            {
                return _ID;
            }
        }


        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        public string TaskDescription
        {
            get { return _taskDescription; }
            set { _taskDescription = value; }
        }


        public enTaskType TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        public string ScheduleName
        {
            get { return _scheduleName; }
            set { _scheduleName = value; }
        }

        /// <summary>
        /// The schedule is written as a nested element, so XmlSerializer must be able to handle
        /// PFSchedule for saving and loading to work.
        /// </summary>
        public PFSchedule Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }

        /// <summary>
        /// Defaults to 15 through its field initializer. The value is only stored here.
        /// </summary>
        public int MaxTaskHistoryEntries
        {
            get { return _maxTaskHistoryEntries; }
            set { _maxTaskHistoryEntries = value; }
        }

        public string FileToRun
        {
            get { return _fileToRun; }
            set { _fileToRun = value; }
        }

        /// <summary>
        /// The stored array itself is returned, not a copy, so changing its elements changes the
        /// task. It starts null, unlike the string properties, which start empty.
        /// </summary>
        public string[] Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }


        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set { _workingDirectory = value; }
        }


        /// <summary>
        /// CreateNoWindow, the Hidden window style and both redirect flags default to their set
        /// values through field initializers.
        /// </summary>
        public bool CreateNoWindow
        {
            get { return _createNoWindow; }
            set { _createNoWindow = value; }
        }

        public enWindowStyle WindowStyle
        {
            get { return _windowStyle; }
            set { _windowStyle = value; }
        }

        /// <summary>
        /// Starts false, because its field has no initializer.
        /// </summary>
        public bool UseShellExecute
        {
            get { return _useShellExecute; }
            set { _useShellExecute = value; }
        }

        public bool RedirectStandardOutput
        {
            get { return _redirectStandardOutput; }
            set { _redirectStandardOutput = value; }
        }


        public bool RedirectStandardError
        {
            get { return _redirectStandardError; }
            set { _redirectStandardError = value; }
        }



        #endregion

        #region used to save/read to/from persistent storage
        /// <summary>
        /// An existing file at filePath is overwritten.
        /// </summary>
        public void SaveToXmlFile(string filePath)
        {

            XmlSerializer serializer = new XmlSerializer(typeof(PFTask));
            // StreamWriter overwrites any existing file; the using block closes it even if
            // Serialize throws.
            using (TextWriter textWriter = new StreamWriter(filePath))
            {
                serializer.Serialize(textWriter, this);
            }
        }

        /// <summary>
        /// Works as an upsert keyed by TaskName. OpenConnection runs before the try block, so if
        /// opening fails there is no connection to close.
        /// </summary>
        public void SaveToDatabase(string connectionString)
        {
            string sqlQuery = string.Empty;
            PFDatabase taskDatabase = new PFDatabase(DatabasePlatform.SqlServer);
            DbDataReader myDataReader = null;
            int rowCount = 0;

            
            taskDatabase.ConnectionString = connectionString;
            taskDatabase.OpenConnection();
            try
            {


                //see if it exists

                sqlQuery = _taskDefinitionsIfTaskExistsSQL.Replace("<taskname>", EscapeSqlValue(TaskName));
                // EscapeSqlValue doubles single quotes so that the value stays inside the quoted
                // literal of the template. For example, a name of it's becomes it''s.
                myDataReader = taskDatabase.RunQueryDataReader(sqlQuery, CommandType.Text);

                rowCount = 0;
                // Only the first row is read. Its ordinal-0 column must be an int, which count(*)
                // is in SQL Server. With no row at all, rowCount stays 0 and the insert branch
                // runs.
                while (myDataReader.Read())
                {
                    rowCount = myDataReader.GetInt32(0);
                    break;
                }
                // The reader is closed before the next command runs on the same connection. SQL
                // Server rejects a second command while a reader is still open on the connection
                // unless multiple active result sets are enabled.
                myDataReader.Close();



                // A count of 1 or more rewrites the stored XML for that name. A count of 0 inserts
                // a new row.
                if (rowCount > 0)
                {
                    sqlQuery = _taskDefinitionsUpdateSQL.Replace("<taskname>", EscapeSqlValue(TaskName));
                    // The whole serialized task, with apostrophes doubled, becomes the TaskObject
                    // text.
                    sqlQuery = sqlQuery.Replace("<taskobject>", EscapeSqlValue(this.ToXmlString()));
                    taskDatabase.RunNonQuery(sqlQuery, CommandType.Text);
                }
                else
                {

                    sqlQuery = _taskDefinitionsInsertSQL.Replace("<taskname>", EscapeSqlValue(TaskName));
                    sqlQuery = sqlQuery.Replace("<taskobject>", EscapeSqlValue(this.ToXmlString()));
                    taskDatabase.RunNonQuery(sqlQuery, CommandType.Text);
                }
            }
            finally
            {
                // Closing the connection also closes a reader left open by an exception.
                taskDatabase.CloseConnection();
            }
        }
        /// <summary>
        /// The reverse of SaveToXmlFile. It returns a new instance and throws if the file is
        /// missing or is not a serialized PFTask.
        /// </summary>
        public static PFTask LoadFromXmlFile(string filePath)
        {

            XmlSerializer deserializer = new XmlSerializer(typeof(PFTask));
            // The using block closes the stream even if Deserialize throws on a malformed file.
            using (TextReader textReader = new StreamReader(filePath))
            {
                PFTask obj = (PFTask)deserializer.Deserialize(textReader);
                return obj;
            }
        }

        /// <summary>
        /// Returns null when no row matches taskName. When several rows match, the first one the
        /// reader returns is used.
        /// </summary>
        public static PFTask LoadFromDatabase(string connectionString, string taskName)
        {
            string sqlQuery = string.Empty;
            PFTask task = null;
            // The templates are instance fields, so this throwaway instance exists only to read
            // the select template after any config override has been applied.
            PFTask classObj = new PFTask();
            PFDatabase database = new PFDatabase(DatabasePlatform.SqlServer);
            DbDataReader myDataReader = null;
            string readerValue = string.Empty;

            
            database.ConnectionString = connectionString;
            database.OpenConnection();
            try
            {

                //used instance value because this is a static method
                sqlQuery = classObj._taskDefinitionsSelectTaskSQL.Replace("<taskname>", EscapeSqlValue(taskName));
                myDataReader = database.RunQueryDataReader(sqlQuery, CommandType.Text);

     
                while (myDataReader.Read())
                {
                    // Column 0 must be text holding XML produced by ToXmlString.
                    readerValue = myDataReader.GetString(0);
                    task = PFTask.LoadFromXmlString(readerValue);
                    break;
                }
                myDataReader.Close();
            }
            finally
            {
                // Closing the connection also closes a reader left open by an exception.
                database.CloseConnection();
            }
            return task;
        }

        /// <summary>
        /// A null input returns null. String.Replace treats a null replacement as empty, so a null
        /// TaskName leaves an empty quoted value in the query.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// The property dump comes first, then the field dump, each followed by CRLF.
        /// </summary>
        public override string ToString()
        {

            StringBuilder asString = new StringBuilder();

            asString.Append(PropertiesToString());
            asString.Append("\r\n");
            asString.Append(FieldsToString());
            asString.Append("\r\n");


            return asString.ToString();

        }



        /// <summary>
        /// Lists every property, public or not and static or instance, with its accessor
        /// visibility, type, name and value. Any accessor that is neither public nor private is
        /// labelled internal.
        /// </summary>
        public string PropertiesToString()
        {
            StringBuilder asString = new StringBuilder();

            Type t = this.GetType();

            PropertyInfo[] pi = t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static
                  | BindingFlags.Instance | BindingFlags.FlattenHierarchy);


            asString.Append("Class type:");
            asString.Append(t.FullName);

            asString.Append("\r\nClass properties for");
            //or t.name gets the datatype
            asString.Append(t.FullName);
            asString.Append("\r\n");
            for (int i = 0; i <= pi.Length - 1; i++)
            {

                PropertyInfo p = pi[i];
                // The value is read before the accessors are inspected, so every listed property
                // needs a readable getter.
                object o = p.GetValue(this, null);

                if (p.GetGetMethod(true) != null)
                {
                    asString.Append(" <");
                    if (p.GetGetMethod(true).IsPublic)
                    {
                        asString.Append(" public ");
                    }
                    if (p.GetGetMethod(true).IsPrivate)
                    {
                        asString.Append(" private ");
                    }
                    if ((!p.GetGetMethod(true).IsPublic) && (!p.GetGetMethod(true).IsPrivate))
                    {
                        asString.Append(" internal ");
                    }
                    if (p.GetGetMethod(true).IsStatic)
                    {
                        asString.Append(" static ");
                    }
                    asString.Append(" get ");
                    asString.Append(">");
                    asString.Append(" ");
                }

                if (p.GetSetMethod(true) != null)
                {
                    asString.Append(" <");
                    if (p.GetSetMethod(true).IsPublic)
                    {
                        asString.Append(" public ");
                    }
                    if (p.GetSetMethod(true).IsPrivate)
                    {
                        asString.Append(" private ");
                    }
                    if ((!p.GetSetMethod(true).IsPublic) && (!p.GetSetMethod(true).IsPrivate))
                    {
                        asString.Append(" internal ");
                    }
                    if (p.GetSetMethod(true).IsStatic)
                    {
                        asString.Append(" static ");
                    }
                    asString.Append(" set ");
                    asString.Append(">");
                    asString.Append(" ");
                }



                asString.Append(" ");
                asString.Append(p.PropertyType.FullName);
                asString.Append(" ");

                asString.Append(p.Name);
                asString.Append(": ");

                if (o != null)
                {
                    asString.Append(o.ToString());
                }
                else
                {
                    asString.Append("<null value>");
                }

                asString.Append("  ");

                // For an array, the line shows the array's ToString, which is its type name,
                // followed by its elements. For example, Arguments = {"a","b"} gives
                // "System.String[] Arguments: System.String[]  Index 0: a  Index 1: b".
                if (p.PropertyType.IsArray == true && o != null)
                {
                    //cast to ilist so I can use indexed collections
                    System.Collections.IList theList = (System.Collections.IList)p.GetValue(this, null);

                    for (int j = 0; j < theList.Count; j++)
                    {
                        asString.Append("Index ");
                        // The format adds group separators to the index, so 1234 prints as 1,234
                        // in an en-US culture.
                        asString.Append(j.ToString("#,##0"));
                        asString.Append(": ");
                        asString.Append(theList[j].ToString());
                        asString.Append("  ");
                    }

                }


                asString.Append("\r\n");
            }


            return asString.ToString();
        }
        /// <summary>
        /// Lists every field the reflection call returns, including the SQL templates and backing
        /// fields. A field whose type has its own public FieldsToString is expanded by calling that
        /// method instead of ToString.
        /// </summary>
        public string FieldsToString()
        {

            StringBuilder asString = new StringBuilder();

            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static
                   | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.SetProperty | BindingFlags.GetProperty);

            bool useToString = false;

            asString.Append("\r\nClass fields for ");
            //or t.name gets the datatype
            asString.Append(t.FullName);
            asString.Append("\r\n");


            for (int i = 0; i <= fi.Length - 1; i++)
            {

                FieldInfo f = fi[i];
                object o = f.GetValue(this);

                if (f.IsPublic)
                {
                    asString.Append(" public ");
                }
                if (f.IsPrivate)
                {
                    asString.Append(" private ");
                }
                if ((!f.IsPublic) && (!f.IsPrivate))
                {
                    asString.Append(" internal ");
                }
                if (f.IsStatic)
                {
                    asString.Append(" static ");
                }

                asString.Append(" ");
                asString.Append(f.FieldType.FullName);
                asString.Append(" ");
                asString.Append(f.Name);
                asString.Append(": ");
                // True means the field's type has its own public FieldsToString, which
                // GetFieldValues will call. For example, _schedule is expanded this way only if
                // PFSchedule declares such a method.
                useToString = UseFieldsToString(f.FieldType);
                if (o != null)
                {
                    if (useToString == true)
                    {
                        asString.Append(GetFieldValues(o));
                    }
                    else
                    {
                        asString.Append(o.ToString());
                    }
                }
                else
                {
                    asString.Append("<null value>");
                }

                asString.Append("  ");

                //if field is an array
                if (f.FieldType.IsArray == true && o != null)
                {
                    System.Collections.IList theList = (System.Collections.IList)f.GetValue(this);

                    for (int j = 0; j < theList.Count; j++)
                    {
                        asString.Append("Index ");
                        asString.Append(j.ToString("#,##0"));
                        asString.Append(": ");
                        asString.Append(theList[j].ToString());
                        asString.Append("  ");
                    }

                }


                asString.Append("\r\n");
            }



            return asString.ToString();
        }

        //will not process if types are of this type...
        private bool UseFieldsToString(Type pType)
        {
            // Types are compared by full name, so a field typed PFTask is never expanded, which
            // prevents endless recursion. GetMethods returns only public methods, and only the
            // method name is checked, not its parameters.
            bool useMethod = false;

            //do not use fields to string for this type, because it has no methods to call and you don't want infinite loop by passing them sleves in as objects
            //being passed in.
            if (pType.FullName != this.GetType().FullName)
            {


                MethodInfo[] methods = pType.GetMethods();
                foreach (MethodInfo methodInfo in methods)
                {
                    if (methodInfo.Name == "FieldsToString")
                    {
                        useMethod = true;
                        break;
                    }
                }
            }
            return useMethod;
        }

        private string GetFieldValues(object typeInstance)
        {

            Type t = typeInstance.GetType();

            // The method is found by name alone and invoked with no arguments, so it must be
            // parameterless. Its result is cast to string.
            MethodInfo info = t.GetMethod("FieldsToString");

            object val = info.Invoke(typeInstance, null);

            return (string)val;
        }

        /// <summary>
        /// A StringWriter reports UTF-16 as its encoding, so the XML declaration says utf-16. This
        /// text is what SaveToDatabase stores.
        /// </summary>
        public string ToXmlString()
        {

            XmlSerializer serializer = new XmlSerializer(typeof(PFTask));

            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);

            return writer.ToString();
        }
        /// <summary>
        /// The inverse of ToXmlString. LoadFromDatabase uses it to turn the stored column text back
        /// into a task.
        /// </summary>
        public static PFTask LoadFromXmlString(string xmlString)
        {

            XmlSerializer deserializer = new XmlSerializer(typeof(PFTask));
            StringReader reader = new StringReader(xmlString);
            PFTask obj = (PFTask)deserializer.Deserialize(reader);
            reader.Close();
            return obj;

        }

        /// <summary>
        /// Builds the document by serializing to a string and parsing that string again. LoadXml
        /// accepts the utf-16 declaration because its input is already a string.
        /// </summary>
        public XmlDocument ToXmlDocument()
        {

            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.LoadXml(ToXmlString());
            return xmlDoc;
        }

        #region Private fields

        /// <summary>
        /// With no initializers, these four fields start with the language defaults: the enum value
        /// 0, null, null and false.
        /// </summary>
        private enTaskType _taskType;
        private PFSchedule _schedule;
        private string[] _arguments;
        private bool _useShellExecute;
        #endregion

        #region Fields and Properties
        private System.Text.StringBuilder _msg = new StringBuilder();
        /// <summary>
        /// Regenerated for every instance unless deserialization sets the ID.
        /// </summary>
        private System.Guid _ID = Guid.NewGuid();
        private string _taskName = String.Empty;
        private string _taskDescription = String.Empty;
        private string _scheduleName = String.Empty;
        private int _maxTaskHistoryEntries = 15;

        private string _fileToRun = String.Empty;
        private string _workingDirectory = String.Empty;
        private bool _createNoWindow = true;
        private enWindowStyle _windowStyle = enWindowStyle.Hidden;
        private bool _redirectStandardOutput = true;
        private bool _redirectStandardError = true;

        #endregion

        #region Database setup
        // all instance for database connection, can be overridden by config file values

        private string _taskDefinitionsSelectAllSQL
            = "select TaskObject from Tasks order by TaskName";

        //value will get a "replace" on the where clause parameters
        internal string _taskDefinitionsSelectTaskSQL
            = "select TaskObject from Tasks where TaskName = '<taskname>'";

        /// <summary>
        /// The template marks &lt;taskname&gt; and &lt;taskobject&gt; for plain text replacement.
        /// The template itself supplies the surrounding quotes, which is why the values are
        /// escaped.
        /// </summary>
        private string _taskDefinitionsUpdateSQL
            = "update Tasks set TaskObject = '<taskobject>' where TaskName = '<taskname>'";

        private string _taskDefinitionsInsertSQL
            = "insert Tasks (TaskName, TaskObject) values ('<taskname>', '<taskobject>')";

        private string _taskDefinitionsDeleteSQL
            = "delete Tasks where TaskName = '<taskname>'";

        /// <summary>
        /// It must return a single row whose first column is an int count, because SaveToDatabase
        /// reads only ordinal 0 of the first row.
        /// </summary>
        private string _taskDefinitionsIfTaskExistsSQL
            = "select count(*) as numRecsFound from Tasks "
            + " where TaskName = '<taskname>'";
        #endregion
    }

}
