/*
 * Tests for three library pieces, each class standing alone. MsgTests covers how Msg turns to text
 * and back, and what it returns for missing or unreadable values. SeparateThreadModuleTests covers
 * how the worker drains its queue, how it ends and how it starts again. IntellectConnectorTests
 * connects IntellectConnector to a loopback TcpListener and checks what passes each way on the
 * socket.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DRAREREX.IIDK;
using DRAREREX.Misc;
using DRAREREX.SeparateThread;
using Xunit;

namespace Tests
{
    public class MsgTests
    {
        [Fact]
        public void TextParsesBackToTheSameMessage()
        {
            // The values hold commas, a pipe and angle brackets, the same characters that appear
            // in the message text, so the round trip shows they come back unchanged; the Cyrillic
            // plate goes through base64.
            var msg = new Msg("TRAFFIC", "7", "SETUP");
            msg.SetParam("name", "Lane 1, north|south");
            msg.SetParam("list", "a<1>,b<2>");
            msg.SetParam("speed", 42.5);
            msg.SetParam("on", true);
            msg.SetParam("time", new DateTime(2026, 12, 13, 10, 20, 30, 400));
            msg.SetParamToBase64("plate", "А123ВС");

            // Msg(string) parses the text form. Comparing both ToString results catches any field
            // that is lost or reordered.
            var back = new Msg(msg.ToString());

            Assert.Equal(msg.ToString(), back.ToString());
            Assert.Equal("TRAFFIC", back.SourceType);
            Assert.Equal("7", back.SourceId);
            Assert.Equal("SETUP", back.Action);
            Assert.Equal("Lane 1, north|south", back.GetParam("name"));
            Assert.Equal("a<1>,b<2>", back.GetParam("list"));
            Assert.Equal(42.5, back.GetParamAsDouble("speed"));
            // A bool is stored so that reading it as an int gives 1 for true.
            Assert.Equal(1, back.GetParamAsInt32("on"));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 20, 30, 400), back.GetParamAsDate("time"));
            Assert.Equal("А123ВС", back.GetParamFromBase64("plate"));
        }

        [Fact]
        public void AbsentOrUnreadableParamsGiveDefaults()
        {
            // This text has no header before the parameters, so SourceType is empty. "x" holds
            // "abc", which cannot be read as an int, and "empty" is present with an empty value.
            var msg = new Msg("x<abc>,empty<>");
            Assert.Equal(string.Empty, msg.SourceType);
            // A parameter with an empty value still counts as existing.
            Assert.True(msg.IsExists("empty"));
            Assert.False(msg.ContainsParam("missing"));
            Assert.Equal(string.Empty, msg.GetParam("missing"));
            Assert.Equal(0, msg.GetParamAsInt32("x"));
            Assert.Equal(0, msg.GetParamAsDouble("missing"));
            Assert.Equal(string.Empty, new Msg((string)null).ToString());
            Assert.Equal("a<1>", new Msg("a<1>").ToString());
        }

        [Fact]
        public void LogFormCutsLongValues()
        {
            var msg = new Msg("T", "1", "A");
            msg.SetParam("p", "0123456789");
            // ToString(4) keeps the first 4 characters of each value and adds "...", so
            // "0123456789" becomes "0123...".
            Assert.Equal("T|1|A|p<0123...>", msg.ToString(4));
        }
    }

    public class SeparateThreadModuleTests
    {
        [Fact]
        public void FailureEndsTheWorkerWhichStartsAgainWithTheQueueKept()
        {
            // The false flag means a false return from the handler does not end the run, so only
            // the thrown exception ends it.
            var worker = new SeparateThreadModule(false);
            var seen = new System.Collections.Concurrent.BlockingCollection<object>();
            worker.OnProcessIteration += (s, e) =>
            {
                // The string item makes the handler throw. RunWorkerCompleted then gets that
                // exception as e.Error.
                if (e is ContainingEventArgs<string>)
                    throw new ModuleAlreadyRunningException();
                seen.Add(((ContainingEventArgs<int>)e).Data);
                return true;
            };
            var restarted = new ManualResetEventSlim();
            worker.RunWorkerCompleted += (s, e) =>
            {
                // The worker is restarted from its own completion callback once it reports Working
                // as false. The later check for item 2 shows the queue outlived the failed run.
                if (e.Error is ModuleAlreadyRunningException && !worker.Working)
                {
                    worker.Start();
                    restarted.Set();
                }
            };

            // All three items are queued before Start, so they are handled in the order 1,
            // "restart", 2.
            worker.Place(1);
            worker.Place("restart");
            worker.Place(2);
            worker.Start();

            int item;
            Assert.True(TryTake(seen, out item) && item == 1);
            Assert.True(restarted.Wait(5000));
            Assert.True(TryTake(seen, out item) && item == 2);
            worker.Stop();
        }

        [Fact]
        public void FalseEndsTheWorkerOnlyWhenAsked()
        {
            // With true, the first false return ends the run, and RunWorkerCompleted fires.
            var stopping = new SeparateThreadModule(true);
            var done = new ManualResetEventSlim();
            stopping.OnProcessIteration += (s, e) => false;
            stopping.RunWorkerCompleted += (s, e) => done.Set();
            stopping.Place(1);
            stopping.Start();
            Assert.True(done.Wait(5000));
            Assert.False(stopping.Working);

            var going = new SeparateThreadModule(false);
            going.OnProcessIteration += (s, e) => false;
            going.Place(1);
            going.Start();
            // The pause gives the worker time to handle item 1 and return false. Working is still
            // true, so it kept running.
            Thread.Sleep(200);
            Assert.True(going.Working);
            going.Stop();
        }

        /// <summary>
        /// Waits up to 5000 ms for an item and unboxes it to int. On timeout it sets item to 0 and
        /// returns false.
        /// </summary>
        private static bool TryTake(System.Collections.Concurrent.BlockingCollection<object> items, out int item)
        {
            object taken;
            bool ok = items.TryTake(out taken, 5000);
            item = ok ? (int)taken : 0;
            return ok;
        }
    }

    public class IntellectConnectorTests
    {
        [Fact]
        public void ConnectsSendsAndReceivesLines()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var connector = new IntellectConnector();
            var received = new System.Collections.Concurrent.BlockingCollection<string>();
            bool connected = false;
            connector.OnConnected += (s, e) => connected = true;
            connector.OnMessage += (s, e) => received.Add(e.Message);

            // Connect returns 0 on success and has already raised OnConnected by the time it
            // returns.
            Assert.Equal(0, connector.Connect("127.0.0.1", port, "1"));
            Assert.True(connected);
            // The connection is accepted only after Connect has returned. Until then it waits in
            // the listener's backlog.
            using (var core = listener.AcceptTcpClient())
            {
                var reader = new System.IO.StreamReader(core.GetStream());
                var writer = new System.IO.StreamWriter(core.GetStream()) { AutoFlush = true };
                Assert.Equal(0, connector.Send("T|1|A|p<1>"));
                Assert.Equal(0, connector.DoReact("T|1|B|"));
                Assert.Equal("T|1|A|p<1>", reader.ReadLine());
                // Each call sends one line: Send sends the text as given, and DoReact puts
                // REACT_PREFIX in front of it.
                Assert.Equal(IntellectConnector.REACT_PREFIX + "T|1|B|", reader.ReadLine());
                // The reply reaches OnMessage on another thread, so the test waits on a
                // BlockingCollection with a 5 s timeout.
                writer.WriteLine("CORE|2|SETUP|x<1>");
                string line;
                Assert.True(received.TryTake(out line, 5000));
                Assert.Equal("CORE|2|SETUP|x<1>", line);
            }
            connector.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void FailsWhenNoCoreListens()
        {
            // Starting and stopping a listener gives a port that nothing listens on now. Connect
            // and then Send both return nonzero.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var connector = new IntellectConnector();
            Assert.NotEqual(0, connector.Connect("127.0.0.1", port, ""));
            Assert.NotEqual(0, connector.Send("T|1|A|"));
        }
    }
}
