/*
 * Carries the outcome of one plate search: the result table or the error, the SQL that ran, the
 * request, and a creation time in local time. Dispose releases the table.
 */
using System;
using System.Data;

namespace Lprdb.Args
{
    public class SearchResult : IDisposable
    {
        public SearchResult() { Time = DateTime.Now; }

        public DataTable Result { get; set; }
        public Exception Error { get; set; }
        public string SQL { get; set; }
        public InterfaceClient.INumberDetectedLprCommand Number { get; set; }
        public DateTime Time { get; set; }
        public bool InternalDatabase { get; set; }

        public bool IsError => (Error != null);

        public void Dispose()
        {
            if (Result != null)
            {
                Result.Dispose();
                Result = null;
            }
        }
    }
}
