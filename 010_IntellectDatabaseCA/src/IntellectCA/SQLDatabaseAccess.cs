/*
 * Wraps a SQL Server connection for installer custom actions and finds candidate server instances
 * for the user to pick from. An instance takes an auth type, instance, user name and password.
 * OpenConnection builds the connection string from them and opens the connection. After that
 * GetDBNamesList can read database names, and CloseConnection or Dispose ends the connection.
 * Instance discovery starts at GetWorkingLocalSQLInstances: it asks the network enumerator first,
 * runs a WMI scan of running services when the enumerator returns no rows, and returns a single
 * "(local)" entry when enumeration throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;

using System.Management;
using System.Data.Sql;
using System.Data.OleDb;
using CommonCA;

namespace IntellectCA
{
    public class SQLDatabaseAccess : IDisposable
    {
        /// <summary>
        /// Created empty. Its connection string is assigned only inside OpenConnection, so
        /// ConnectionString reads as empty until then.
        /// </summary>
        private SqlConnection m_Connection = new SqlConnection();
        /// <summary>
        /// FillSQLInstances drops rows whose Version major is below this value. For example,
        /// "9.00.5000" has major 9 and is skipped, while "10.50.1600" is kept.
        /// </summary>
        private const int SQL_INSTANCE_MIN_VERSION = 10;
        
        /// <summary>
        /// IntellectDatabases.CreateNewCSString reads this after OpenConnection and extends it into
        /// an OLE DB connection string.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (!String.IsNullOrEmpty(m_Connection.ConnectionString))
                    return m_Connection.ConnectionString;
                else return String.Empty;
            }
        }

        readonly private string m_SqlAuthType;
        readonly private string m_SqlInstance;
        readonly private string m_SqlUserName;
        readonly private string m_SqlPassw;

        /// <summary>
        /// Only stores the settings; nothing touches the server until OpenConnection.
        /// </summary>
        public SQLDatabaseAccess(string SqlAuthType, string SqlInstance, string SqlUserName, string SqlPassw)
        {
            m_SqlAuthType = SqlAuthType;
            m_SqlInstance = SqlInstance;
            m_SqlUserName = SqlUserName;
            m_SqlPassw = SqlPassw;
        }

        public void OpenConnection()
        {
            // The string must be assigned before Open. It is rebuilt from the stored fields on
            // every call.
            SetConnectionString();
            m_Connection.Open();
        }

        public void CloseConnection()
        {
            m_Connection.Close();
        }

        /// <summary>
        /// Any auth type other than exactly "Windows" (case-sensitive) is treated as a SQL login.
        /// PersistSecurityInfo = true keeps the user and password in the string, and
        /// IntellectDatabases.CheckDatabaseExists later uses that flag to tell SQL auth from
        /// Windows auth.
        /// </summary>
        private void SetConnectionString()
        {
            OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder();

            if (m_SqlAuthType == "Windows")
            {
                csb.Add("Integrated Security", "SSPI");
                csb.PersistSecurityInfo = false;
            }
            else
            {
                csb.Add("Password", m_SqlPassw);
                csb.PersistSecurityInfo = true;
                csb.Add("User ID", m_SqlUserName);
            }

            csb.DataSource = m_SqlInstance;
            m_Connection.ConnectionString = csb.ConnectionString;
        }

        /// <summary>
        /// Needs an open connection. Each row yields one lower-cased name, so "Master" becomes
        /// "master".
        /// </summary>
        public List<string> GetDBNamesList()
        {
            using (SqlCommand cmd = new SqlCommand("select * from master.dbo.sysdatabases", m_Connection))
            using (SqlDataReader sqldr = cmd.ExecuteReader())
            {
                var SqlDBList = new List<string>();
                if (sqldr != null)
                    while (sqldr.Read())
                    {
                        SqlDBList.Add(sqldr["name"].ToString().ToLower());
                    }
                return SqlDBList;
            }
        }

        /// <summary>
        /// Matches running or starting services whose name starts with "MSSQL" and whose executable
        /// path contains sqlservr.exe. The text after '$' is the instance name, so
        /// "MSSQL$SQLEXPRESS" becomes "(local)\SQLEXPRESS", and a name without '$' becomes
        /// "(local)". The HashSet drops duplicates.
        /// </summary>
        public static List<string> GetWMILocalSQLInstances()
        {
            HashSet<string> localServers = new HashSet<string>();
            SelectQuery select = new SelectQuery("SELECT * FROM Win32_Service Where (State = 'Running' or State = 'Start Pending')");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(select))
            {
                foreach (ManagementObject service in searcher.Get())
                {
                    using (service)
                    {
                        var serviceName = service.GetPropertyValue("Name").ToString();
                        if (serviceName.StartsWith("MSSQL") &&
                            service.GetPropertyValue("PathName").ToString().ToLower().Contains("sqlservr.exe"))
                        {
                            int pos = serviceName.IndexOf('$');
                            if (pos >= 0)
                            {
                                string iname = serviceName.Substring(pos + 1);
                                localServers.Add(string.Format("(local)\\{0}", iname));
                            }
                            else
                            {
                                localServers.Add("(local)");
                            }
                        }
                    }
                }
            }
            return localServers.ToList();
        }

        /// <summary>
        /// Returns one of three things: the filtered enumerator list, the WMI list when the
        /// enumerator finds no rows, or just "(local)" when anything throws. An unparsable Version
        /// in FillSQLInstances also lands in the catch.
        /// </summary>
        public static List<string> GetWorkingLocalSQLInstances(Session loggingSession)
        {
            try
            {
                SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
                System.Data.DataTable table = instance.GetDataSources();
                if (table.Rows.Count == 0)
                {
                    return GetWMILocalSQLInstances();
                }
                return FillSQLInstances(table, loggingSession);
            }
            catch (Exception ex)
            {
                HelpFunctions.Log(loggingSession, ex.Message, logit: false);
            }
            var localInstances = new List<string>();
            localInstances.Add("(local)");
            return localInstances;
        }

        /// <summary>
        /// Skips rows with an empty or old Version. Rows whose ServerName equals the machine name
        /// (case-sensitive) are rewritten to "(local)" form and inserted at the front. Other rows
        /// are appended only when IS_SQL_NOT_LOCAL is "1", or when no session is given. For
        /// example, on machine PC1, row PC1/SQLEXPRESS goes to index 0 as "(local)\SQLEXPRESS", and
        /// row SRV2 with no instance name is appended as "SRV2" only in those cases.
        /// </summary>
        public static List<string> FillSQLInstances(DataTable table, Session loggingSession)
        {
            List<string> sqlList = new List<string>();

            foreach (var row in table.Rows)
            {
                var version = ((DataRow)row)["Version"].ToString();
                if (!String.IsNullOrEmpty(version) && new Version(((DataRow)row)["Version"].ToString()).Major >= SQL_INSTANCE_MIN_VERSION)
                {
                    var instance_name = ((DataRow)row)["ServerName"].ToString();
                    var inst_name = ((DataRow)row)["InstanceName"].ToString();
                    string sqlInstance = String.IsNullOrEmpty(inst_name) ? instance_name : string.Format("{0}\\{1}", instance_name, inst_name);
                    bool flag_no_local_instance = false;
                    if (loggingSession != null)
                    {
                        flag_no_local_instance = loggingSession["IS_SQL_NOT_LOCAL"] != "1";
                    }

                    if (instance_name == System.Environment.MachineName)
                    {
                        sqlInstance = String.IsNullOrEmpty(inst_name) ? "(local)" : string.Format("(local)\\{0}", inst_name);
                        sqlList.Insert(0, sqlInstance);
                    }
                    else if (!flag_no_local_instance)
                    {
                        sqlList.Add(sqlInstance);
                    }
                }
            }
            return sqlList;
        }




        #region Clean Up

        ~SQLDatabaseAccess()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the managed connection. The finalizer path does nothing, and after this
        /// the field is null, so the object cannot be reopened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Connection.Dispose();
                m_Connection = null;
            }
        }

        #endregion
    }
}
