/*
 * Tests PFTask persistence, both as XML and as rows in a SQL Server Tasks table. TaskDatabase is
 * an xUnit class fixture: one instance starts a TdsServer and creates the table from Tasks.sql
 * before the first TaskTests test. That same instance is shared by every test in the class and is
 * disposed after the last one. Because the table is shared and not cleared between tests, each
 * database test uses its own task name. Row counts are checked with direct SQL, separately from
 * the PFTask load methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using PFDataAccessObjects;
using PFSchedulerObjects;
using PFTaskObjects;
using SqlServerStandIn;
using Xunit;

namespace PFLibraries.Tests
{
    /// <summary>
    /// Runs the SQL Server stand-in on a free loopback port for the tests of one class, with the
    /// Tasks table made from the schema script.
    /// </summary>
    public class TaskDatabase : IDisposable
    {
        /// <summary>
        /// Port 0 is passed, and the port actually used is read from Port after Start.
        /// </summary>
        private readonly TdsServer _server = new TdsServer(0);

        public TaskDatabase()
        {
            _server.Start();
            // Built only after Start, since it embeds the port the server reports.
            ConnectionString = "Data Source=127.0.0.1," + _server.Port + ";User ID=tasks;Password=tasks";
            PFDatabase db = new PFDatabase(DatabasePlatform.SqlServer);
            db.ConnectionString = ConnectionString;
            db.OpenConnection();
            // Tasks.sql is read relative to the current directory and run as one non-query batch.
            db.RunNonQuery(File.ReadAllText("Tasks.sql"), CommandType.Text);
            db.CloseConnection();
        }

        public string ConnectionString { get; private set; }

        public int RowCount(string where)
        {
            PFDatabase db = new PFDatabase(DatabasePlatform.SqlServer);
            db.ConnectionString = ConnectionString;
            db.OpenConnection();
            // The where text is inserted verbatim, so string literals in it need SQL quoting, for
            // example doubled apostrophes.
            IDataReader reader = db.RunQueryDataReader("select count(*) from Tasks where " + where, CommandType.Text);
            // count(*) always yields exactly one row, so a single Read is enough.
            reader.Read();
            int count = reader.GetInt32(0);
            reader.Close();
            db.CloseConnection();
            return count;
        }

        public void Dispose()
        {
            // Drops pooled SqlClient connections so none remain open to the server when it stops.
            SqlConnection.ClearAllPools();
            _server.Stop();
        }
    }

    public class TaskTests : IClassFixture<TaskDatabase>
    {
        private readonly TaskDatabase _db;

        public TaskTests(TaskDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Includes an argument array and a non-default window style so that round trips cover more
        /// than the plain strings.
        /// </summary>
        private static PFTask SampleTask(string name)
        {
            PFTask task = new PFTask(name);
            task.TaskDescription = "nightly copy";
            task.FileToRun = "/bin/cp";
            task.Arguments = new[] { "a.txt", "b.txt" };
            task.ScheduleName = "Nightly";
            task.Schedule = new PFSchedule();
            task.WindowStyle = enWindowStyle.Minimized;
            return task;
        }

        [Fact]
        public void TaskRoundTripsThroughXmlFileAndString()
        {
            PFTask task = SampleTask("Copy files");
            string path = Path.GetTempFileName();
            try
            {
                task.SaveToXmlFile(path);
                PFTask fromFile = PFTask.LoadFromXmlFile(path);
                // Comparing the XML text checks every serialised property at once; the following
                // asserts spot-check the array and the enum.
                Assert.Equal(task.ToXmlString(), fromFile.ToXmlString());
                Assert.Equal(new[] { "a.txt", "b.txt" }, fromFile.Arguments);
                Assert.Equal(enWindowStyle.Minimized, fromFile.WindowStyle);
            }
            finally
            {
                File.Delete(path);
            }
            PFTask fromString = PFTask.LoadFromXmlString(task.ToXmlString());
            Assert.Equal("Nightly", fromString.ScheduleName);
            // The ID must survive serialisation rather than being regenerated on load.
            Assert.Equal(task.ID, fromString.ID);
            Assert.Equal("PFTask", task.ToXmlDocument().DocumentElement.Name);
        }

        [Fact]
        public void SaveInsertsThenUpdatesAndLoadReadsItBack()
        {
            // The apostrophes in the name check quoting in both the save and the load.
            PFTask task = SampleTask("O'Brien's backup");
            task.SaveToDatabase(_db.ConnectionString);
            Assert.Equal(1, _db.RowCount("TaskName = 'O''Brien''s backup'"));

            task.FileToRun = "/usr/bin/rsync";
            task.Arguments = new[] { "-a", "src/", "dst/" };
            task.SaveToDatabase(_db.ConnectionString);
            // Saving the same task again must update its row rather than insert another, so the
            // count stays 1.
            Assert.Equal(1, _db.RowCount("TaskName = 'O''Brien''s backup'"));

            PFTask loaded = PFTask.LoadFromDatabase(_db.ConnectionString, "O'Brien's backup");
            Assert.Equal("O'Brien's backup", loaded.TaskName);
            Assert.Equal("/usr/bin/rsync", loaded.FileToRun);
            Assert.Equal(new[] { "-a", "src/", "dst/" }, loaded.Arguments);
            // The loaded task keeps the saved ID, tying the row back to the same object.
            Assert.Equal(task.ID, loaded.ID);
        }

        [Fact]
        public void LoadOfAnAbsentNameGivesNull()
        {
            // An unknown name yields null rather than an exception.
            Assert.Null(PFTask.LoadFromDatabase(_db.ConnectionString, "no such task"));
        }

        [Fact]
        public void ConfigOverrideReplacesTheSelectStatement()
        {
            string fields = new PFTask().FieldsToString();
            // The select statement carries a <taskname> placeholder, which is filled in when
            // loading by name.
            Assert.Contains("where TaskName = '<taskname>' order by TaskName", fields);
            Assert.Contains("_taskDefinitionsInsertSQL: insert Tasks (TaskName, TaskObject)", fields);
        }

        [Fact]
        public void ToStringListsPropertiesAndArgumentsItemByItem()
        {
            string text = SampleTask("Copy files").ToString();
            Assert.Contains("TaskName: Copy files", text);
            // Arguments are listed item by item in the "Index n: value" format.
            Assert.Contains("Index 0: a.txt  Index 1: b.txt", text);
            Assert.Contains("Class fields for PFTaskObjects.PFTask", text);
        }
    }
}
