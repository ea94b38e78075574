/*
 * Raises an event per TracerGuiRecordAdapter message; implementers are disposable.
 */
using DRAREREX.Misc;
using System;

namespace VehicleTracerCommon.GUI
{
    public interface IGuiMessageSource : IDisposable
    {
        event ContainingEventHandler<TracerGuiRecordAdapter> OnMessage;
    }
}
