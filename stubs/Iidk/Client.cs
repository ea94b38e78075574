// Stand-in for the host's video client Iidk.Client, which these machines lack: the members that the
// Figures video control calls. It reaches no video server: Connect raises OnConnected, a START_VIDEO
// message starts plain frames (grey, of a fixed size, ten a second) raised by OnBitmap on a
// thread of their own, until Disconnect.
using System;
using System.Drawing;
using System.Threading;

namespace Iidk
{
    public class Client : IDisposable
    {
        public enum ResponceType
        {
            ResponceTypeRaw
        }

        public class BitmapEventArgs : EventArgs
        {
            public Bitmap Image { get; set; }
        }

        private static readonly Size FrameSize = new Size(320, 240);
        private volatile bool _playing;

        public Client(string id, string ip, int port, ResponceType responceType, bool reserved, bool nextGate,
            string login, string pwd, string tempPath)
        {
        }

        public event EventHandler<BitmapEventArgs> OnBitmap;
        public event EventHandler OnConnected;

        public void Connect()
        {
            OnConnected?.Invoke(this, EventArgs.Empty);
        }

        public void SendMsg(string msg)
        {
            if (msg.Contains("|START_VIDEO"))
                start();
        }

        public void Disconnect()
        {
            stop();
        }

        public void Dispose()
        {
            stop();
        }

        private void start()
        {
            if (_playing)
                return;
            _playing = true;
            new Thread(() =>
            {
                while (_playing)
                {
                    var frame = new Bitmap(FrameSize.Width, FrameSize.Height);
                    using (var g = Graphics.FromImage(frame))
                        g.Clear(Color.DimGray);
                    OnBitmap?.Invoke(this, new BitmapEventArgs { Image = frame });
                    Thread.Sleep(100);
                }
            }) { IsBackground = true }.Start();
        }

        private void stop()
        {
            _playing = false;
        }
    }
}
