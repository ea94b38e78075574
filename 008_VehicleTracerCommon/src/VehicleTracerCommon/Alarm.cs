/*
 * Base option for every alarm kind. It wraps an integer alarm code and treats only code 0 as
 * empty, and it returns empty display text and reason until a subclass overrides them.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class Alarm : IOption
    {
        private int _alarmType;

        public Alarm(int alarmType)
        {
            _alarmType = alarmType;
        }

        public bool IsEmpty
        {
            get { return _alarmType == 0; }
        }

        public int ToInt()
        {
            return _alarmType;
        }

        public override string ToString()
        {
            return string.Empty;
        }

        public virtual string Reason
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Joins caption and detail as "caption: detail", so ("A", "B") gives "A: B".
        /// </summary>
        protected string FormatReason(string caption, string reason)
        {
            return string.Format("{0}: {1}", caption, reason);
        }
    }
}
