/*
 * Declares one handler for each IIntellectConnector event, with matching signatures, so a single
 * object can subscribe to all four.
 */
using System;

namespace DRAREREX.IIDK
{
    public interface IIntellectConnectorEvent
    {
        void OnConnected(object sender, EventArgs args);
        void OnDisconnected(object sender, EventArgs args);
        void OnMessage(object sender, DrarerexMessageEventArgs args);
        void OnVideoFrame(object sender, DrarerexVideoFrameEventArgs args);
    }
}
