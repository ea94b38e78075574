/*
 * Periodically synchronizes the local plate database with each remote server marked Use, through
 * HTTP calls made by LprdbService. A one-second timer calls onTimer, which starts a pass only when
 * ten seconds have passed since the previous pass ended. Each pass downloads both row lists in
 * parallel and unpacks them. It then works out which rows to delete, create and update locally and
 * applies them through local service URLs. Progress and errors go out as text through OnMessage.
 * Start does nothing until LprDbs holds entries.
 */
using DRAREREX.Clients.Implementation;
using DRAREREX.Misc;
using Lprdb;
using Remote;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lprdb.ImplementClient
{
    internal class Replicator : DRAREREXClient
    {
        /// <summary>
        /// Target of the text passed on by log through CSU.Call.
        /// </summary>
        public EventHandler<ReplicatorEventArgs> OnMessage;

        public class LprDb
        {
            public Guid Guid { get; set; }

            public string Id { get; set; }

            public string IpAddress { get; set; }

            public bool Use { get; set; }
            public string Slave { get; set; }
        }

        public class ReplicatorEventArgs : EventArgs
        {
            public string Message { get; set; }
        }


        public LprDb[] LprDbs { get; set; }

        public Guid LocalServerID { get; set; }

        /// <summary>
        /// When true, the remote side wins: any differing revision list triggers an update, and a
        /// plate deleted locally is recreated from an active remote row.
        /// </summary>
        public bool ServersPriority { get; set; }

        /// <summary>
        /// Set for the length of a pass, so timer ticks that arrive during it return at once.
        /// </summary>
        protected bool InProgress { get; private set; }

        private Timer _timer;
        /// <summary>
        /// MinValue lets the first tick start a pass at once; after that it holds the end time of
        /// the last pass.
        /// </summary>
        private DateTime _lastTimestamp = DateTime.MinValue;

        void log(string message)
        {
            CSU.Call(this, OnMessage, new ReplicatorEventArgs() { Message = message });
        }

        public Replicator(string type, string id, string name) : base(type, id, name)
        {
        }

        public void Start()
        {
            if (LprDbs == null || !LprDbs.Any())
                return;

            // Stopping first keeps a repeated Start from leaving an older timer running.
            Stop();
            // The first tick comes at once and then one each second; onTimer does the throttling.
            _timer = new Timer(onTimer, null, 0, 1000);
        }

        public void Stop()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// The passes end with the client: DELETE, DEACTIVATE and a new SETUP release it.
        /// </summary>
        public override void Release()
        {
            Stop();
            base.Release();
        }

        /// <summary>
        /// The Guid is written in hyphenated "D" form. The local URL uses the port of the settings,
        /// and so does a remote address that gives none ("host:port" gives its own).
        /// </summary>
        private string toUrl(LprDb lprdb, string action)
        {
            var address = lprdb.IpAddress.Contains(":") ? lprdb.IpAddress : lprdb.IpAddress + ":" + Properties.Settings.Default.Port;
            return string.Format("http://{0}/lprdb/{1}/{2}", address, lprdb.Guid.ToString("D"), action);
        }

        private string toUrl(Guid id, string action)
        {
            return string.Format("http://127.0.0.1:{0}/lprdb/{1}/{2}", Properties.Settings.Default.Port, id.ToString("D"), action);
        }

        private string sizeString(long sourceSize)
        {
            string[] suffix = new string[] { "b", "KB", "MB", "GB", "TB" };
            int i = 0;
            double dblBytes = sourceSize;
            // Divides only while above 1024, so 1024 stays "1024 b" and 1536 becomes "1.5 KB".
            while (dblBytes > 1024)
            {
                dblBytes /= 1024;
                i++;
            }
            if (i == 0)
                return string.Format("{0:0} {1}", dblBytes, suffix[i]);
            else
                return string.Format("{0:0.0} {1}", dblBytes, suffix[i]);
        }

        private void unpack(string source, GetAnswer answer, DateTime started)
        {
            // The size logged is the length of the Base64 text, not of the decoded data.
            log(string.Format("{0} data uploaded. Length {1}.", source, sizeString((answer.compressedData != null)? answer.compressedData.Length: 0)));

            // With no compressed payload, the rows already in the answer are used unchanged.
            if (!string.IsNullOrEmpty(answer.compressedData))
            {
                var compressedBytes = Convert.FromBase64String(answer.compressedData);

                using (var cs = new System.IO.MemoryStream(compressedBytes))
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        using (var gz = new System.IO.Compression.GZipStream(cs, System.IO.Compression.CompressionMode.Decompress))
                        {
                            gz.CopyTo(stream);
                        }
                        stream.Position = 0;
                        // The payload is Base64 of gzipped data that deserializes into another
                        // GetAnswer; only its rows are kept.
                        answer.rows = StreamTools.FromStream<GetAnswer>(stream).rows;
                    }
                }
                log(string.Format(string.Format("{0} data unpacked. Records = {1}, Active = {2}, Delete = {3}, Duration {4}.", source,
                    answer.rows.Count(), answer.rows.Where(o=>!o.deleted).Count(), answer.rows.Where(o => o.deleted).Count(), 
                    (DateTime.UtcNow - started).ToString("hh\\:mm\\:ss\\.fff")
                    )));
            }
        }

        private async void onTimer(object state)
        {
            // Ticks come every second, so this gate skips overlapping ticks and spaces passes ten
            // seconds from the end of the previous one.
            if (InProgress || (DateTime.UtcNow - _lastTimestamp).TotalSeconds < 10)
                return;
            InProgress = true;

            log("Sync started ...");

            DateTime startedCommon = DateTime.UtcNow;

            foreach (var lprdb in LprDbs.Where(o => o.Use))
            {

                var errorInfoMore = false;
                try
                {
                    DateTime started = DateTime.UtcNow;

                    // Local and remote lists download in parallel, and each continuation unpacks
                    // its answer. A failed download rethrows when Result is read, which ends this
                    // server's pass in the catch.
                    var localTask = Task.Run(() => { 
                        log("Local uploading ...");
                        return LprdbService.Instance.Get(toUrl(LocalServerID, "list?compressed=1")); 
                    }).ContinueWith(o => { unpack("Local", o.Result, started); return o.Result; });

                    var remoteTask = Task.Run(() =>
                    {
                        log("Remote uploading ...");
                        return LprdbService.Instance.Get(toUrl(lprdb, "list?compressed=1"));
                    }).ContinueWith(o => { unpack("Remote", o.Result, started); return o.Result; });

                    await Task.WhenAll(remoteTask, localTask);

                    var local_records = localTask.Result;
                    var remote_records = remoteTask.Result;

                    // From here on, an error log also carries the stack trace.
                    errorInfoMore = true;

                    // Without ServersPriority, deleted local rows stay in this map, so a plate
                    // deleted locally is not recreated from the remote. Duplicate plates make
                    // ToDictionary throw, and the catch below logs it.
                    var localActive = local_records.rows.Where(
                        o => !ServersPriority || !o.deleted).ToDictionary(p => p.plate, p => p);
                    var remoteActive = remote_records.rows.Where(o => !o.deleted).ToDictionary(p => p.plate, p => p);

                    DbRow[] newRecords = remoteActive.Where(r=>!localActive.ContainsKey(r.Key)).Select(o => o.Value).ToArray();
                    log(string.Format("Find new records complete! Total: {0}.", newRecords.Count()));

                    // Candidates are plates active on both sides; haveUpdateRevisions decides from
                    // their revision lists, and the remote row is then written over the local one.
                    DbRow[] updateRecords = localActive.Where(o => !o.Value.deleted && remoteActive.ContainsKey(o.Key)).Where(
                        f => haveUpdateRevisions(LocalServerID.ToString("D"), f.Value, remoteActive[f.Key], ServersPriority)
                        ).Select(o => o.Value).ToArray();
                    log(string.Format("Find update records complete! Total: {0}.", updateRecords.Count()));

                    var remoteDelete = remote_records.rows.Where(o => o.deleted).ToDictionary(p => p.plate, p => p);

                    // Plates active locally but marked deleted on the remote are removed locally.
                    DbRow[] deleteRecords = local_records.rows.Where(o => !o.deleted).Where(
                        o => remoteDelete.ContainsKey(o.plate)).ToArray();

                    log(string.Format("Find delete records complete!. Total: {0}.", deleteRecords.Count()));

                    // The server name of the first row to delete is passed along, or an empty
                    // string when there is none.
                    await LprdbService.Instance.Delete(toUrl(LocalServerID, "delete"), "Replicator", deleteRecords.Select(o=>o.plate).ToArray(), 
                        (deleteRecords != null && deleteRecords.Length > 0) ? deleteRecords.First().server_name : "");

                    log(string.Format("Delete {0} records from local complete.", deleteRecords.Length));

                    // All new rows are created concurrently. Each gets a fresh id before creation,
                    // so the local copy does not reuse the remote id.
                    await Task.WhenAll(newRecords.Select(row =>
                    {
                        //  Выдать новый GUID.
                        row.id = Guid.NewGuid();
                        //  Создать запись.
                        return LprdbService.Instance.Create(toUrl(LocalServerID, "create"), row);
                    }));

                    log(string.Format("Create {0} records from local complete.", newRecords.Length));

                    // Updates post the remote row to the local update URL, all at once.
                    await Task.WhenAll(updateRecords.Select(row =>
                    {
                        DbRow remote = remoteActive[row.plate];
                        //  Изменить  запись.
                        return LprdbService.Instance.Create(toUrl(LocalServerID, "update"), remote);
                    }));

                    log(string.Format("Update {0} records from local complete.", updateRecords.Length));
                }
                catch (Exception ex)
                {
                    // A failure with one server is logged, and the loop goes on to the next
                    // server.
                    log(string.Format("Error: Problem during synchronize with server '{0}' - {1}.", lprdb.Id, lprdb.IpAddress));

                    var info = string.Format("Error: {0}", ex.Message);

                    info += (errorInfoMore) ? string.Format(", {0}.", ex.StackTrace) : ".";

                    log(info);
                }
            }

            DateTime finishedCommon = DateTime.UtcNow;

            log(string.Format("Sync completed. Duration {0}.", (finishedCommon - startedCommon).ToString("hh\\:mm\\:ss\\.fff")));

            // Stamped after all servers, so the ten-second gap counts from the end of this pass.
            _lastTimestamp = DateTime.UtcNow;
            InProgress = false;
        }

        private int getRevisionOrder(string source, Revision[] revisions)
        {
            //  Данные сервер может быть в списке ревизий.
            int order = -1;

            // Scans from the end, so it returns the last index of source or -1: sources A, B, A
            // searched for A give 2.
            for (int i = revisions.Count() - 1; i > -1; i--)
            {
                if (revisions[i].source == source)
                {
                    order = i;
                    break;
                }
            }
            return order;
        }

        private bool equalRevision(Revision[] source, Revision[] destList)
        {
            // Equal only with the same length and the same source and revision at each position,
            // order included.
            if (source.Length == destList.Length)
            {
                for (int i = 0; i < source.Length; i++)
                {
                    if (destList[i].source != source[i].source || destList[i].revision != source[i].revision)
                        return false;
                }
                return true;
            }
            return false;
        }

        private bool haveUpdateRevisions(string localSource, DbRow local, DbRow remote, bool serversPriority)
        {
            if (local.plate == remote.plate)
            {
                // Identical revision lists never lead to an update, even with server priority.
                if (equalRevision(local.revisions, remote.revisions))
                    return false;
                
                if (serversPriority)
                    return true;

                //  Если правила репликации не задано на приоритет одного конца, тогда 
                //  будет использоваться правило, кто-то у кого больше ревизия.

                //  Данные сервер может быть в списке ревизий.
                int locationRevisionOrder = getRevisionOrder(localSource, local.revisions);
                //  Данные сервер может быть в списке ревизий.
                int remoteRevisionOrder = getRevisionOrder(localSource, remote.revisions);

                // Both orders look for the local server in each list. An update is due when the
                // local list lacks it, when it sits later in the remote list, or when the remote
                // list is longer: local [L] against remote [L, R] gives orders 0 and 0, but 1 < 2,
                // so true.
                return locationRevisionOrder == -1 || locationRevisionOrder < remoteRevisionOrder ||
                    local.revisions.Count() < remote.revisions.Count();
            }
            // Rows with different plates never update.
            return false;
        }
    }
}
