/*
 * Event data for a change to a GUI message; the constructor leaves Comments null, to be set
 * separately.
 */
using System;

namespace VehicleTracerCommon.Interfaces
{
    public class MessageChangeArgs : EventArgs
    {
        public MessageChangeArgs(MessageChange change, IGuiMessage msg)
        {
            Change = change;
            Message = msg;
        }
        public MessageChange Change { get; set; }
        public string Comments { get; set; }
        public IGuiMessage Message { get; set; }
    }
}
