/*
 * Base for error records: each record stamps its local creation time and shows it in brackets as
 * its Header. It carries a hidden flag and defaults to Error status with no change detection.
 */
using System;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    public abstract class ErrorRecord : IErrorRecord
    {
        protected DateTime Time = DateTime.Now;

        public abstract string Key { get; }

        public virtual string Header
        {
            get { return string.Format("[{0}]", Time); }
        }

        bool _isHidden = false;
        public bool IsHidden
        {
            get { return _isHidden; }
            set { _isHidden = value; }
        }

        public virtual bool IsChanged(Interfaces.IErrorRecord error) { return false; }

        public virtual Interfaces.ErrorStatus Status { get { return Interfaces.ErrorStatus.Error; } }
    }
}
