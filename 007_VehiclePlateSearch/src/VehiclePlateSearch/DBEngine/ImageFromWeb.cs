/*
 * Downloads the bytes at a URL asynchronously with a WebClient that is disposed after the request.
 * Any failure, such as a bad address or a network error, is traced and yields null instead of an
 * exception.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;

namespace VehiclePlateSearch.DBEngine
{
  class ImageFromWeb
  {
    public static async Task<byte[]> RequestTaskAsync(string url)
    {
       try
       {
          using(WebClient imageWebClient = new WebClient())
          {
             return await imageWebClient.DownloadDataTaskAsync(url);
          }
       }
       catch (Exception exception)
       {
          Trace.WriteLine(string.Format("requestWebImage exception:{0}", exception.Message));
       }

       return null;
    }
  }
}
