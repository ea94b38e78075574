/*
 * Client side of the service. GetAnswer mirrors the List response, and LprdbService downloads or
 * posts JSON to a given URL. Create and Delete turn a non-OK Status into an exception that carries
 * the server's Error text.
 */
using Remote;
using System;
using System.Security.Permissions;
using System.Threading.Tasks;

namespace Lprdb
{
    public class GetAnswer
    {
        public string Status { get; set; }
        public string Id { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// Only one of rows or compressedData is filled; compressedData holds the gzipped,
        /// base64-encoded JSON object {"rows": [...]}, which callers must unpack themselves.
        /// </summary>
        public DbRow[] rows { get; set; }
        public string compressedData { get; set; }
    }

    public class LprdbService
    {
        public class JsonAnswer
        {
            public string Status { get; set; }
            public string Id { get; set; }
            public string Error { get; set; }
        }
        public async Task<GetAnswer> Get(string url)
        {
            using (var client = new System.Net.WebClient())
            using (var stream = new System.IO.MemoryStream(await client.DownloadDataTaskAsync(url)))
            {
                // Status is not checked here; callers must inspect Status and Error themselves.
                return stream.FromStream<GetAnswer>();
            }
        }

        public async Task Create(string url, DbRow row)
        {
            var r = await HttpHelpers.PostAsync<JsonAnswer>(url, row);
            if (r.Result.Status != "OK")
            {
                throw new Exception(r.Result.Error);
            }
        }

        public async Task Delete(string url, string user_name, string[] plates, string server_name)
        {
            // The property names match DbService.DeleteParam, so the body maps onto it by name.
            var r = await HttpHelpers.PostAsync<JsonAnswer>(url, new
            {
                user_name,
                plates,
                server_name
            });
            if (r.Result.Status != "OK")
            {
                throw new Exception(r.Result.Error);
            }
        }

        public static LprdbService Instance = new LprdbService();
    }
}
