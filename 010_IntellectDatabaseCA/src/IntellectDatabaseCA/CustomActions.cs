/*
 * Windows Installer custom actions that choose a SQL Server instance, test connections, list
 * databases, and prepare and apply connection strings for the databases listed in
 * InitDatabasesTable. Instance selection fills the SQL_INSTANCE combo box and preselects a value,
 * and the connection checks set IS_SQL_CONNECTED. CheckDBExistance reads existing connection
 * strings through cs.dll and copies their settings into session properties, and SetCSString builds
 * new strings when needed. Both store each string with ';' and '=' swapped for "#59" and "#61".
 * DatabasesOperationsPerform reverses that swap when it reads the strings back from
 * CustomActionData and passes them to the external tools.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using IntellectCA;
using Setup;
using CommonCA;
using System.Windows.Forms;
using System.Linq;


namespace IntellectDatabaseCA
{
    public class CustomActions
    {
        /// <summary>
        /// Fills the SQL_INSTANCE combo box with the discovered instances, then preselects one. The
        /// action's result is the result of that preselection.
        /// </summary>
        [CustomAction]
        public static ActionResult FillServerInstances(Session session)
        {
            var servers = SQLDatabaseAccess.GetWorkingLocalSQLInstances(session);
            IntellectCA.CustomActions.FillControlBox(session, servers, "SQL_INSTANCE", "ComboBox");
            return SelectLocalServerInstances(session, servers);
        }

        /// <summary>
        /// When no instance was supplied on the command line, picks one automatically. If that
        /// fails, it still sets "(local)\" plus SQLINSTANCENAME and returns Failure. A supplied
        /// SQL_INSTANCE_CMD is copied unchanged.
        /// </summary>
        [CustomAction]
        public static ActionResult SilentSelectServerInstances(Session session)
        {
            if (session["SQL_INSTANCE_CMD"] == "")
            {
                var ServerNames = SQLDatabaseAccess.GetWorkingLocalSQLInstances(session);
                var action_result = SelectLocalServerInstances(session, ServerNames);

                if (action_result == ActionResult.Failure)
                {
                    session["SQL_INSTANCE"] = "(local)\\" + session["SQLINSTANCENAME"];
                    return ActionResult.Failure;
                }
            }
            else
            {
                session["SQL_INSTANCE"] = session["SQL_INSTANCE_CMD"];
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Tests the settings in SQL_AUTHTYPE and related properties and records the outcome in
        /// IS_SQL_CONNECTED as "1" or "0". The password is masked in the log, and a failed
        /// connection also shows a message box from the static overload.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckSQLConnection(Session session)
        {
            HelpFunctions.Log(session, String.Format("Checking SQL connection to SQL_AUTHTYPE = {0}, SQL_INSTANCE = {1}, " +
            "SQL_USERNAME = {2}, SQL_PASSWORD = {3}",
            session["SQL_AUTHTYPE"], session["SQL_INSTANCE"], session["SQL_USERNAME"], "******"), false);
            var res = CheckSQLConnection(session["SQL_AUTHTYPE"], session["SQL_INSTANCE"],
                session["SQL_USERNAME"], session["SQL_PASSWORD"], session["ProductName"]);
            if (res)
            {
                session["IS_SQL_CONNECTED"] = "1";
                return ActionResult.Success;
            }
            else
            {
                HelpFunctions.Log(session, "Error connecting to SQL server database", true);
                session["IS_SQL_CONNECTED"] = "0";
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Same check as above, but the auth type comes from UI_SQL_AUTHTYPE and the failure is
        /// logged with logit false.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckUISQLConnection(Session session)
        {
            HelpFunctions.Log(session, String.Format("Checking SQL connection to UI_SQL_AUTHTYPE = {0}, SQL_INSTANCE = {1}, " +
            "SQL_USERNAME = {2}, SQL_PASSWORD = {3}",
            session["UI_SQL_AUTHTYPE"], session["SQL_INSTANCE"], session["SQL_USERNAME"], "******"), false);
            var res = CheckSQLConnection(session["UI_SQL_AUTHTYPE"], session["SQL_INSTANCE"],
                session["SQL_USERNAME"], session["SQL_PASSWORD"], session["ProductName"]);
            if (res)
            {
                session["IS_SQL_CONNECTED"] = "1";
                return ActionResult.Success;
            }
            else
            {
                HelpFunctions.Log(session, "Unable to connect to SQL Server", logit: false);
                session["IS_SQL_CONNECTED"] = "0";
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Always returns Success. Connection errors are reported by FillDBNames through a message
        /// box.
        /// </summary>
        [CustomAction]
        public static ActionResult FillDBNamesListBox(Session session)
        {
            FillDBNames(session, "DB_NAME_LST", "Intellect");
            return ActionResult.Success;
        }

        /// <summary>
        /// Extracts cs.dll first because IntellectDatabases loads it by file name; if extraction
        /// throws, no database is checked. Each row is processed even after one fails. A valid row
        /// copies its settings into the session, so the last valid row's SQL_* values win. An
        /// invalid or throwing row sets SAVEDATABASE to "0" and makes the overall result Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckDBExistance(Session session)
        {
            ActionResult action_result = ActionResult.Success;
            try
            {
                IntellectDatabases.RestoreBinaryFile(session, "IntellectCSDll", "cs.dll");
            }
            catch (Exception ex)
            {
                HelpFunctions.Log(session, ex.Message, logit: false);
                return ActionResult.Failure;
            }

            DataTable dt;
            InitDatabasesTable(out dt);

            foreach (DataRow row in dt.Rows)
            {
                IntellectDatabases idb = new IntellectDatabases(row["registry_name"].ToString());
                try
                {
                    idb.CheckDatabaseExists();
                    if (idb.IsDbValid)
                    {
                        session[row["database_name_property"].ToString()] = idb.DBName;
                        session["SQL_AUTHTYPE"] = idb.dbAuthType;
                        session["SQL_USERNAME"] = idb.dbUsername;
                        session["SQL_INSTANCE"] = idb.dbInstance;
                        session["SQL_PASSWORD"] = idb.dbPassword;
                        session["VALID_CONNECTION"] = "1";
                        var cs_string = idb.CsString;
                        // Escaped form; DatabasesOperationsPerform turns "#59" back into ';' and
                        // "#61" back into '='.
                        cs_string = cs_string.Replace(";", "#59");
                        cs_string = cs_string.Replace("=", "#61");
                        session[row["cs_string_property"].ToString()] = cs_string;
                    }
                    else
                    {
                        session["SAVEDATABASE"] = "0";
                        action_result = ActionResult.Failure;
                    }
                }
                catch (Exception ex)
                {
                    HelpFunctions.Log(session, ex.Message, false);
                    session["SAVEDATABASE"] = "0";
                    action_result = ActionResult.Failure;
                }
            }
            return action_result;
        }

        /// <summary>
        /// Rebuilds a row's string when SAVEDATABASE is not "1" or when the row's property is
        /// empty. For example, with SAVEDATABASE "1" and CS_TITLES already set, CS_TITLES is kept.
        /// CreateNewCSString returns an empty string on error, and that empty value is stored.
        /// </summary>
        [CustomAction]
        public static ActionResult SetCSString(Session session)
        {
            DataTable dt;
            InitDatabasesTable(out dt);

            foreach (DataRow row in dt.Rows)
            {
                bool flag = (session["SAVEDATABASE"] != "1");           
                if (flag || String.IsNullOrEmpty(session[row["cs_string_property"].ToString()]))
                {
                    var cs_string = IntellectDatabases.CreateNewCSString(session, row);
                    cs_string = cs_string.Replace(";", "#59");
                    cs_string = cs_string.Replace("=", "#61");
                    session[row["cs_string_property"].ToString()] = cs_string;
                }
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Reads its inputs from CustomActionData. For each row in order, it sets the connection
        /// string with the IDB tool, runs every update script through the update tool, then runs
        /// the IDB tool with "/repair". The results of "/set_cs" and "/repair" are not checked. A
        /// failing script shows ERROR_MESSAGE and stops with Failure, leaving later rows
        /// unprocessed.
        /// </summary>
        [CustomAction]
        public static ActionResult DatabasesOperationsPerform(Session session)
        {
            DataTable dt;
            InitDatabasesTable(out dt);

            string udb_path = session.CustomActionData["UPDATE_DATABASE_EXE_PATH"];
            string idb_path = session.CustomActionData["IDB_EXE_PATH"];
            // Update scripts are looked up in the directory of the update executable.
            string sqlScriptsDirectory = Path.GetDirectoryName(udb_path);

            foreach (DataRow row in dt.Rows)
            {
                string registryName = row["registry_name"].ToString().ToLower();
                string csString = session.CustomActionData[row["cs_string_property"].ToString()];
                csString = csString.Replace("#59", ";");
                csString = csString.Replace("#61", "=");

                try
                {
                    string argstr = "/set_cs \"" + csString + "\"";
                    HelpFunctions.StartInstallationProcess(idb_path, argstr, true);

                    // For example, the data row runs the update tool with: data
                    // "<dir>\IntellectInit.sql", then the same for DataDbLocalize.sql.
                    var updatesFilesList = (List<string>)row["updateScriptsList"];
                    foreach (var filename in updatesFilesList)
                    {
                        argstr = registryName + " \"" + Path.Combine(sqlScriptsDirectory, filename) + "\"";
                        bool success = HelpFunctions.StartInstallationProcess(udb_path, argstr, true);
                        if (!success)
                        {
                            MessageBox.Show(session.CustomActionData["ERROR_MESSAGE"],
                                            "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return ActionResult.Failure;
                        }
                    }
                }
                catch (Exception ex)
                {
                    HelpFunctions.Log(session, ex.Message, logit: true);
                    return ActionResult.Failure;
                }
                HelpFunctions.StartInstallationProcess(idb_path, "/repair", true);
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// On failure, logs the text held in the NoConnectToSQLServer property and sets SAVECONFIG
        /// to "0".
        /// </summary>
        [CustomAction]
        public static ActionResult CheckSQLConnectionFromCS(Session session)
        {
            if (CheckDBExistance(session) == ActionResult.Failure)
            {
                HelpFunctions.Log(session, session["NoConnectToSQLServer"], logit: true);
                session["SAVECONFIG"] = "0";
                return ActionResult.Failure;
            }
            return ActionResult.Success;
        }


        /// <summary>
        /// Each row holds the session property for the database name, the registry name passed to
        /// cs.dll and the external tool, the session property for the escaped connection string,
        /// and the update scripts to run in order. Row values follow the column order.
        /// </summary>
        private static void InitDatabasesTable(out DataTable databases)
        {
            databases = new DataTable();
            databases.Columns.Add("database_name_property", typeof(string));
            databases.Columns.Add("registry_name", typeof(string));
            databases.Columns.Add("cs_string_property", typeof(string));
            // only files in the installation directory
            databases.Columns.Add("updateScriptsList", typeof(List<string>));

            // dataDB
            databases.Rows.Add("DB_INTELLECT_NAME", "data", "CS_INTELLECT",
                new List<string>(new string[] { "IntellectInit.sql", "DataDbLocalize.sql" }));
            // titlesDB
            databases.Rows.Add("DB_TITLES_NAME", "titles", "CS_TITLES",
                new List<string>(new string[] { "inserttables.sql" }));
        }

        /// <summary>
        /// Returns true only when Open does not throw. Any error is shown in a message box titled
        /// with the product name. The connection is closed in finally on both paths.
        /// </summary>
        public static bool CheckSQLConnection(string SqlAuthType, string SqlInstance, string SqlUserName, string SqlPassw, string ProductName)
        {
            bool result = false;
            SQLDatabaseAccess dbAccess = new SQLDatabaseAccess(SqlAuthType, SqlInstance, SqlUserName, SqlPassw);

            try
            {
                dbAccess.OpenConnection();
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                dbAccess.CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// The outer catch handles connection failures with a message box. The inner catch only
        /// logs failures while reading or displaying the names. The names go to the ListBox
        /// property named by ListBoxPropName.
        /// </summary>
        public static void FillDBNames(Session session, string ListBoxPropName, string DefValue)
        {
            HelpFunctions.Log(session, string.Format("Fill database names in connection to SQL_AUTHTYPE = {0}, SQL_INSTANCE = {1}, " +
            "SQL_USERNAME = {2}, SQL_PASSWORD = {3}",
            session["SQL_AUTHTYPE"], session["SQL_INSTANCE"], session["SQL_USERNAME"], "******"), false);

            SQLDatabaseAccess dbAccess = new SQLDatabaseAccess(session["SQL_AUTHTYPE"], session["SQL_INSTANCE"],
                session["SQL_USERNAME"], session["SQL_PASSWORD"]);
            
            try
            {
                dbAccess.OpenConnection();
                try
                {
                    var lst = dbAccess.GetDBNamesList();
                    IntellectCA.CustomActions.FillControlBox(session, lst, ListBoxPropName, "ListBox");
                }
                catch (Exception ex)
                {
                    HelpFunctions.Log(session, ex.Message, logit: true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, session["ProductName"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                dbAccess.CloseConnection();
            }
        }

        /// <summary>
        /// Prefers REG_SQL_INSTANCE when it is in the list, then "(local)", then the first entry.
        /// For ["(local)\SQLEXPRESS", "SRV2"] with no registry match, it picks
        /// "(local)\SQLEXPRESS". An empty or null list throws inside the try and yields Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult SelectLocalServerInstances(Session session, List<string> ValuesList)
        {
            try
            {
                if (ValuesList.Contains(session["REG_SQL_INSTANCE"]))
                {
                    session["SQL_INSTANCE"] = session["REG_SQL_INSTANCE"];
                }
                else
                {
                    var defValue = "(local)";
                    session["SQL_INSTANCE"] = ValuesList.Contains(defValue) ? defValue : ValuesList[0];
                }
            }
            catch (Exception ex)
            {
                HelpFunctions.Log(session, ex.Message, logit: false);
                return ActionResult.Failure;
            }
            return ActionResult.Success;
        }
    }
}
