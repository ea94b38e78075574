/*
 * Holds one named database connection string, normalises it when it is assigned, and hands out the
 * matching connection from a shared manager on demand. The ConnectionString setter removes and
 * adds options. When a registry switch is on, it also replaces the Data Source host with RestIp.
 * Because that step reads RestIp, RestIp has to be set before ConnectionString. Checked is a flag
 * that raises OnChecked only when its value actually changes.
 */
using System;
using Microsoft.Win32;
using DRAREREX.Misc;
using DRAREREX.Misc.Database.Interface;
using DBConnectionMngr;

namespace VehiclePlateSearch.Misc
{
    public class ConnectionHolder
    {
        public ConnectionHolder(string key, string connectionString)
        {
            Key = key;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// RestIp is assigned before ConnectionString because the setter reads it; in the reverse
        /// order RestIp would still be null and the host would never be rewritten. The two-argument
        /// constructor leaves RestIp null, so its strings are never rewritten.
        /// </summary>
        public ConnectionHolder(string key, string connectionString, string restIp, int restPort)
        {
            Key = key;
            RestIp = restIp;
            RestPort = restPort;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Assigning the same value again raises nothing. The field is updated before CSU.Call
        /// runs, so handlers see the new value.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CSU.Call(this, OnChecked);
                }
            }
        }

        public bool IsEmpty
        {
            get { return Connection == null; }
        }

        public string Key { get; private set; }

        /// <summary>
        /// Nothing is stored here: each read asks DBConnectionManager for an MSSQL connection by
        /// Key and the processed string, and IsEmpty makes that same request.
        /// </summary>
        public IConnection Connection
        {
            get
            {
                return DBConnectionManager.GetConnectionByConnStr(Key, _connectionString, DBTypes.dbtMSSQL);
            }
        }

        bool _checked;
        string _connectionString;

        public IDataBaseExpression Expression { get; private set; }

        public string ConnectionString
        {
            get { return _connectionString; }
            private set
            {
                _connectionString = value;
                _connectionString = DRAREREX.Misc.DRAREREXConnectionStringUtils.RemoveProvider(_connectionString);
                _connectionString = DRAREREX.Misc.DRAREREXConnectionStringUtils.Async(_connectionString);
                _connectionString = DRAREREX.Misc.DRAREREXConnectionStringUtils.Timeout(_connectionString, DatabaseSettings.Instance.Timeout);
                int UseRestIP = 0;
                // Reads the switch under the WOW6432Node view. If the value is absent, "0" is
                // written. A stored value is read as its text, and only 1 enables the switch.
                object regValue = Registry.GetValue("HKEY_LOCAL_MACHINE\\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\")  + @"\URMLPR",  "VehiclePlateSearch.UseRestIp", null);
                if (regValue == null)
                {
                    try
                    {
                        Registry.SetValue("HKEY_LOCAL_MACHINE\\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\")  + @"\URMLPR",  "VehiclePlateSearch.UseRestIp", "0");
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (System.Security.SecurityException)
                    {
                    }
                }
                else
                {
                    // Text that is not a whole number leaves UseRestIP at 0, because TryParse
                    // writes 0 on failure.
                    int.TryParse(Convert.ToString(regValue), out UseRestIP);
                }
                 // Only the host part of Data Source is replaced, and a named instance is kept.
                 // With RestIp "rest-host", "dbserver\SQLEXPRESS" becomes "rest-host\SQLEXPRESS"
                 // and "dbserver" becomes "rest-host".
                 if (UseRestIP == 1 && !string.IsNullOrEmpty(RestIp)) {
                     var dataSourceConn = ((string)DRAREREX.Misc.DRAREREXConnectionStringUtils.GetValue(_connectionString, "Data Source"));
                     // The substring starts at the backslash itself, so the separator stays in
                     // place when the instance name is appended.
                     var slashIndex = dataSourceConn.IndexOf(@"\");
                     var instanceName = slashIndex >= 0 ? dataSourceConn.Substring(slashIndex) : "";
                     var connection = RestIp + instanceName;
                    _connectionString = DRAREREX.Misc.DRAREREXConnectionStringUtils.SetValue(_connectionString, "Data Source", connection);
                 }
            }

        }

        public string RestIp { get; private set; }
        public int RestPort { get; private set; }
        public event EventHandler OnChecked;
    }
}
