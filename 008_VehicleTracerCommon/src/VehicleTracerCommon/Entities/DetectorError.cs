/*
 * Records a fault reported by one IDetector as an ErrorRecord keyed by detector id, with a
 * description, a code and a status. ToString shows the detector, its IP and the description.
 */
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    public class DetectorError : ErrorRecord
    {
        const string KEY = "DETECTOR";

        string _description;
        int _code;
        IDetector _detector;
        Interfaces.ErrorStatus _status;

        /// <summary>
        /// Without an explicit status the record counts as an Error.
        /// </summary>
        public DetectorError(IDetector detector, string description, int code)
            : this(detector, description, code, Interfaces.ErrorStatus.Error)
        {
        }

        public DetectorError(IDetector detector, string description, int code, Interfaces.ErrorStatus status)
        {
            _detector = detector;
            _description = description;
            _status = status;
            _code = code;
        }

        /// <summary>
        /// A null detector gives the key DETECTOR_ with nothing after the underscore.
        /// </summary>
        public override string Key
        {
            get { return string.Format("{0}_{1}", KEY, _detector != null ? _detector.Id : null); }
        }

        public override string ToString()
        {
            return string.Format("{0}; IP={1}: {2}", _detector, _detector != null ? _detector.Ip : null, _description);
        }

        public override Interfaces.ErrorStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Only the description is compared, so a new status with the same text is not a change,
        /// and a record of another type never counts as changed.
        /// </summary>
        public override bool IsChanged(Interfaces.IErrorRecord error)
        {
            DetectorError p = error as DetectorError;
            return (p != null && _description != p._description);
        }
    }
}
