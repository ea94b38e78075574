/*
 * JSON extension helpers. ToStream serializes to an indented UTF-8 MemoryStream, writing dates to
 * the millisecond with no zone. FromStream reads a stream to its end, deserializes it, and
 * disposes the stream through the reader.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Remote
{
  public static class StreamTools
  {
    public static Stream ToStream<T>(this T value)
    {
      var data = JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings() { DateFormatString = "yyyy-MM-ddTHH:mm:ss.fff" });
      return new MemoryStream(Encoding.UTF8.GetBytes(data));
    }

    public static T FromStream<T>(this Stream stream)
    {
      using (var reader = new StreamReader(stream))
      {
        return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
      }
    }
  }
}
