/*
 * Serves the database web operations on top of CatchDbManager. Info reports the machine name, the
 * UTC time and the manager's info. Create and Update share one private path: it reads a DbRow from
 * the request body, stores it under the Guid parsed from dbId, then raises the matching
 * DbServiceEvents event. List returns a database's rows, either plain or gzipped and base64
 * encoded. Delete removes plates and raises one event per plate. Each handler first sets a JSON
 * content type on WebOperationContext.Current, so it must run inside a web request, and every
 * handler except Info turns an exception into an ERROR body instead of throwing.
 */
using DRAREREX.Misc;
using Remote;
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Lprdb
{
    class DbService : IDbService
    {
        public Task<System.IO.Stream> Info()
        {
            // Info has no try/catch, so an exception from the manager's Info reaches the host
            // rather than becoming an ERROR body.
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";
            return Task.FromResult(new
            {
                computer_name = System.Environment.MachineName,
                date_time = DateTime.UtcNow,
                info = CatchDbManager.Instance.Info()
            }.ToStream());
        }

        public Task<System.IO.Stream> Create(string dbId, System.IO.Stream stream)
        {
            // The flag goes to CatchDbManager.Create and also selects which event is raised;
            // Update reaches the same path with true.
            return create(dbId, stream, false);
        }


        private Task<System.IO.Stream> create(string dbId, System.IO.Stream stream, bool update)
        {
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";
            try
            {
                // A body that cannot be read as a DbRow lands in the catch below and returns
                // ERROR, with dbId echoed back.
                var row = stream.FromStream<DbRow>();

                // A malformed dbId makes Guid.Parse throw, which is also reported as ERROR; the
                // event below is raised even when r is false.
                bool r = CatchDbManager.Instance.Create(Guid.Parse(dbId), row, update);
                if (update)
                {
                    DbServiceEvents.Instance.UpdateCall(Guid.Parse(dbId), row);
                }
                else
                {
                    DbServiceEvents.Instance.CreateCall(Guid.Parse(dbId), row);
                }

                // Only "OK" or "FAILED" come from the manager's boolean; "ERROR" responses
                // additionally carry id and error.
                return Task.FromResult(new
                {
                    result = r ? "OK" : "FAILED"
                }.ToStream());
            }
            catch (Exception ex)
            {
                return Task.FromResult(new
                {
                    result = "ERROR",
                    id = dbId,
                    error = ex.Message
                }.ToStream());
            }
        }

        public Task<System.IO.Stream> List(string dbId, string compressed)
        {
            // Compression is on only when the value converts to the integer 1; null, empty, "0" or
            // non-numeric text such as "yes" (its exception is swallowed) give plain rows.
            bool bcompressed = false;
            if (!string.IsNullOrEmpty(compressed))
            {
                try
                {
                    bcompressed = Convert.ToInt32(compressed) == 1;
                }
                catch
                {
                }
            }

            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";

            // Status starts as OK and Id echoes the raw dbId string; on failure the same object is
            // sent with Status ERROR and Error set.
            GetAnswer r = new GetAnswer() { Status = "OK", Id = dbId };
            try
            {
                var rows = CatchDbManager.Instance.List(Guid.Parse(dbId));

                if (bcompressed)
                {
                    // The compressed payload is the JSON object {"rows": [...]}, gzipped, then
                    // base64 encoded into compressedData. In that case rows stays null.
                    var json_stream = (new
                    {
                        rows = rows
                    }).ToStream();
                    using (var zipstream = new System.IO.MemoryStream())
                    {
                        // The inner using closes the GZipStream before ToArray is read, so the
                        // final compressed block and gzip trailer are written;
                        // MemoryStream.ToArray still works after the stream is closed.
                        using (var gzipstream = new System.IO.Compression.GZipStream(zipstream, System.IO.Compression.CompressionLevel.Optimal))
                        {
                            json_stream.CopyTo(gzipstream);
                        }
                        r.compressedData = Convert.ToBase64String(zipstream.ToArray());
                    }
                }
                else
                {
                    r.rows = rows;
                }
            }
            catch (Exception ex)
            {
                r.Status = "ERROR";
                r.Error = ex.Message;
            }

            return Task.FromResult(r.ToStream());
        }

        public Task<System.IO.Stream> Update(string dbId, System.IO.Stream stream)
        {
            return create(dbId, stream, true);
        }

        /// <summary>
        /// Request body shape for Delete; its lowercase property names match the anonymous object
        /// LprdbService.Delete posts.
        /// </summary>
        public class DeleteParam
        {
            public string user_name { get; set; }
            public string[] plates { get; set; }
            public string server_name { get; set; } // machine name
        }

        public Task<System.IO.Stream> Delete(string dbId, System.IO.Stream stream)
        {
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";
            try
            {
                var param = stream.FromStream<DeleteParam>();

                // The manager receives the whole plates array in one call; server_name goes only
                // to the manager and not to the events.
                bool retval = CatchDbManager.Instance.Delete(Guid.Parse(dbId), param.plates, param.user_name, param.server_name);
                foreach (var p in param.plates)
                {
                    // One DeleteCall per plate, each with the same user_name, raised whatever
                    // retval is.
                    DbServiceEvents.Instance.DeleteCall(Guid.Parse(dbId), new DbServiceEvents.DeleteInfo() { user_name = param.user_name, plate = p });
                };
                return Task.FromResult(new
                {
                    result = retval ? "OK" : "FAILED"
                }.ToStream());
            }
            catch (Exception ex)
            {
                return Task.FromResult(new
                {
                    result = "ERROR",
                    id = dbId,
                    error = ex.Message
                }.ToStream());
            }
        }
    }
}
