/*
 * Runs the arena detector plug-in against a device process and checks the outage file it keeps and
 * the frames it hands on. Each test gets its own temporary working folder, because the plug-in
 * writes arena_<id>.txt relative to the working folder and Outages reads it from there. Device
 * starts a device process on a port and waits for its ready line. Create opens a session against
 * that port. The tests then drive the device by writing commands such as "drop 4" to its standard
 * input, and poll the file or the session until the expected state appears. Dispose restores the
 * folder and kills any device still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The arena detector plug-in, called as its host calls it, against the device stand-in and the
    /// FTP server that stubs/ArenaDevice/ftp starts (127.0.0.1:2121, serving /tmp/arena-frames).
    /// </summary>
    public class ArenaDetectorTests : IDisposable
    {
        /// <summary>
        /// Passed to the device as its frames argument. The FTP server that backs the back-fill
        /// test serves the same folder.
        /// </summary>
        private const string Frames = "/tmp/arena-frames";
        private readonly string _directory = Environment.CurrentDirectory;
        /// <summary>
        /// A fresh name for each test instance, so no outage file is left over from an earlier run.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "arena_test_" + Guid.NewGuid().ToString("N"));
        private readonly List<Process> _devices = new List<Process>();

        public ArenaDetectorTests()
        {
            // The outage file is kept in the working folder.
            Directory.CreateDirectory(_folder);
            // The working folder is process-wide, so every relative path the plug-in and Outages
            // use resolves inside _folder for the rest of the test.
            Environment.CurrentDirectory = _folder;
        }

        public void Dispose()
        {
            // Restored before the devices are killed. xUnit calls Dispose after each test, so the
            // next test starts from the original folder.
            Environment.CurrentDirectory = _directory;
            foreach (var device in _devices)
                if (!device.HasExited)
                    device.Kill();
        }

        private Process Device(int port, string frames = "")
        {
            // The arguments are the quoted executable path, the port and the frames folder.
            // Redirected standard input carries the drop commands, and standard output carries the
            // device's status lines.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(LprdbFixture.Folder, "ArenaDevice.exe") + "\" " + port + " " + frames) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            var device = Process.Start(info);
            _devices.Add(device);
            // ReadLine blocks until the device prints its first line. The session is therefore
            // never created before the device listens.
            Assert.Equal("[device] listening on " + port, device.StandardOutput.ReadLine());
            return device;
        }

        /// <summary>
        /// unsafe because CreateSession takes the address of the core provider. The value returned
        /// is the session id that GetSession and DeleteSession take.
        /// </summary>
        private static unsafe int Create(int tcpPort, int ftpPort, string id)
        {
            ICoreProvider core = new ICoreProvider();
            return SessionManager.CreateSession(&core, "127.0.0.1", tcpPort, ftpPort, "arena", "arena", 200, id);
        }

        /// <summary>
        /// The outage file: the time of the last frame read, then the intervals. The file is written
        /// anew on each change, so a read that finds it busy or still empty is made again.
        /// </summary>
        private static List<DateTime> Outages(string id)
        {
            // Ten tries 50 ms apart give the writer about half a second. After that the result is
            // null.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    var lines = File.ReadAllLines("arena_" + id + ".txt");
                    // An empty file counts as mid-write and is read again.
                    if (lines.Length > 0)
                        return lines.Select(Convert.ToDateTime).ToList();
                }
                catch (IOException)
                {
                }
                Thread.Sleep(50);
            }
            return null;
        }

        [Fact]
        public void SessionsAreCreatedFoundAndDeleted()
        {
            // No device listens on 20101, yet both sessions are created and get distinct ids.
            int first = Create(20101, 2129, "s1"), second = Create(20101, 2129, "s2");
            Assert.NotEqual(first, second);
            Assert.NotNull(SessionManager.GetSession(first));
            SessionManager.DeleteSession(first);
            Assert.Null(SessionManager.GetSession(first));
            Assert.NotNull(SessionManager.GetSession(second));
            SessionManager.DeleteSession(second);
            Assert.Null(SessionManager.GetSession(second));
            // Deleting the session leaves its outage file in place.
            Assert.True(File.Exists("arena_s1.txt"));
        }

        [Fact]
        public void LinkIsKeptAndEachOutageIsWritten()
        {
            var device = Device(20102);
            // No FTP server answers on 2129, so the outages stay in the file.
            int session = Create(20102, 2129, "s3");
            try
            {
                Assert.Equal("[device] client connected", device.StandardOutput.ReadLine());
                // The first link records the time since the file was made.
                Assert.NotNull(Poll.Until(() => Outages("s3").Count == 3 ? "" : null, 20));
                var read = Outages("s3")[0];
                // The first entry moving forward shows that frames are still being read over the
                // kept link.
                Assert.NotNull(Poll.Until(() => Outages("s3")[0] > read ? "" : null, 5));

                var dropped = DateTime.Now;
                device.StandardInput.WriteLine("drop 2");
                // The 2 s drop adds a second interval, which takes the count from 3 to 5.
                Assert.NotNull(Poll.Until(() => Outages("s3").Count == 5 ? "" : null, 20));
                // From the last frame read to the link's return, in whole seconds.
                var outages = Outages("s3");
                // The interval starts at the last frame read, within a second or two of the drop.
                // It ends 1 to 10 s later, which covers the 2 s drop plus the reconnect.
                Assert.InRange(outages[3], dropped.AddSeconds(-2), dropped.AddSeconds(1));
                Assert.InRange(outages[4], dropped.AddSeconds(1), dropped.AddSeconds(10));
            }
            finally
            {
                SessionManager.DeleteSession(session);
            }
        }

        [Fact]
        public void FramesOfAnOutageAreFetchedOverFtpAndHandedOn()
        {
            var device = Device(20103, Frames);
            int session = Create(20103, 2121, "s4");
            var client = SessionManager.GetSession(session);
            var frames = new List<Tuple<DateTime, byte[], int, int>>();
            Action take = () =>
            {
                byte[] frame;
                DateTime time;
                int current, total;
                while (client.GetFrame(out frame, out time, out current, out total))
                    frames.Add(Tuple.Create(time, frame, current, total));
            };
            try
            {
                Assert.Equal("[device] client connected", device.StandardOutput.ReadLine());
                // Frames that queued up before the drop are drained and discarded. Only
                // back-filled frames are counted after this point.
                Thread.Sleep(2000);
                take();
                frames.Clear();
                var dropped = DateTime.Now;
                device.StandardInput.WriteLine("drop 4");
                Assert.Equal("[device] link dropped for 4 s", device.StandardOutput.ReadLine());
                // take drains the session on each poll. The back-fill is complete once at least 3
                // frames have arrived and the last one's index equals the total.
                Assert.NotNull(Poll.Until(() => { take(); return frames.Count >= 3 && frames.Last().Item3 == frames.Last().Item4 ? "" : null; }, 20));
                Assert.All(frames, f => Assert.InRange(f.Item1, dropped.AddSeconds(-2), dropped.AddSeconds(5)));
                // Each fetched frame must begin with the same two bytes.
                Assert.All(frames, f => Assert.Equal(new byte[] { 0xFF, 0xD8 }, f.Item2.Take(2)));
                Assert.Equal(frames.Last().Item4, frames.Last().Item3);
                // The fetched outage leaves the file.
                Assert.NotNull(Poll.Until(() => Outages("s4").Count == 1 ? "" : null, 20));

                // Deleted during a back-fill, with a frame waiting for the host, the session ends its
                // FTP worker.
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // The FTP server object, its worker thread and its held-frame field are private,
                // so reflection reaches them.
                var ftp = typeof(ArenaClient).GetField("m_ftpServer", flags).GetValue(client);
                var worker = (Thread)typeof(FtpFileServer).GetField("m_thread", flags).GetValue(ftp);
                var held = typeof(FtpFileServer).GetField("m_buf", flags);
                device.StandardInput.WriteLine("drop 3");
                // ReadLine blocks, so each poll consumes one status line until the drop line
                // arrives.
                Assert.NotNull(Poll.Until(() => device.StandardOutput.ReadLine() == "[device] link dropped for 3 s" ? "" : null));
                // m_buf becomes non-null once a fetched frame is held. take is not called, so that
                // frame stays waiting for the host.
                Assert.NotNull(Poll.Until(() => held.GetValue(ftp), 20));
                SessionManager.DeleteSession(session);
                // The worker thread must end within 10 s of the delete.
                Assert.NotNull(Poll.Until(() => worker.IsAlive ? null : "", 10));
            }
            finally
            {
                // Deletes the session when an assertion above has thrown. On the normal path this
                // is a second delete of the same id.
                SessionManager.DeleteSession(session);
            }
        }
    }
}
