/*
 * Reads one stored database connection string through a native library, checks that it opens, and
 * exposes its settings. It also builds new OLE DB connection strings and extracts files from the
 * installer's Binary table. Each instance is keyed by a registry name. CheckDatabaseExists calls
 * InitDatabaseCsString, opens the string with OLE DB and fills the properties, which keep their
 * defaults until then. RestoreBinaryFile must write cs.dll where the DllImport can load it before
 * InitDatabaseCsString runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Microsoft.Deployment.WindowsInstaller;
using IntellectCA;
using CommonCA;
using Setup;

namespace IntellectDatabaseCA
{
    public class IntellectDatabases
    {
        #region Fields

        readonly private string m_DBRegistryName;
        private string m_CsString;
        /// <summary>
        /// Reset to false at the start of CheckDatabaseExists and set to true only after the OLE DB
        /// connection opens.
        /// </summary>
        private bool m_IsValid;

        private string m_DBProvider;
        private string m_DBName;
        private string m_AuthType;
        private string m_Instance;
        private string m_Username;
        private string m_Password;

        #endregion

        #region Properties

        public string CsString
        {
            get { return m_CsString; }
        }
        public bool IsDbValid
        {
            get { return m_IsValid; }
        }

        public string DBProvider
        {
            get { return m_DBProvider; }
        }
        public string DBName
        {
            get { return m_DBName; }
        }
        public string dbAuthType
        {
            get { return m_AuthType; }
        }
        public string dbInstance
        {
            get { return m_Instance; }
        }
        public string dbUsername
        {
            get { return m_Username; }
        }
        public string dbPassword
        {
            get { return m_Password; }
        }
        #endregion

        #region Constructor

        public IntellectDatabases(string DBregName)
        {
            m_DBRegistryName = DBregName;
        }
        #endregion

        #region	Methods

        /// <summary>
        /// Resolved by file name at first call, so a missing cs.dll surfaces as
        /// DllNotFoundException inside InitDatabaseCsString.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cs.dll", EntryPoint = "GetUnicodeData",
            CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern void GetUnicodeData(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string value,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] char[] str);

        /// <summary>
        /// If cs.dll is missing, shows a message and leaves m_CsString unchanged.
        /// </summary>
        public void InitDatabaseCsString()
        {
            try
            {
                // The buffer holds 10240 chars; the '\0' padding of any unused space is trimmed.
                char[] connStr = new char[1024 * 10];
                GetUnicodeData(m_DBRegistryName, connStr);
                m_CsString = new string(connStr).TrimEnd('\0');
            }
            catch (System.DllNotFoundException ex)
            {
                MessageBox.Show("Unable to find cs.dll: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens a connection first, so an unreachable server yields an empty result. It then
        /// extends the opened connection's string with the lower-cased database name from the row's
        /// session property. The provider is SQLNCLI11 when that registry key exists and MSOLEDBSQL
        /// otherwise, and DataTypeCompatibility is set to 80. The result has the form "titles="
        /// followed by the builder's text.
        /// </summary>
        public static string CreateNewCSString(Session session, DataRow dbInfo)
        {
            string csString = string.Empty;
            using (SQLDatabaseAccess dbAccess = new SQLDatabaseAccess(session["SQL_AUTHTYPE"], session["SQL_INSTANCE"],
              session["SQL_USERNAME"], session["SQL_PASSWORD"]))
            {
                try
                {
                    dbAccess.OpenConnection();

                    string csName = dbInfo["registry_name"].ToString().ToLower();
                    string selectedDBName = session[dbInfo["database_name_property"].ToString()].ToLower();

                    // select SQL Oledb Provider
                    string sqlnclitest = @"SOFTWARE\Microsoft\Microsoft SQL Server\SQLNCLI11";
                    var osplatform = SetupOSInfo.GetOperationSystemPlatform();

                    OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder(dbAccess.ConnectionString);
                    csb.Add("Initial Catalog", selectedDBName);
                    csb.Provider = RegistryHelper.IsRegKeyExists(sqlnclitest, "", osplatform) ? "SQLNCLI11" : "MSOLEDBSQL";
                    csb.Add("DataTypeCompatibility", "80");
                    csString = csName + "=" + csb.ConnectionString;

                    // A copy without Password, used only for logging.
                    OleDbConnectionStringBuilder logCsb = new OleDbConnectionStringBuilder(csb.ConnectionString);
                    logCsb.Remove("Password");
                    HelpFunctions.Log(session, ("csString = " + csName + "=" + logCsb.ConnectionString), logit: false);
                }
                catch (Exception ex)
                {
                    HelpFunctions.Log(session, ex.Message, logit: false);
                }
            }
            return csString;
        }

        /// <summary>
        /// Looks up the Binary row by name and throws when none exists. The data is copied in 32 KB
        /// chunks to FileName, relative to the current directory.
        /// </summary>
        public static void RestoreBinaryFile(Session session, string BinaryKeyName, string FileName)
        {
            string selectQuery = "SELECT `Data` FROM `Binary` WHERE `Name` = ?";
            using (Microsoft.Deployment.WindowsInstaller.View view = session.Database.OpenView(selectQuery))
            {
                using (Record keyRecord = new Record(BinaryKeyName))
                {
                    view.Execute(keyRecord);
                }
                using (Record record = view.Fetch())
                {
                    if (record == null)
                    {
                        throw new Exception(
                            string.Format("There must be a binary entry '{0}'", BinaryKeyName));
                    }
                    // FileMode.Create overwrites any existing file of that name.
                    FileStream fs = new FileStream(FileName, FileMode.Create);

                    Stream stream = record.GetStream("Data");
                    int size = 32 * 1024;
                    byte[] buffer = new byte[size];
                    int read = 0;
                    while ((read = stream.Read(buffer, 0, size)) > 0)
                    {
                        fs.Write(buffer, 0, read);
                    }
                    stream.Close();
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Throws when the stored string is empty or contains "Disabled" anywhere (case-sensitive).
        /// Exceptions from Open also propagate; CheckDBExistance catches them.
        /// </summary>
        public void CheckDatabaseExists()
        {
            m_IsValid = false;

            InitDatabaseCsString();
            if (m_CsString == "")
            {
                throw new ApplicationException("GetDatabaseInfo: connection string in registry is empty.");
            }

            if (m_CsString.Contains("Disabled"))
            {
                throw new ApplicationException("GetDatabaseInfo: database is disabled.");
            }
            OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder(m_CsString);

            using (OleDbConnection dbConnection = new OleDbConnection(csb.ConnectionString))
            {
                dbConnection.Open();
                m_IsValid = true;
                m_DBName = dbConnection.Database;
                m_DBProvider = dbConnection.Provider;
                m_Instance = dbConnection.DataSource;
                // Strings built by CreateNewCSString carry this flag from SetConnectionString, so
                // true means SQL auth with a stored user and password. For Windows auth, the user
                // name and password are left unset.
                if (csb.PersistSecurityInfo)
                {
                    m_AuthType = "Sql";
                    object value;
                    csb.TryGetValue("User ID", out value);
                    m_Username = (string)value;
                    csb.TryGetValue("Password", out value);
                    m_Password = (string)value;
                }
                else
                {
                    m_AuthType = "Windows";
                }
            }
        }

        #endregion		
    }
}
