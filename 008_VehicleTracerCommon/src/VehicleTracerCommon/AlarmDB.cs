/*
 * Database-match alarm with sound. It exposes the name, active flag and data set of its
 * DatabaseInfo, and its reason pairs a caption with the database name.
 */
using System.Data;

using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmDB : AlarmWithSound
    {
        private DatabaseInfo _info;

        public AlarmDB(int alarmType, DatabaseInfo info, string sound)
            : base(alarmType, sound)
        {
            _info = info;            
        }

        /// <summary>
        /// Creates an empty DatabaseInfo on first use when none was given, so the members below
        /// never dereference null.
        /// </summary>
        protected DatabaseInfo DBInfo
        {
            get
            {
                if (_info == null)
                {
                    _info = new DatabaseInfo();
                }
                return _info;
            }
        }

        public override string ToString()
        {
            return TracerResource.AlarmBase;
        }

        public override string Reason
        {
            get { return FormatReason(TracerResource.InBaseString, DBInfo.Name); }
        }

        public string DBName
        {
            get { return DBInfo.Name; }
        }

        /// <summary>
        /// Each read deserializes a new DataSet.
        /// </summary>
        public DataSet Data
        {
            get { return DBInfo.Data; }
        }

        public bool IsActive
        {
            get { return DBInfo.IsActive; }
        }
    }
}
