// Stand-in for the arena detector device, which these machines lack. Not the device: it listens on
// 127.0.0.1 on the port given, answers each line a client sends with a packet "FRAME
// yyyyMMddhhmmss" (its clock) and a line end, and, given a folder, records a frame a second there
// as the device keeps its frames for its FTP server: yyyy/MM/dd/HH_mm_ss_ff.jpg (a plain JPEG with
// the time written on it). A line "drop SECONDS" typed on its input drops the link: the client is
// closed and the port is not listened on for that long; frames are still recorded.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ArenaDevice
{
    internal static class Program
    {
        private static readonly object Sync = new object();
        private static TcpClient _client;
        private static TcpListener _listener;

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ArenaDevice.exe PORT [FRAMES_FOLDER]");
                return 2;
            }
            int port = int.Parse(args[0]);
            listen(port);
            if (args.Length > 1)
                new Thread(() => record(args[1])) { IsBackground = true }.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ');
                if (words[0] == "drop" && words.Length > 1)
                {
                    lock (Sync)
                    {
                        _listener.Stop();
                        _client?.Close();
                    }
                    Console.WriteLine("[device] link dropped for " + words[1] + " s");
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1])));
                    listen(port);
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void listen(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            lock (Sync)
                _listener = listener;
            Console.WriteLine("[device] listening on " + port);
            new Thread(() => accept(listener)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Takes clients until the listener is stopped.
        /// </summary>
        private static void accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    lock (Sync)
                        _client = client;
                    Console.WriteLine("[device] client connected");
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        private static void serve(TcpClient client)
        {
            try
            {
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                var stream = client.GetStream();
                while (reader.ReadLine() != null)
                {
                    byte[] packet = Encoding.ASCII.GetBytes("FRAME " + DateTime.Now.ToString("yyyyMMddHHmmss") + "\n");
                    stream.Write(packet, 0, packet.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            client.Close();
            Console.WriteLine("[device] client gone");
        }

        private static void record(string folder)
        {
            while (true)
            {
                DateTime now = DateTime.Now;
                string file = Path.Combine(folder, now.ToString("yyyy/MM/dd/HH_mm_ss_") + (now.Millisecond / 10).ToString("00") + ".jpg");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var frame = new Bitmap(160, 120))
                {
                    using (var graphics = Graphics.FromImage(frame))
                    using (var font = new Font(FontFamily.GenericSansSerif, 8))
                    {
                        graphics.Clear(Color.DarkGray);
                        graphics.DrawString(now.ToString("yyyy-MM-dd HH:mm:ss.ff"), font, Brushes.White, 2, 2);
                    }
                    frame.Save(file, ImageFormat.Jpeg);
                }
                Thread.Sleep(1000);
            }
        }
    }
}
