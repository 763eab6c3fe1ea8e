/*
 * Tests the query builder dialog by answering it from a WinForms timer. The timer polls until the
 * form is visible, then notes its title and table list in fields, edits the query text and clicks
 * a button. Meanwhile ShowQueryBuilder blocks, and its returned text is checked afterwards.
 * Connection strings for the live tests come from environment variables, and a separate test
 * checks only the factory's platform mapping and defaults.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PFDataAccessObjects;
using PFMySQLSQLBuilderObjects;
using Xunit;

namespace PFLibraries.Tests
{
    public class QueryBuilderTests
    {
        /// <summary>
        /// Written by the timer tick inside ShowAndAnswer and read by the test once that call
        /// returns.
        /// </summary>
        private string _title;
        private string _tables;

        /// <summary>
        /// The MariaDB that tests/run starts; the tests fail without it.
        /// </summary>
        private static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            // Fails the test with a readable message when the variable is missing or empty,
            // instead of handing a null connection string to the builder.
            Assert.False(string.IsNullOrEmpty(value), name + " is not set: run the tests with tests/run");
            return value;
        }

        /// <summary>
        /// Shows the dialog; once it is open, notes its title and tables, types newText and presses
        /// the named button.
        /// </summary>
        private string ShowAndAnswer(ISQLBuilder builder, string queryText, string newText, string button)
        {
            // This Timer ticks only while a message loop runs on this thread, so the ticks can
            // only happen during ShowQueryBuilder, which must show the form and pump messages
            // until a button closes it.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                // Until the form is open and shown the tick does nothing, and it is retried every
                // 200 ms.
                Form form = Application.OpenForms["QueryBuilderForm"];
                if (form == null || !form.Visible)
                {
                    return;
                }
                // Stopped before acting so no later tick can type or click a second time while the
                // click is handled.
                timer.Stop();
                _title = form.Text;
                // The list items are joined with commas, so the tests check membership with
                // Contains rather than equality.
                _tables = string.Join(",", ((ListBox)form.Controls["lstTables"]).Items.Cast<object>());
                form.Controls["txtQuery"].Text = newText;
                ((Button)form.Controls[button]).PerformClick();
            };
            timer.Start();
            string result = builder.ShowQueryBuilder(queryText);
            // Disposed only after the dialog has returned.
            timer.Dispose();
            return result;
        }

        [Fact]
        public void CreateMapsPlatformsAndDefaultsToAnsi92()
        {
            // A dummy connection string is enough here because only properties are read and no
            // connection is opened.
            PFQueryBuilder builder = PFQueryBuilder.CreateQueryBuilderObject(DatabasePlatform.mySQL, "Server=x");
            Assert.Equal(QueryBuilderDatabasePlatform.mySQL, builder.DatabasePlatform);
            Assert.Equal(AnsiSQLLevel.ANSI92, builder.AnsiSQLVersion);
            Assert.Equal("Server=x", builder.ConnectionString);
            // SqlServer maps to the ODBC builder platform.
            Assert.Equal(QueryBuilderDatabasePlatform.ODBC,
                PFQueryBuilder.CreateQueryBuilderObject(DatabasePlatform.SqlServer, "DSN=x").DatabasePlatform);
        }

        [Fact]
        public void OkReturnsTheEditedTextWithMariaDbTablesListed()
        {
            PFQueryBuilder builder = PFQueryBuilder.CreateQueryBuilderObject(DatabasePlatform.mySQL, Setting("PF_TEST_MYSQL"));
            string result = ShowAndAnswer(builder, "select * from Customers", "select Name from Customers", "btnOK");
            Assert.Equal("select Name from Customers", result);
            Assert.Contains("pftest.Customers", _tables);
            Assert.Contains("mySQL", _title);
            Assert.Contains("ANSI92", _title);
        }

        [Fact]
        public void CancelReturnsTheGivenTextWithOdbcTablesListed()
        {
            PFQueryBuilder builder = PFQueryBuilder.CreateQueryBuilderObject(DatabasePlatform.SqlServer, Setting("PF_TEST_ODBC"));
            // Cancel must return the text passed in, even though txtQuery was edited before the
            // click.
            string result = ShowAndAnswer(builder, "select * from Customers", "edited but cancelled", "btnCancel");
            Assert.Equal("select * from Customers", result);
            Assert.Contains("pftest.Customers", _tables);
            Assert.Contains("ODBC", _title);
        }
    }
}
