// A short host for the arena detector plug-in, standing in for the native core: it creates a
// session with SessionManager, as the core does with the pointer to its ICoreProvider, gets it back
// by its handle, hands on each frame that the session fetches over FTP after an outage (written to
// the output folder and printed), and deletes the session when its input ends or says "delete".
using System;
using System.IO;
using System.Threading;

namespace ArenaHost
{
    internal static class Program
    {
        private static unsafe int Main(string[] args)
        {
            if (args.Length < 8)
            {
                Console.Error.WriteLine("usage: ArenaHost.exe DEVICE_IP TCP_PORT FTP_PORT LOGIN PASSWORD REQUEST_INTERVAL_MS ID OUTPUT_FOLDER");
                return 2;
            }
            ICoreProvider core = new ICoreProvider();
            int handle = SessionManager.CreateSession(&core, args[0], int.Parse(args[1]), int.Parse(args[2]), args[3], args[4], int.Parse(args[5]), args[6]);
            Console.WriteLine("[host] session " + handle + " created");
            ArenaClient session = SessionManager.GetSession(handle);
            Console.WriteLine("[host] session " + handle + (session != null ? " found" : " not found"));

            bool done = false;
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line != "delete")
                {
                }
                done = true;
            }) { IsBackground = true };
            input.Start();

            Directory.CreateDirectory(args[7]);
            while (!done)
            {
                byte[] frame;
                DateTime time;
                int current, total;
                if (session.GetFrame(out frame, out time, out current, out total))
                {
                    string file = Path.Combine(args[7], time.ToString("yyyyMMdd_HHmmss_ff") + ".jpg");
                    File.WriteAllBytes(file, frame);
                    Console.WriteLine("[host] frame " + current + "/" + total + " " + time.ToString("yyyy-MM-dd HH:mm:ss.ff") + " " + frame.Length + " bytes");
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            SessionManager.DeleteSession(handle);
            Console.WriteLine("[host] session " + handle + " deleted: " + (SessionManager.GetSession(handle) == null ? "gone" : "still there"));
            return 0;
        }
    }
}
