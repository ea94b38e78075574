using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.Clients.Implementation;
using DRAREREX.IIDK;
using DRAREREX.Logger;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using Lprdb.Args;
using Lprdb.ImplementClient;

namespace Lprdb
{
    /// <summary>
    /// The plate-database module: a client of the core for each LPRDB object it sets up, the REST
    /// API of the plate lists on the port of its settings, and the replicator.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The core's port for this module.
        /// </summary>
        public const int CORE_OBJECT_PORT = 2188;

        private static readonly DRAREREXClients _clients = new DRAREREXClients();
        private static IntellectConnector _connector;

        private static int Main()
        {
            int port = Properties.Settings.Default.Port;
            Logger.Instance.Advise(new ConsoleLog());
            using (var host = new Stubs.RestServiceHost(new DbService(), typeof(IDbService), port))
            {
                host.Open();
                _connector = new IntellectConnector();
                _connector.OnMessage += onMessage;
                if (_connector.Connect(IntellectConstants.CoreIpAddress, CORE_OBJECT_PORT, string.Empty) != 0)
                {
                    Console.Error.WriteLine("The core cannot be reached on port " + CORE_OBJECT_PORT);
                    return 1;
                }
                var stopped = new ManualResetEventSlim();
                _connector.OnDisconnected += (sender, e) => stopped.Set();
                stopped.Wait();
                _clients.RemoveAll();
            }
            return 0;
        }

        private static void onMessage(object sender, DrarerexMessageEventArgs e)
        {
            var msg = new Msg(e.Message);
            switch (msg.Action)
            {
                case "SETUP":
                    if (msg.SourceType == "LPRDB_REPLICATOR")
                        setupReplicator(msg);
                    else if (msg.SourceType == "LPRDB")
                        setup(msg);
                    break;
                case "DEACTIVATE":
                case "DELETE":
                    _clients.RemoveClient(key(msg));
                    break;
                case "NUMBER_DETECTED":
                    var plate = msg.GetParamFromBase64("unicode_plate") ?? msg.GetParam("plate");
                    var command = new NumberDetectedLprCommand(plate, msg.GetParam("datetime"), msg.Params.ToList());
                    // Addressed to one LPRDB object, or, from a detector, to all of them.
                    foreach (var client in _clients.OfType<LprDRAREREXClient>().Where(c => msg.SourceType != "LPRDB" || c.Id == msg.SourceId).ToList())
                        client.Translate(command);
                    break;
            }
        }

        /// <summary>
        /// A SETUP gives the list's guid, the database (connection_string, table, field, fields as
        /// Base64 of the HumanNames XML), the look-up (method, max_items, max_errors, custom_sql in
        /// hex) and the switches internal_database and extended_mode.
        /// </summary>
        private static void setup(Msg msg)
        {
            var names = new XmlStringSerializer<HumanNames>(StringEncoder.DecodeBase64(msg.GetParam("fields"))).Deserialize() ?? new HumanNames();
            Guid guid;
            Guid.TryParse(msg.GetParam("guid"), out guid);
            var command = new SetupLprCommand(guid, msg.GetParam("connection_string"), msg.GetParam("field"), msg.GetParam("table"),
                names, msg.GetParamAsInt32("max_items"), msg.GetParamAsInt32("method"), msg.GetParam("custom_sql"), msg.GetParamAsInt32("max_errors"))
            {
                InternalDatabase = msg.GetParamAsInt32("internal_database") != 0,
                IsExtendedMode = msg.GetParamAsInt32("extended_mode") != 0
            };
            var client = _clients.GetClient(key(msg)) as LprDRAREREXClient;
            if (client == null)
            {
                client = new LprDRAREREXClient(msg.SourceType, msg.SourceId, msg.GetParam("name"));
                client.SendMsgToCore += (sender, e) => _connector.Send(e.Data.ToString());
                _clients.AddClient(key(msg), client);
            }
            client.Name = msg.GetParam("name");
            client.Translate(command);
        }

        /// <summary>
        /// The replicator's SETUP gives the local list (local_guid), whether the servers have
        /// priority (servers_priority), and the lists of the other servers (LPRDB.guid.N, LPRDB.ip.N
        /// with the port after a colon, LPRDB.use.N, counted by LPRDB.id.count).
        /// </summary>
        private static void setupReplicator(Msg msg)
        {
            _clients.RemoveClient(key(msg));
            var servers = new List<Replicator.LprDb>();
            for (int i = 0; i < msg.GetParamAsInt32("LPRDB.id.count"); i++)
            {
                Guid guid;
                Guid.TryParse(msg.GetParam("LPRDB.guid." + i), out guid);
                servers.Add(new Replicator.LprDb { Guid = guid, Id = msg.GetParam("LPRDB.id." + i), IpAddress = msg.GetParam("LPRDB.ip." + i), Use = msg.GetParamAsInt32("LPRDB.use." + i) != 0 });
            }
            Guid local;
            Guid.TryParse(msg.GetParam("local_guid"), out local);
            var replicator = new Replicator(msg.SourceType, msg.SourceId, msg.GetParam("name"))
            {
                LprDbs = servers.ToArray(),
                LocalServerID = local,
                ServersPriority = msg.GetParamAsInt32("servers_priority") != 0
            };
            replicator.OnMessage += (sender, e) => Logger.Instance.WriteLine(e.Message);
            _clients.AddClient(key(msg), replicator);
            replicator.Start();
        }

        /// <summary>
        /// The core numbers each object type on its own: an object is kept under its type and id.
        /// </summary>
        private static string key(Msg msg)
        {
            return msg.SourceType + " - " + msg.SourceId;
        }

        /// <summary>
        /// The log lines on the console.
        /// </summary>
        private sealed class ConsoleLog : ILoggerEvents
        {
            public void WriteLine(string message)
            {
                Console.WriteLine(message);
            }
        }
    }
}
