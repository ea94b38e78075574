/*
 * Writes device/lane settings, traffic aggregates and incidents to SQL Server through stored
 * procedures. It uses one static connection shared by all instances and guarded by a static lock.
 * Each write opens the connection if needed, turns string IDs into database Guids through scalar
 * functions, makes a sequential Guid for the new row and executes the command. The settings write
 * also registers the incident type and keeps the settings for later incident writes. Write methods
 * let exceptions propagate, while Connect reports them through OnError.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DRAREREX.IIDK;
using DRAREREX.Misc;
using DRAREREX.Serialization;

namespace TrafficProcessor
{
    /// <summary>
    /// Class for writing traffic specific data in Data-Base.
    /// </summary>
    internal class TrafficDBWriter : ITrafficDBWriter, IErrorReporter
    {
        /// <summary>
        /// Stored with INCIDENT_GUID as the event type's description.
        /// </summary>
        private const string INCIDENT_DESCRIPTION = "Counterflow driving";

        /// <summary>
        /// Created and opened on demand by checkConnection and not closed by this class, since
        /// Disconnect is empty.
        /// </summary>
        static SqlConnection _sharedConnection = null;
        private static System.Object _sharedConnectionLock = new System.Object();

        /// <summary>
        /// Set by WriteDeviceLaneSettings and read by WriteTrafficIncident, which needs it to be
        /// set first.
        /// </summary>
        private DeviceLaneSettings _settings;

        private static readonly Guid INCIDENT_GUID = new Guid("ca761232ed4211cebacd00aa0057b223");
        /// <summary>
        /// Failures are reported instead of thrown, and the next write tries to connect again
        /// through checkConnection.
        /// </summary>
        public void Connect() 
        {
            lock (_sharedConnectionLock)
            {
                try
                {
                    checkConnection();
                }
                catch (Exception e)
                {
                    CSU.Call(this, OnError, e);
                }
            }
        }

        public void Disconnect(){}

        public void WriteTrafficData(TrafficData data)
        {
            lock (_sharedConnectionLock)
            {
                checkConnection();
                // Each lookup throws if the database function returns no value for the ID.
                Guid intellectID = getGuid("fGetDeviceID", data.DeviceID);
                Guid zoneID = getGuid("fGetZoneLaneID", data.LaneID);
                Guid dataID = GuidHelper.CreateSequentialGUID();
                using (SqlCommand cmd = newCommand("spSetTrafficData"))
                {
                    addParam(cmd, "@DataID", dataID);
                    addParam(cmd, "@DeviceID", intellectID);
                    addParam(cmd, "@LaneID", zoneID);
                    addParam(cmd, "@DataTime", data.DataTime);
                    addParam(cmd, "@DataPeriod", data.DataPeriod);
                    addParam(cmd, "@AvSpeed", data.AverageSpeed);
                    // The vehicle count is sent as a double.
                    addParam(cmd, "@VehicleQty", Convert.ToDouble(data.VehicleCount));
                    addParam(cmd, "@Dencity", data.Density);
                    addParam(cmd, "@Occupancy", data.Occupancy);
                    // getXML can return null. A C# null, unlike DBNull, makes ADO.NET leave the
                    // parameter out, as with the three null parameters in WriteTrafficIncident, so
                    // the procedure's default decides.
                    addParam(cmd, "@VehicleTypesData", getXML(data));
                    exec(cmd);
                }
            }
        }

        public void WriteTrafficIncident(TrafficIncident data)
        {
            lock (_sharedConnectionLock)
            {
                checkConnection();
                // The lane and zone come from the stored settings, not from the incident.
                Guid laneID = getGuid("fGetZoneLaneID", _settings.LaneID);
                Guid zoneID = getGuid("fGetRoadZoneID", _settings.ZoneID);
                Guid eventID = GuidHelper.CreateSequentialGUID();
                using (SqlCommand cmd = newCommand("spSetRoadEvent"))
                {
                    addParam(cmd, "@ID", eventID);
                    addParam(cmd, "@EventTime", data.TimeStamp);
                    addParam(cmd, "@TypeID", INCIDENT_GUID);
                    addParam(cmd, "@LaneID", laneID);
                    addParam(cmd, "@ZoneID", zoneID);
                    addParam(cmd, "@VenNum", null);
                    addParam(cmd, "@ImgPath", null);
                    addParam(cmd, "@VideoPath", null);
                    exec(cmd);
                }
            }
        }

        public void WriteDeviceLaneSettings(DeviceLaneSettings settings)
        {
            lock (_sharedConnectionLock)
            {
                // Stored before the connection check, so later incidents use these settings even
                // if this write fails.
                _settings = settings;
                checkConnection();
                // Runs on every settings write, before the three procedures that follow.
                assureIncidentGuid();
                using (SqlCommand cmd = newCommand("spSetDevice"))
                {
                    addParam(cmd, "@IntDevID", settings.DeviceID);
                    addParam(cmd, "@IntZoneID", settings.ZoneID);
                    addParam(cmd, "@CamGeoPos", settings.CamGeoPosition);
                    exec(cmd);
                }
                using (SqlCommand cmd = newCommand("spSetZoneLane"))
                {
                    addParam(cmd, "@IntLaneID", settings.LaneID);
                    addParam(cmd, "@IntZoneID", settings.ZoneID);
                    addParam(cmd, "@ZoneDescr", settings.ZoneDescription);
                    addParam(cmd, "@LaneName", settings.LaneName);
                    exec(cmd);
                }
                using (SqlCommand cmd = newCommand("spSetLaneToDevice"))
                {
                    addParam(cmd, "@IntDevID", settings.DeviceID);
                    addParam(cmd, "@IntLaneID", settings.LaneID);
                    exec(cmd);
                }
            }
        }

        #region IErrorReporter members

        public event ContainingEventHandler<Exception> OnError;
        #endregion

        #region Utils
        /// <summary>
        /// Callers already hold _sharedConnectionLock. Any state other than Open leads to an Open
        /// call.
        /// </summary>
        private void checkConnection()
        {
            if (_sharedConnection == null)
            {
                _sharedConnection = new SqlConnection(connectionString);
            }
            if (_sharedConnection.State != ConnectionState.Open)
            {
                _sharedConnection.Open();
            }
        }

        private Guid getGuid(string dbFunction, string idIntellect)
        {
            // Only the function name is formatted into the SQL, e.g. "SELECT
            // [dbo].[fGetDeviceID](@Param)", while the ID goes in as a parameter.
            SqlCommand cmd = new SqlCommand( string.Format("SELECT [dbo].[{0}](@Param)", dbFunction), _sharedConnection );

            addParam(cmd, "@Param", idIntellect);
            object id = cmd.ExecuteScalar();
            if ( id == null || id == DBNull.Value)
            {
                string msg = String.Format("Id not found in data base. "+
                                  "Function: {0}. Intellect id: {1}", dbFunction, idIntellect);
                throw new Exception(msg);
            }
            // A non-null result is cast straight to Guid.
            return (Guid)id;
        }

        private void assureIncidentGuid()
        {
            using (SqlCommand cmd = newCommand("spRoadEventType_INS"))
            {
                addParam(cmd, "@ID", INCIDENT_GUID);
                addParam(cmd, "@Desc", INCIDENT_DESCRIPTION);
                exec(cmd);
            }
        }

        private void addParam(SqlCommand cmd, string name, object value)
        {
            cmd.Parameters.Add(new SqlParameter(name, value));
        }

        private void exec(SqlCommand cmd)
        {
            cmd.ExecuteNonQuery();
        }

        private SqlCommand newCommand(string cmdName)
        {
            return new SqlCommand(cmdName, _sharedConnection)
            { CommandType = CommandType.StoredProcedure };
        }

        private string getXML(TrafficData data)
        {
            // Returns null when the data or its details are missing, and otherwise the details
            // serialized as an XML string.
            if (data != null && data.Details != null)
            {
                XmlStringSerializer<VehicleTypesDetails> ser = new XmlStringSerializer<VehicleTypesDetails>();
                ser.Serialize(data.Details);
                return ser.XML;
            }
            return null;
        }


        private string connectionString
        {
            get
            {
                // Computed on each read: the "traffic_db" source is looked up and converted from
                // OLE DB form to SqlClient form.
                string connectionString = DrarerexConnectionString.Get(dataSourceName);
                return DRAREREXConnectionStringUtils.Oledb2Sql(connectionString);
            }
        }
        private string dataSourceName
        {
            get
            {
                return "traffic_db";
            }
        }
        #endregion
   }
}
