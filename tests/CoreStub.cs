using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAREREX.Misc;

namespace Tests
{
    /// <summary>
    /// The core's side of one module's connection: sends lines to the module and waits for the
    /// messages it sends back.
    /// </summary>
    internal sealed class CoreStub : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly BlockingCollection<string> _received = new BlockingCollection<string>();
        private TcpClient _client;
        private StreamWriter _writer;

        public CoreStub(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
        }

        public bool Accept(TimeSpan timeout)
        {
            var accepting = _listener.AcceptTcpClientAsync();
            if (!accepting.Wait(timeout))
                return false;
            _client = accepting.Result;
            _writer = new StreamWriter(_client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(_client.GetStream(), Encoding.UTF8);
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        _received.Add(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        public bool Pending => _listener.Pending();

        public void Send(string line) => _writer.WriteLine(line);

        /// <summary>
        /// The first message that matches, skipping the others; null when none comes in time.
        /// </summary>
        public Msg WaitFor(Func<Msg, bool> match, double seconds = 10)
        {
            var watch = Stopwatch.StartNew();
            string line;
            while (_received.TryTake(out line, TimeSpan.FromSeconds(Math.Max(0, seconds - watch.Elapsed.TotalSeconds))))
            {
                var msg = new Msg(line);
                if (match(msg))
                    return msg;
            }
            return null;
        }

        public void Dispose()
        {
            _client?.Close();
            _listener.Stop();
        }
    }

    internal static class Poll
    {
        /// <summary>
        /// The first value that is not null, asked again until the time is up; null when none comes.
        /// </summary>
        public static T Until<T>(Func<T> value, double seconds = 10) where T : class
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            T result;
            while ((result = value()) == null && DateTime.Now < deadline)
                Thread.Sleep(50);
            return result;
        }
    }
}
