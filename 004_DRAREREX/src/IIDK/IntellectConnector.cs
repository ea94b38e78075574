using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAREREX.Misc;

namespace DRAREREX.IIDK
{
    /// <summary>
    /// TCP client of the core: one message a line, in UTF-8, as Msg.ToString() writes it. A line that
    /// DoReact sends starts with REACT_PREFIX, so that the core takes it itself instead of passing
    /// it on to the other modules. Received lines are raised through OnMessage on the reading thread.
    /// </summary>
    public class IntellectConnector : IIntellectConnector
    {
        public const string REACT_PREFIX = "REACT ";

        private const int S_OK = 0;
        private const int E_FAIL = -1;

        private readonly object _sync = new object();
        private TcpClient _client;
        private StreamWriter _writer;

        public event EventHandler<EventArgs> OnConnected;
        public event EventHandler<EventArgs> OnDisconnected;
        public event EventHandler<DrarerexMessageEventArgs> OnMessage;
        public event EventHandler<DrarerexVideoFrameEventArgs> OnVideoFrame;

        public string Id { get; private set; }

        public bool ReceiveBitmap { get; set; }

        /// <summary>
        /// Returns S_OK (0) once connected, and raises OnConnected; E_FAIL when the core cannot be
        /// reached.
        /// </summary>
        public int Connect(string ip, int port, string id)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(ip, port);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Trace(ex);
                client.Close();
                return E_FAIL;
            }
            var stream = client.GetStream();
            lock (_sync)
            {
                Disconnect(false);
                Id = id;
                _client = client;
                _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }
            new Thread(() => read(client, new StreamReader(stream, Encoding.UTF8))) { IsBackground = true, Name = "IntellectConnector" }.Start();
            CSU.Call(this, OnConnected, EventArgs.Empty);
            return S_OK;
        }

        /// <summary>
        /// Connects on a pool thread; a failure raises OnDisconnected.
        /// </summary>
        public void AsyncConnect(string ip, int port, string id)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (Connect(ip, port, id) != S_OK)
                    CSU.Call(this, OnDisconnected, EventArgs.Empty);
            });
        }

        /// <summary>
        /// AsyncConnect under a new id of its own.
        /// </summary>
        public void AsyncConnectUnique(string ip, int port)
        {
            AsyncConnect(ip, port, Guid.NewGuid().ToString());
        }

        public int Send(string message)
        {
            lock (_sync)
            {
                if (_writer == null || message == null)
                    return E_FAIL;
                try
                {
                    _writer.WriteLine(message);
                    return S_OK;
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Trace(ex);
                    return E_FAIL;
                }
            }
        }

        public int DoReact(string message)
        {
            return message == null ? E_FAIL : Send(REACT_PREFIX + message);
        }

        public int SendReact(React react)
        {
            return react == null ? E_FAIL : DoReact(react.ToString());
        }

        public int Disconnect()
        {
            if (Disconnect(true))
                CSU.Call(this, OnDisconnected, EventArgs.Empty);
            return S_OK;
        }

        public bool IsConnected()
        {
            lock (_sync)
                return _client != null && _client.Connected;
        }

        /// <summary>
        /// Closes the current connection, if any; true when there was one.
        /// </summary>
        private bool Disconnect(bool wasAsked)
        {
            lock (_sync)
            {
                if (_client == null)
                    return false;
                _client.Close();
                _client = null;
                _writer = null;
                return wasAsked;
            }
        }

        /// <summary>
        /// An exception from a handler is traced, and the next line is read. The end of the stream
        /// from the core raises OnDisconnected; a Disconnect call raises it itself.
        /// </summary>
        private void read(TcpClient client, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        CSU.Call(this, OnMessage, new DrarerexMessageEventArgs(line.TrimEnd('\r')));
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Trace(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Trace(ex);
            }
            bool current;
            lock (_sync)
            {
                current = _client == client;
                if (current)
                {
                    _client.Close();
                    _client = null;
                    _writer = null;
                }
            }
            if (current)
                CSU.Call(this, OnDisconnected, EventArgs.Empty);
        }
    }
}
