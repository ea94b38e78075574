/*
 * Keeps one client session that runs a socket worker thread and an FTP downloader side by side.
 * The constructor stores the connection settings and builds a LinkLostIntervals for the given id.
 * It then starts the worker through open() and hands that same intervals object to a new
 * FtpFileServer, so both sides read and change one shared record of outages. close() raises
 * m_stopFlag, waits a bounded time for the worker thread, then shuts the socket down. send()
 * writes only while m_connected is set, and it reports each outcome through onInternalLink or
 * onInternalNoLink.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;

    partial class ArenaClient : IDisposable
    {
        private int m_tcpIpPort;
        private int m_badResponceCount;
        /// <summary>
        /// Set to 3 by the static constructor; m_badResponceCount, which the constructor resets to
        /// 0, is the counter it pairs with.
        /// </summary>
        private static int MAX_BAD_RESPONSE_COUNT;
        /// <summary>
        /// Captures fourteen consecutive digits as a 4-digit year followed by 2-digit month, day,
        /// hour, minute and second groups, in that fixed order.
        /// </summary>
        private Regex m_rex;
        private FtpFileServer m_ftpServer;
        private DateTime m_linkLostDt;
        /// <summary>
        /// DateTime cannot be null, so this flag tells whether m_linkLostDt holds a real value;
        /// saveCurDt sets both together.
        /// </summary>
        private bool m_isLinkLostDtSet;
        private LinkLostIntervals m_linkLostIntervals;
        private unsafe ICoreProvider* m_coreProvider;
        private string m_ip;
        private string m_login;
        private string m_password;
        private int m_requestInterval;
        private Socket m_socket;
        /// <summary>
        /// close() sets this to ask the worker thread to finish; open() clears it again before
        /// starting a new thread.
        /// </summary>
        private bool m_stopFlag;
        private Thread m_thread;
        private bool m_packetReceived;
        private uint m_Id;
        /// <summary>
        /// send() refuses to touch the socket unless this is true; close() clears it before
        /// stopping the thread.
        /// </summary>
        private bool m_connected;
        private bool m_noConnection;
        /// <summary>
        /// Set to 15000 by the static constructor, which is the only place it is assigned.
        /// </summary>
        private static int m_SOCKET_TIMEOUT;
        private bool m_analizeEvent;

        //конструктор
        public unsafe ArenaClient(ICoreProvider* coreProvider,string ip, int tcpIpPort, int ftpPort, string  login, string password, int requestInterval, string id)
        {
            m_tcpIpPort = tcpIpPort;
            m_badResponceCount = 0;
            m_isLinkLostDtSet = false;
            m_coreProvider = coreProvider;
            m_ip = ip;
            m_login = login;
            m_password = password;
            m_requestInterval = requestInterval;
            m_stopFlag = false;
            //иначе не создается событие
            m_packetReceived = true;
            m_Id=0;
            m_connected = false;
            m_noConnection=true;
            m_analizeEvent = false;
            // The same instance goes to the FtpFileServer below, so intervals recorded by this
            // client are the ones the FTP side later trims.
            m_linkLostIntervals = new LinkLostIntervals(id);
            
            // regular expression for extracting dates
            m_rex = new Regex(@"(?<year>[0-9]{4})(?<month>[0-9]{2})(?<day>[0-9]{2})(?<hour>[0-9]{2})(?<min>[0-9]{2})(?<sec>[0-9]{2})");
            // connect to server
            open();            
            // create ftp file server and start it
            m_ftpServer = new FtpFileServer(ip, ftpPort, login, password, m_linkLostIntervals);
        }

        //деструктор
        ~ArenaClient()
        {
            close();
        }
        /// <summary>
        /// Stops both the FTP worker and the socket side; Dispose runs this too, the finalizer
        /// only runs close().
        /// </summary>
        public void Destroy()
        {
            
            // The FTP side is stopped first, and only then is the socket thread joined and the
            // socket closed.
            m_ftpServer.Destroy();
            close();
        }        
        //пытается открыть соединение
        private bool open()
        {
            // Any earlier worker is signalled, joined and its socket closed before a new one
            // starts. close() leaves m_stopFlag true, so the flag must be cleared before Start or
            // the new thread would see a stop request at once.
            close();
            m_stopFlag = false;
            // create and connect to socket
            try
            {
                Thread thread = new Thread(new ThreadStart(this.ThreadFunc));
                m_thread = thread;
                thread.Start();
            }
            catch (Exception )
            {
                // Failure to create or start the thread is reported as false; the constructor does
                // not check this result.
                return false;
            }
            return true;
        }

        //закрывает соединение с сервером
        private void close()
        {
            m_connected = false;
            m_stopFlag = true;
            if (m_thread != null)
            {
                try
                {
                    // Waits at most 5000 ms. If the thread has not finished by then, close() goes
                    // on and closes the socket anyway.
                    m_thread.Join(5000);
                }
                catch (Exception)
                {}
            }
            if (m_socket != null)
            {
                try
                {
                    // Shutdown can throw on a socket that never connected; the error is swallowed
                    // so Close below still runs.
                    m_socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                { }
                m_socket.Close();
            }
        }
            // метод отправки данных по сокету
        //на выходе  истина либо если ошибка false

        private bool send(byte[] data, int length)
        {
            // When not connected, returns false without calling onInternalNoLink or
            // onInternalLink, so the link state is left as it was.
            if (!m_connected)
            {
                return false;
            }
            try
            {

                    int originalLength = 0;
                    try
                    {
                       originalLength = m_socket.Send(data, length, SocketFlags.None);
                    }
                    catch (SocketException e)
                    {
                        if (e.SocketErrorCode != SocketError.WouldBlock && e.SocketErrorCode != SocketError.IOPending && e.SocketErrorCode != SocketError.NoBufferSpaceAvailable)
                        {
                            // Any socket error other than these three "busy" codes is rethrown to
                            // the outer SocketException handler, which logs it and reports no
                            // link.
                            throw e;
                        }
                        else
                        {
                            // socket buffer is probably full, wait and try again
                            Thread.Sleep(30);
                        }
                    } 
                    // success
                    if (originalLength != length)
                    {
                        // A short write is turned into a plain Exception so it takes the second
                        // handler: it is logged, onInternalNoLink is called and send returns
                        // false.
                        string mess = "Отправлено байтов меньше чем посылалось";
                        throw new Exception(mess);
                    }
                    
            }
            catch (SocketException e)
            {
               int errorCode=  e.ErrorCode;
               string str = String.Format("send: {0} {1}", e.Message, errorCode);
               Utils.LogIt("ArenaClient: " + str);
                // Both failure paths end the same way, with onInternalNoLink and false; only a
                // full write reaches onInternalLink below.
                onInternalNoLink();
                return false;
            }

            catch (Exception e)
            {

                string str = "send: " + e.Message;
                Utils.LogIt("ArenaClient: " + str);
                onInternalNoLink();
                return false;
            }
            onInternalLink();
            //если все прошло без ошибок
            return true;
        }


        private void logIt(string str)
        {
            Utils.LogIt("ArenaClient: " + str);
        }

        /// <summary>
        /// Records the local time of the call as the moment the link was lost.
        /// </summary>
        private void saveCurDt()
        {
            DateTime dt = DateTime.Now;
            m_linkLostDt = dt;
            m_isLinkLostDtSet = true;
        }
      
        /// <summary>
        /// Only the true path does any work, running Destroy on both the FTP side and the socket
        /// side.
        /// </summary>
        protected virtual void Dispose(bool a)
        {
            if (a == true)
            {
                Destroy();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Once Destroy has run, this stops the finalizer from calling close() a second time.
            GC.SuppressFinalize(this);
        }

        static ArenaClient()
        {
            m_SOCKET_TIMEOUT = 15000;
            MAX_BAD_RESPONSE_COUNT = 3;
        }

    }
