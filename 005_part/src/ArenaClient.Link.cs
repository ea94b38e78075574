using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

    partial class ArenaClient
    {
        /// <summary>
        /// Length of the time that ends each packet of the device: yyyyMMddhhmmss, before its line
        /// end.
        /// </summary>
        private const int DATE_LENGTH = 14;

        /// <summary>
        /// Keeps the link: connects, asks the device every m_requestInterval ms and reads its answer.
        /// A failed connect or send, no answer within m_SOCKET_TIMEOUT, or MAX_BAD_RESPONSE_COUNT
        /// answers in a row without a time lose the link, which is tried again at the next request.
        /// </summary>
        private void ThreadFunc()
        {
            while (m_stopFlag == false)
            {
                if (!m_connected)
                {
                    connect();
                }
                if (m_connected)
                {
                    request();
                }
                for (int waited = 0; waited < m_requestInterval && m_stopFlag == false; waited += 100)
                {
                    Thread.Sleep(Math.Min(100, m_requestInterval));
                }
            }
        }

        private void connect()
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.ReceiveTimeout = m_SOCKET_TIMEOUT;
            socket.SendTimeout = m_SOCKET_TIMEOUT;
            try
            {
                socket.Connect(m_ip, m_tcpIpPort);
            }
            catch (SocketException e)
            {
                logIt(String.Format("connect: {0} {1}", e.Message, e.ErrorCode));
                socket.Close();
                onInternalNoLink();
                return;
            }
            m_socket = socket;
            m_badResponceCount = 0;
            m_connected = true;
        }

        /// <summary>
        /// Sends "REQUEST n" and reads the answer; an answer that ends with a time is a frame read.
        /// </summary>
        private void request()
        {
            m_Id++;
            byte[] data = Encoding.ASCII.GetBytes(String.Format("REQUEST {0}\n", m_Id));
            if (!send(data, data.Length))
            {
                dropSocket();
                return;
            }
            byte[] buffer = new byte[256];
            int length = 0;
            try
            {
                length = m_socket.Receive(buffer);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // close() shuts the socket of a worker that is still waiting for an answer.
                logIt("receive: " + e.Message);
            }
            if (length == 0)
            {
                onInternalNoLink();
                dropSocket();
                return;
            }
            byte[] packet = new byte[length];
            Array.Copy(buffer, packet, length);
            if (length > DATE_LENGTH && m_rex.IsMatch(Utils.GetString(packet, DATE_LENGTH + 1, DATE_LENGTH)))
            {
                m_badResponceCount = 0;
                m_linkLostIntervals.OnFrameRead();
            }
            else if (++m_badResponceCount >= MAX_BAD_RESPONSE_COUNT)
            {
                logIt("bad responses: " + m_badResponceCount);
                onInternalNoLink();
                dropSocket();
            }
        }

        private void dropSocket()
        {
            m_connected = false;
            if (m_socket != null)
            {
                m_socket.Close();
                m_socket = null;
            }
        }

        /// <summary>
        /// The link is lost: the moment is kept and the link is marked down, once.
        /// </summary>
        private void onInternalNoLink()
        {
            if (!m_noConnection)
            {
                m_noConnection = true;
                saveCurDt();
                logIt("link lost at " + m_linkLostDt);
            }
        }

        /// <summary>
        /// The link is up again: the outage since the last frame read is recorded, so its frames are
        /// fetched over FTP.
        /// </summary>
        private void onInternalLink()
        {
            if (m_noConnection)
            {
                m_noConnection = false;
                m_isLinkLostDtSet = false;
                m_linkLostIntervals.OnConnect();
                logIt("link restored");
            }
        }

        /// <summary>
        /// Takes the next frame fetched over FTP after an outage, if one is waiting: its JPEG bytes,
        /// its time and how far the download has come (current of total).
        /// </summary>
        public bool GetFrame(out byte[] frame, out DateTime time, out int current, out int total)
        {
            return m_ftpServer.GetFile(out frame, out time, out current, out total);
        }
    }
