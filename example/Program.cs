using System;
using System.IO;
using AppGlobals;
using PFDataAccessObjects;
using PFMySQLSQLBuilderObjects;
using PFProcessObjects;
using PFRandomDataProcessor;
using PFTaskObjects;

namespace Example
{
    /// <summary>
    /// Uses each library as a caller would: runs a program, saves and loads random-data settings and
    /// a task, reads a setting, and edits a query in the query builder dialog.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.Combine(Path.GetTempPath(), "pf-example");
            Directory.CreateDirectory(folder);

            PFProcess process = new PFProcess();
            process.ExecutableToRun = "/bin/sh";
            process.Arguments = "-c \"echo hello from /bin/sh; echo a warning on the error stream >&2\"";
            process.RedirectStandardOutput = true;
            process.RedirectStandardError = true;
            process.Run();
            Console.WriteLine("Process messages: " + process.ProcessMessages);
            Console.WriteLine("Exit code: " + process.ProcessExitCode + ", elapsed: " + process.ElapsedTime);

            LocationSelectionCriteria criteria = new LocationSelectionCriteria();
            criteria.Country = enCountry.UnitedStates;
            criteria.Regions.Add("West");
            criteria.Regions.Add("Midwest");
            criteria.StatesProvinces.Add("CA");
            criteria.StatesProvinces.Add("IL");
            criteria.SaveToXmlFile(Path.Combine(folder, "criteria.xml"));
            Console.WriteLine(LocationSelectionCriteria.LoadFromXmlFile(Path.Combine(folder, "criteria.xml")));

            RandomBooleanDataRequest request = new RandomBooleanDataRequest();
            request.Name = "Coin flips";
            request.NumRandomDataItems = 100;
            request.SaveToXmlFile(Path.Combine(folder, "booleans.xml"));
            Console.WriteLine(RandomBooleanDataRequest.LoadFromXmlFile(Path.Combine(folder, "booleans.xml")));

            Console.WriteLine("Setting ExampleGreeting: " + AppConfig.GetStringValueFromConfigFile("ExampleGreeting", "(none)"));

            PFTask task = new PFTask("Tom's nightly copy");
            task.FileToRun = "/bin/cp";
            task.Arguments = new[] { "/etc/hostname", Path.Combine(folder, "hostname.copy") };
            task.WindowStyle = enWindowStyle.Minimized;
            task.SaveToXmlFile(Path.Combine(folder, "task.xml"));
            string taskDatabase = AppConfig.GetStringValueFromConfigFile("TaskDatabaseConnectionString", string.Empty);
            task.SaveToDatabase(taskDatabase);
            Console.WriteLine("Task loaded back from the task database:");
            Console.WriteLine(PFTask.LoadFromDatabase(taskDatabase, "Tom's nightly copy"));

            PFQueryBuilder builder = PFQueryBuilder.CreateQueryBuilderObject(DatabasePlatform.mySQL,
                AppConfig.GetStringValueFromConfigFile("QueryDatabaseConnectionString", string.Empty));
            Console.WriteLine("Query from the dialog: " + builder.ShowQueryBuilder("select * from Customers"));
        }
    }
}
