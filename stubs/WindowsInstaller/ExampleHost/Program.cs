// Example host of the installer's database custom actions, standing in for Windows Installer, which
// these machines lack. It sets the properties given as NAME=VALUE over its defaults, puts the
// connection-string library (the native stand-in libcs.so) in the Binary table as IntellectCSDll,
// runs the actions in the installer's order and prints the properties and tables after each. The
// deferred action gets its CustomActionData from the properties, and both of the tools it starts are
// the stand-in "tool" beside this program.
//
//   mono ExampleHost.exe [NAME=VALUE ...]
using System;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using Actions = IntellectDatabaseCA.CustomActions;

namespace ExampleHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            // cs.dll is restored into the current directory, beside the actions' assembly.
            Environment.CurrentDirectory = directory;
            var tool = Path.Combine(directory, "tool");
            var session = new Session();
            session["ProductName"] = "Traffic system";
            session["SQLINSTANCENAME"] = "SQLEXPRESS";
            session["SQL_AUTHTYPE"] = "Sql";
            session["UI_SQL_AUTHTYPE"] = "Sql";
            session["SQL_USERNAME"] = "sa";
            session["SQL_PASSWORD"] = "sa";
            session["UPDATE_DATABASE_EXE_PATH"] = tool;
            session["IDB_EXE_PATH"] = tool;
            session["ERROR_MESSAGE"] = "The database update failed.";
            foreach (var pair in args.Select(a => a.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                session[pair[0]] = pair[1];
            using (var insert = session.Database.OpenView("INSERT INTO `Binary` (`Name`, `Data`) VALUES (?, ?)"))
                insert.Execute(new Record("IntellectCSDll", File.ReadAllBytes(Path.Combine(directory, "libcs.so"))));

            bool failed = false;
            failed |= run(session, "FillServerInstances", Actions.FillServerInstances);
            failed |= run(session, "SilentSelectServerInstances", Actions.SilentSelectServerInstances);
            failed |= run(session, "CheckSQLConnection", Actions.CheckSQLConnection);
            failed |= run(session, "CheckUISQLConnection", Actions.CheckUISQLConnection);
            failed |= run(session, "FillDBNamesListBox", Actions.FillDBNamesListBox);
            failed |= run(session, "CheckDBExistance", Actions.CheckDBExistance);
            failed |= run(session, "SetCSString", Actions.SetCSString);
            foreach (var key in new[] { "UPDATE_DATABASE_EXE_PATH", "IDB_EXE_PATH", "CS_INTELLECT", "CS_TITLES", "ERROR_MESSAGE" })
                session.CustomActionData[key] = session[key];
            failed |= run(session, "DatabasesOperationsPerform", Actions.DatabasesOperationsPerform);
            return failed ? 1 : 0;
        }

        private static bool run(Session session, string name, Func<Session, ActionResult> action)
        {
            var result = action(session);
            Console.WriteLine("== " + name + ": " + result);
            foreach (var property in session.Properties.OrderBy(p => p.Key))
                Console.WriteLine("  " + property.Key + " = " + (property.Key.Contains("PASSWORD") ? "******" : property.Value));
            foreach (var table in session.Database.Tables.Where(t => t.Key != "Binary"))
                foreach (var row in table.Value)
                    Console.WriteLine("  " + table.Key + ": " + string.Join(", ", row.Select(c => c.Key + "=" + c.Value)));
            return result != ActionResult.Success;
        }
    }
}
