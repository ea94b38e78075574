/*
 * Posts an object as JSON and deserializes the JSON reply into T. PostAsync makes the request and
 * throws on failure. Post wraps it and captures any exception in ResultAndException instead of
 * throwing. Both record the elapsed time and append it to SourceRequest, which in PostAsync also
 * carries the request URI and body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Remote
{
  public class HttpHelpers
  {
    public class ResultAndException<T>
    {
      public T Result { get; set; }
      public Exception Exception { get; set; }
      public string SourceRequest { get; set; }
      public string Responce { get; set; }
      public TimeSpan Duration { get; set; }
    }

    public class TaskResult<T>
    {
      public T Result { get; set; }
      public string SourceRequest { get; set; }
      public string Responce { get; set; }
      public TimeSpan Duration { get; set; }
    }

    public static async Task<HttpHelpers.ResultAndException<T>> Post<T>(string url, object task, int timeout = 0, Action<T> action = null)
    {
      var result = new ResultAndException<T> { SourceRequest = url };
      var start = DateTime.UtcNow;
      try
      {
        var tResult = await HttpHelpers.PostAsync(url, task, timeout, action);
        result.Responce = tResult.Responce;
        result.Result = tResult.Result;
      }
      catch (Exception e)
      {
        result.Exception = e;
      }
      result.Duration = DateTime.UtcNow - start;
      // A 250 ms call leaves SourceRequest ending with two newlines and "Duration 250 ms".
      result.SourceRequest += string.Format("{0}{0}Duration {1} ms", Environment.NewLine, result.Duration.TotalMilliseconds);
      return result;
    }

    public static async Task<TaskResult<T>> PostAsync<T>(string url, object task, int timeout = 0, Action<T> action = null)
    {
      var result = new TaskResult<T>();
      var start = DateTime.UtcNow;
      try
      {
        var request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.ContentType = "application/json";
        // Timeout is in milliseconds; 0 or less keeps HttpWebRequest's default.
        if (timeout > 0)
        {
          request.Timeout = timeout;
        }
        result.SourceRequest = request.RequestUri.ToString();
        var data = JsonConvert.SerializeObject(task, Formatting.Indented);
        request.ContentLength = data.Length;
        if (!string.IsNullOrEmpty(data))
        {
          result.SourceRequest += Environment.NewLine + data;
        }
        var byteArray = Encoding.UTF8.GetBytes(data);
        // The UTF-8 byte count is what goes on the wire, and it replaces the character count set
        // above: "é" is one char but two bytes.
        request.ContentLength = byteArray.Length;
        using (var webStreamSend = await request.GetRequestStreamAsync())
        {
          // Once the body is written, the continuation reads the response synchronously with
          // GetResponse. Awaiting the continuation makes any exception thrown inside it surface
          // here.
          await webStreamSend.WriteAsync(byteArray, 0, byteArray.Length).ContinueWith(o =>
          {
            using (var webResponce = request.GetResponse())
            {
              using (var dataStream = webResponce.GetResponseStream())
              {
                // A null stream leaves Result and Responce unset.
                if (dataStream == null)
                {
                  return;
                }
                using (var reader = new StreamReader(dataStream))
                {
                  result.Responce = reader.ReadToEndAsync().Result;
                  result.Result = JsonConvert.DeserializeObject<T>(result.Responce);
                  if (action != null)
                  {
                    // action runs with the parsed result before PostAsync returns.
                    action(result.Result);
                  }
                }
              }
            }
          });
        }
      }
      catch (Exception e)
      {
        // Only the message survives, followed by the URL in parentheses, e.g. "Timed out(<url>)".
        // A non-success HTTP status also ends up here, because GetResponse throws WebException.
        throw new Exception(string.Format("{0}({1})", e.Message, url));
      }
      result.Duration = DateTime.UtcNow - start;
      result.SourceRequest += string.Format("{0}{0}Duration {1} ms", Environment.NewLine, result.Duration.TotalMilliseconds);
      return result;
    }
  }
}
