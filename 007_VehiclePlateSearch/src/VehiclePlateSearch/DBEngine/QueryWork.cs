using System;
using DBConnectionMngr;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Serialization;
using VehiclePlateSearch.Misc;

namespace VehiclePlateSearch.DBEngine
{
    /// <summary>
    /// One request to one server. The query definition (ROOT) goes to the server as XML, and the
    /// server's procedure builds the search from it: table 0 of its answer holds a column for each
    /// selected field, named like the field ("table.column"); for contacts it holds numbers_text,
    /// count and frame_id.
    /// </summary>
    internal class QueryWork
    {
        private const string SEARCH_SP = "spSearchByFilter";
        private const string CONTACTS_SP = "spSearchContactsByFilter";
        private const string INSERT_LOG_SP = "spInsertUserAction";

        private readonly IConnection _connection;
        private readonly ROOT _filter;
        private readonly ContactFilter _contactFilter;
        private readonly bool _isNotAlarm;

        public QueryWork(string serverName, IConnection connection, ROOT filter, ContactFilter contactFilter, QueryType queryType, string restIp, int restPort, bool isNotAlarm)
        {
            ServerName = serverName;
            _connection = connection;
            _filter = filter;
            _contactFilter = contactFilter;
            QueryType = queryType;
            RestIp = restIp;
            RestPort = restPort;
            _isNotAlarm = isNotAlarm;
        }

        public string ServerName { get; private set; }

        public QueryType QueryType { get; private set; }

        public string RestIp { get; private set; }

        public int RestPort { get; private set; }

        /// <summary>
        /// The search (of contacts, for CONTACTS): query_type, the query XML, the contact window in
        /// seconds and whether only detections without an alarm are wanted.
        /// </summary>
        public ICommand CreateStoredProcedure()
        {
            ICommand sp = getSP(QueryType == QueryType.CONTACTS ? CONTACTS_SP : SEARCH_SP);
            string query = queryXml;
            sp.SetParam("query_type", (int)QueryType, true);
            sp.SetParam("query", query, query.Length, true);
            sp.SetParam("delta", _contactFilter == null ? 0 : _contactFilter.Delta, true);
            sp.SetParam("is_not_alarm", _isNotAlarm ? 1 : 0, true);
            return sp;
        }

        /// <summary>
        /// The log entry of a user's action, with the query it was made with and this computer's
        /// name.
        /// </summary>
        public ICommand InsertLog(string action, string userName)
        {
            ICommand sp = getSP(INSERT_LOG_SP);
            string query = queryXml;
            string host = Environment.MachineName;
            sp.SetParam("action", action ?? string.Empty, (action ?? string.Empty).Length, true);
            sp.SetParam("user_name", userName ?? string.Empty, (userName ?? string.Empty).Length, true);
            sp.SetParam("query", query, query.Length, true);
            sp.SetParam("host", host, host.Length, true);
            return sp;
        }

        private string queryXml
        {
            get { return XmlStringSerializer<ROOT>.ToXML(_filter ?? new ROOT()) ?? string.Empty; }
        }

        private ICommand getSP(string name)
        {
            if (_connection == null)
                throw new DBConnException("No connection to " + ServerName);
            return _connection.GetSP(name, DatabaseSettings.Instance.Timeout);
        }
    }
}
