/*
 * Exchanges JSON with HTTP endpoints given as full URLs. Get downloads a reply and deserializes it
 * into a GetAnswer. Create and Delete post a body through HttpHelpers.PostAsync and throw when the
 * reply's result is not "OK".
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Lprdb
{
  public class LprdbService
  {
    public static LprdbService Instance = new LprdbService();

    public async Task<GetAnswer> Get(string url)
    {
      using (var client = new WebClient())
      {
        using (var dataStream = new MemoryStream(await client.DownloadDataTaskAsync(url)))
        {
          return Remote.StreamTools.FromStream<GetAnswer>(dataStream);
        }
      }
    }

    public async Task Create(string url, DbRow row)
    {
      var jsonAnswer = await Remote.HttpHelpers.PostAsync<JsonAnswer>(url, row);
      if (jsonAnswer.Result.Status != "OK")
      {
        // The server's Error text becomes the exception message.
        throw new Exception(jsonAnswer.Result.Error);
      }
    }

    public async Task Delete(string url, string user_name, string[] plates, string server_name)
    {
      // Anonymous-type members serialize under their own names: user_name, plates and server_name.
      var jsonAnswer = await Remote.HttpHelpers.PostAsync<JsonAnswer>(url, new { user_name, plates, server_name });
      if (jsonAnswer.Result.Status != "OK")
      {
        throw new Exception(jsonAnswer.Result.Error);
      }
    }

    public class JsonAnswer
    {
      /// <summary>
      /// Maps the JSON key "result" onto Status.
      /// </summary>
      [Newtonsoft.Json.JsonProperty("result")]
      public string Status { get; set; }
      public string Id { get; set; }
      public string Error { get; set; }
    }
  }
}
