/*
 * Declares a connection to a remote endpoint, opened by ip, port and id, that reports connects,
 * disconnects, messages and video frames through events. Connect, Send, DoReact and Disconnect
 * return an int, while the async connect variants return nothing.
 */
using System;

namespace DRAREREX.IIDK
{
    public interface IIntellectConnector
    {
        event EventHandler<EventArgs> OnConnected;
        event EventHandler<EventArgs> OnDisconnected;
        event EventHandler<DrarerexMessageEventArgs> OnMessage;
        event EventHandler<DrarerexVideoFrameEventArgs> OnVideoFrame;

        int Connect(string ip, int port, string id);
        void AsyncConnect(string ip, int port, string id);
        void AsyncConnectUnique(string ip, int port);
        

        int Send(string message);
        int DoReact(string message);

        int Disconnect();
        
        bool IsConnected();

        bool ReceiveBitmap { get; set; }
    }
}
