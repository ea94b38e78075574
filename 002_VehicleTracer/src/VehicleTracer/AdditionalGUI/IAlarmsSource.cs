/*
 * Exposes an indexed list of alarm messages that can be accepted or cancelled, with an OnChanged
 * notification.
 */
using System;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.AdditionalGUI
{
    public interface IAlarmsSource
    {
        Int32 Count { get; }
        IGuiMessage this[Int32 index] { get; }
        void AcceptAlarm(IGuiMessage alarm);
        void CancelAlarm(IGuiMessage alarm);

        event EventHandler OnChanged;
    }
}
