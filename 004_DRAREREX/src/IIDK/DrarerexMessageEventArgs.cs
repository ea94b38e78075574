using System;

namespace DRAREREX.IIDK
{
    /// <summary>
    /// One message text received from the core.
    /// </summary>
    public class DrarerexMessageEventArgs : EventArgs
    {
        public DrarerexMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// A video frame from the core; this connector receives none.
    /// </summary>
    public class DrarerexVideoFrameEventArgs : EventArgs
    {
    }
}
