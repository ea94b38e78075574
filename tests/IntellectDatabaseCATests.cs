/*
 * Runs the installer's database custom actions against a Session, with the session's properties as
 * the shared state. Installer() seeds SQL login settings. Each action reads these properties and
 * writes its results back into properties or into rows of the ComboBox, ListBox or Binary tables,
 * which the tests then read. Deferred actions instead read their input from CustomActionData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using IntellectCA;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;
using Record = Microsoft.Deployment.WindowsInstaller.Record;
using Actions = IntellectDatabaseCA.CustomActions;

namespace Tests
{
    /// <summary>
    /// The class has no members; xUnit reads only its attribute. Its name must match the Collection
    /// attribute on the test class.
    /// </summary>
    [CollectionDefinition("Installer", DisableParallelization = true)]
    public class InstallerCollection
    {
    }

    /// <summary>
    /// The installer's database custom actions on a session of the Windows Installer stand-in, against
    /// the SQL Server stand-in and the connection strings that the native cs stand-in gives. They run
    /// apart from the other tests, as one of them moves the current folder.
    /// </summary>
    [Collection("Installer")]
    public class IntellectDatabaseCATests
    {
        /// <summary>
        /// The folder of the test assembly. The tool, the SQL scripts and libcs.so are expected to
        /// sit beside it.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(typeof(IntellectDatabaseCATests).Assembly.Location);

        /// <summary>
        /// Each test gets a new session with SQL authentication, an instance and credentials. Both
        /// SQL_AUTHTYPE and UI_SQL_AUTHTYPE are set.
        /// </summary>
        private static Session Installer()
        {
            var session = new Session();
            session["SQL_AUTHTYPE"] = "Sql";
            session["UI_SQL_AUTHTYPE"] = "Sql";
            session["SQL_INSTANCE"] = "127.0.0.1,1433";
            session["SQL_USERNAME"] = "sa";
            session["SQL_PASSWORD"] = "sa";
            return session;
        }

        /// <summary>
        /// Collects the Value of each row in the given table whose Property equals the given name.
        /// This is how combo box and list box entries are read.
        /// </summary>
        private static string[] Items(Session session, string table, string property)
        {
            return session.Database.Tables[table].Where(r => (string)r["Property"] == property).Select(r => (string)r["Value"]).ToArray();
        }

        [Fact]
        public void InstancesFillTheComboBoxAndTheSilentChoiceTakesTheCommandLine()
        {
            var session = Installer();
            Assert.Equal(ActionResult.Success, Actions.FillServerInstances(session));
            // The instance already chosen must also be among the combo box entries.
            Assert.Contains(session["SQL_INSTANCE"], Items(session, "ComboBox", "SQL_INSTANCE"));

            // An instance given on the command line through SQL_INSTANCE_CMD replaces the chosen
            // one.
            session["SQL_INSTANCE_CMD"] = "db-server\\TRAFFIC";
            Assert.Equal(ActionResult.Success, Actions.SilentSelectServerInstances(session));
            Assert.Equal("db-server\\TRAFFIC", session["SQL_INSTANCE"]);
        }

        [Fact]
        public void TheInstanceChoicePrefersTheRegisteredOneThenLocal()
        {
            var session = Installer();
            session["REG_SQL_INSTANCE"] = "(local)\\TRAFFIC";
            // Order of choice: the registered instance if it is in the list. If not, "(local)"
            // comes before any other entry. If neither, the first entry is used. An empty list
            // gives Failure.
            Actions.SelectLocalServerInstances(session, new List<string> { "(local)", "(local)\\TRAFFIC" });
            Assert.Equal("(local)\\TRAFFIC", session["SQL_INSTANCE"]);
            session["REG_SQL_INSTANCE"] = "gone";
            Actions.SelectLocalServerInstances(session, new List<string> { "other\\A", "(local)" });
            Assert.Equal("(local)", session["SQL_INSTANCE"]);
            Actions.SelectLocalServerInstances(session, new List<string> { "other\\A" });
            Assert.Equal("other\\A", session["SQL_INSTANCE"]);
            Assert.Equal(ActionResult.Failure, Actions.SelectLocalServerInstances(session, new List<string>()));
        }

        [Fact]
        public void EnumeratedInstancesKeepNewOnesLocalFirstAndRemoteOnlyWhenAsked()
        {
            // A table built with the three columns that FillSQLInstances reads.
            var table = new DataTable();
            foreach (var column in new[] { "ServerName", "InstanceName", "Version" })
                table.Columns.Add(column);
            // Expected result: the row for this machine becomes "(local)\B". The version 9 row and
            // the row with no version are dropped. "remote\A" is added after the local entry only
            // when IS_SQL_NOT_LOCAL is "1".
            table.Rows.Add("remote", "A", "12.0.2000.8");
            table.Rows.Add(Environment.MachineName, "B", "13.0.1601.5");
            table.Rows.Add("remote", "OLD", "9.0.5000.0");
            table.Rows.Add("remote", "NOVERSION", "");
            var session = Installer();
            Assert.Equal(new[] { "(local)\\B" }, SQLDatabaseAccess.FillSQLInstances(table, session));
            session["IS_SQL_NOT_LOCAL"] = "1";
            Assert.Equal(new[] { "(local)\\B", "remote\\A" }, SQLDatabaseAccess.FillSQLInstances(table, session));
        }

        [Fact]
        public void BothConnectionChecksSetIsSqlConnected()
        {
            var session = Installer();
            // The UI check runs with Windows authentication and the other with Sql.
            // IS_SQL_CONNECTED is cleared in between, so the second assertion shows the effect of
            // the second call only.
            session["SQL_AUTHTYPE"] = "Windows";
            Assert.Equal(ActionResult.Success, Actions.CheckUISQLConnection(session));
            Assert.Equal("1", session["IS_SQL_CONNECTED"]);
            session["SQL_AUTHTYPE"] = "Sql";
            session["IS_SQL_CONNECTED"] = "";
            Assert.Equal(ActionResult.Success, Actions.CheckSQLConnection(session));
            Assert.Equal("1", session["IS_SQL_CONNECTED"]);
        }

        [Fact]
        public void DatabaseNamesFillTheListBox()
        {
            var session = Installer();
            Assert.Equal(ActionResult.Success, Actions.FillDBNamesListBox(session));
            Assert.Contains("psim", Items(session, "ListBox", "DB_NAME_LST"));
        }

        [Fact]
        public void StoredConnectionStringsAreReadThroughCsAndChecked()
        {
            // cs.dll is restored into the current folder, where a library already loaded may not be
            // written over.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The folder is restored in finally, so a failed assertion does not leave later tests
            // running in the temp folder.
            var current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                ReadStoredConnectionStrings();
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        private static void ReadStoredConnectionStrings()
        {
            var session = new Session();
            // Without an IntellectCSDll row in the Binary table, CheckDBExistance returns Failure.
            Assert.Equal(ActionResult.Failure, Actions.CheckDBExistance(session));

            using (var insert = session.Database.OpenView("INSERT INTO `Binary` (`Name`, `Data`) VALUES (?, ?)"))
                insert.Execute(new Record("IntellectCSDll", File.ReadAllBytes(Path.Combine(Folder, "libcs.so"))));
            // Once the row exists, the action reads the stored connection strings and fills the
            // database names, authentication, instance, user and VALID_CONNECTION.
            Assert.Equal(ActionResult.Success, Actions.CheckDBExistance(session));
            Assert.Equal("psim", session["DB_INTELLECT_NAME"]);
            Assert.Equal("psim", session["DB_TITLES_NAME"]);
            Assert.Equal("Sql", session["SQL_AUTHTYPE"]);
            Assert.Equal("127.0.0.1,1433", session["SQL_INSTANCE"]);
            Assert.Equal("sa", session["SQL_USERNAME"]);
            Assert.Equal("1", session["VALID_CONNECTION"]);
            Assert.Contains("Initial Catalog#61psim#59", session["CS_INTELLECT"]);
            Assert.DoesNotContain(";", session["CS_TITLES"]);
        }

        [Fact]
        public void NewConnectionStringsAreBuiltUnlessTheStoredOnesAreKept()
        {
            var session = Installer();
            session["DB_INTELLECT_NAME"] = "PSIM";
            session["DB_TITLES_NAME"] = "psim";
            session["CS_TITLES"] = "kept";
            session["SAVEDATABASE"] = "1";
            Assert.Equal(ActionResult.Success, Actions.SetCSString(session));
            Assert.Equal("kept", session["CS_TITLES"]);
            var data = session["CS_INTELLECT"].Replace("#59", ";").Replace("#61", "=");
            Assert.StartsWith("data=", data);
            Assert.Contains(";Initial Catalog=psim;", data);
            Assert.Contains("DataTypeCompatibility=80", data);
            Assert.Contains("Provider=MSOLEDBSQL", data);

            session["SAVEDATABASE"] = "0";
            Actions.SetCSString(session);
            Assert.StartsWith("titles#61", session["CS_TITLES"]);
        }

        [Fact]
        public void TheDeferredActionWritesTheStringAndRunsTheToolsAndScripts()
        {
            // The tool writes one line per run to the file named by INSTALLER_TOOLS_LOG, with each
            // argument in brackets. The asserted lines show this form.
            var log = Path.GetTempFileName();
            var tool = Path.Combine(Folder, "tool");
            Environment.SetEnvironmentVariable("INSTALLER_TOOLS_LOG", log);
            try
            {
                var session = new Session();
                // The deferred action reads its input from CustomActionData, not from session
                // properties.
                session.CustomActionData["UPDATE_DATABASE_EXE_PATH"] = tool;
                session.CustomActionData["IDB_EXE_PATH"] = tool;
                session.CustomActionData["CS_INTELLECT"] = "data#61Data Source#61db#59Initial Catalog#61psim";
                session.CustomActionData["CS_TITLES"] = "titles#61Data Source#61db";
                session.CustomActionData["ERROR_MESSAGE"] = "failed";
                Assert.Equal(ActionResult.Success, Actions.DatabasesOperationsPerform(session));
                // Expected order: set the data connection string, run two scripts, repair, then
                // the same steps for titles with one script. The strings are passed decoded.
                Assert.Equal(new[]
                {
                    "tool [/set_cs] [data=Data Source=db;Initial Catalog=psim]",
                    "tool [data] [" + Path.Combine(Folder, "IntellectInit.sql") + "]",
                    "tool [data] [" + Path.Combine(Folder, "DataDbLocalize.sql") + "]",
                    "tool [/repair]",
                    "tool [/set_cs] [titles=Data Source=db]",
                    "tool [titles] [" + Path.Combine(Folder, "inserttables.sql") + "]",
                    "tool [/repair]",
                }, File.ReadAllLines(log));
            }
            finally
            {
                // The variable is cleared and the log deleted even when an assertion fails.
                Environment.SetEnvironmentVariable("INSTALLER_TOOLS_LOG", null);
                File.Delete(log);
            }
        }
    }
}
