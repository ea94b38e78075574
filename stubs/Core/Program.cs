// Stand-in for the video core server, which these machines lack. Not the product's core: it
// listens on the TCP ports given on its command line, takes one message a line from each module
// that connects, prints it as "[port] line", and passes it on to every other connected module. A
// line that starts with "REACT " is meant for the core itself: it is printed, not passed on. Each
// line typed on its standard input goes to every connected module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Core
{
    internal static class Program
    {
        private static readonly List<Module> Modules = new List<Module>();

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Core.exe PORT [PORT...]");
                return 2;
            }
            foreach (var port in args.Select(int.Parse))
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                new Thread(() => Accept(listener, port)) { IsBackground = true }.Start();
                Console.WriteLine("[core] listening on " + port);
            }
            string line;
            while ((line = Console.ReadLine()) != null)
                Send(null, line);
            // Input ended: keep serving until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Accept(TcpListener listener, int port)
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var module = new Module(client, port);
                lock (Modules)
                    Modules.Add(module);
                Console.WriteLine("[core] module connected on " + port);
                new Thread(() => Read(module)) { IsBackground = true }.Start();
            }
        }

        private static void Read(Module module)
        {
            try
            {
                var reader = new StreamReader(module.Client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Console.WriteLine("[" + module.Port + "] " + line);
                    if (!line.StartsWith("REACT "))
                        Send(module, line);
                }
            }
            catch (IOException)
            {
            }
            lock (Modules)
                Modules.Remove(module);
            module.Client.Close();
            Console.WriteLine("[core] module disconnected on " + module.Port);
        }

        private static void Send(Module from, string line)
        {
            Module[] targets;
            lock (Modules)
                targets = Modules.Where(m => m != from).ToArray();
            foreach (var module in targets)
            {
                try
                {
                    lock (module)
                        module.Writer.WriteLine(line);
                }
                catch (IOException)
                {
                }
            }
        }

        private sealed class Module
        {
            public Module(TcpClient client, int port)
            {
                Client = client;
                Port = port;
                Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }

            public TcpClient Client { get; }
            public int Port { get; }
            public StreamWriter Writer { get; }
        }
    }
}
