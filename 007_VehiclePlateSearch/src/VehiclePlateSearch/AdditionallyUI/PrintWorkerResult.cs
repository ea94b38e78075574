using System;
using System.Collections.Generic;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// What a print request gives: the records to print, or why there is nothing to print.
    /// </summary>
    internal class PrintWorkerResult
    {
        public PrintWorkerResult(List<TracerGuiRecordAdapter> result)
        {
            Result = result;
        }

        public PrintWorkerResult(Exception error)
        {
            ErrorException = error;
        }

        public bool IsError { get { return ErrorException != null; } }

        public Exception ErrorException { get; private set; }

        public IList<TracerGuiRecordAdapter> Result { get; private set; }
    }

    /// <summary>
    /// A print with no rows found.
    /// </summary>
    internal class NothingToPrintException : Exception
    {
        public NothingToPrintException() : base(Resource1.NothingToPrint)
        {
        }
    }

    /// <summary>
    /// A grid of the pool held, or released, twice.
    /// </summary>
    internal class SingleHoldException : Exception
    {
    }
}
