/*
 * Detector connection data, plus a comparer that treats two entries as equal when computer name
 * and connection string match case-insensitively.
 */
using System;
using System.Collections.Generic;

namespace VehicleTracerCommon
{
    public class DetectorData : TracerEntity
    {
        public string ComputerName;
        public string ConnectionString;

        public string RestIp;
        public int RestPort;
    };

    public class DetectorDataComparer : IEqualityComparer<DetectorData>
    {
        #region IEqualityComparer<DetectorData> Members

        /// <summary>
        /// ComputerName and ConnectionString must be non-null on both arguments, since ToLower is
        /// called on each.
        /// </summary>
        public bool Equals(DetectorData x, DetectorData y)
        {
            return x.ComputerName.ToLower() == y.ComputerName.ToLower() && x.ConnectionString.ToLower() == y.ConnectionString.ToLower();
        }

        /// <summary>
        /// Hashes only the lowered computer name, which equal entries always share.
        /// </summary>
        public int GetHashCode(DetectorData obj)
        {
            return obj.ComputerName.ToLower().GetHashCode();
        }
        #endregion
    }
}
