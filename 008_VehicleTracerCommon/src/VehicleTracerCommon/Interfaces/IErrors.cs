using System;
using System.Collections.Generic;

namespace VehicleTracerCommon.Interfaces
{
    
    /// <summary>
    /// An error entry identified by Key; IsChanged compares it with a newer record that has the
    /// same key.
    /// </summary>
    public interface IErrorRecord
    {
        string  Header { get; }
        string  Key { get; }
        bool    IsHidden { get; set; }
        bool IsChanged(IErrorRecord error);
        ErrorStatus Status { get; }
    }

    /// <summary>
    /// Numeric values are fixed explicitly, so Ok is always 0 and Error is always 1. A higher value
    /// is a worse state; None, NoError, NA and Normal are the names of Ok that VehicleTracer uses.
    /// </summary>
    public enum ErrorStatus
    {
        Ok = 0,
        Error = 1,
        Critical = 2,
        None = Ok,
        NoError = Ok,
        NA = Ok,
        Normal = Ok
    }

    public interface IErrorsList
    {
        void Add(IErrorRecord error);
        void Clear();
        /// <summary>
        /// Returns the record stored under the same key as the given error, if one is stored.
        /// </summary>
        IErrorRecord GetActiveError(IErrorRecord error);
        ErrorStatus Status{get;}
        IEnumerable<IErrorRecord> Errors { get; }
        int Count{get;}
        /// <summary>
        /// Raised whenever the set of errors or their states changes.
        /// </summary>
        event EventHandler   OnChange;
    }
}
