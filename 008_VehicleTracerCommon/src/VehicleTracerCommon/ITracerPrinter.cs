/*
 * Internal contract for printing one TracerGuiRecordAdapter or a list of them.
 */
using System.Collections.Generic;
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    interface ITracerPrinter
    {
        void Print(TracerGuiRecordAdapter m);
        void Print(IList<TracerGuiRecordAdapter> l);
    }
}
