/*
 * Serializes T to and from an in-memory XML string held in XML, using the shared serializer and
 * optional schema validation of its base class.
 */
using System;
using System.IO;

namespace DRAREREX.Serialization
{
  public class XmlStringSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T> where T :
    class, new()
  {
    private string _xml;

    public XmlStringSerializer()
      : this(null, null)
    {
    }

    public XmlStringSerializer(string xml)
      : this(xml, null)
    {
    }

    public XmlStringSerializer(string xml, string schemaName)
      : base(schemaName)
    {
      _xml = xml;
    }

    public string XML
    {
      get { return _xml; }
    }

    public static string ToXML(T value)
    {
      var s = new XmlStringSerializer<T>();
      s.Serialize(value);
      return s.XML;
    }

    public bool Serialize(T value)
    {
      // XML is cleared first, so a failed Serialize leaves it null, and ToXML then returns null.
      _xml = null;
      using (var sw = new StringWriter())
      {
        if (Serialize(sw, value))
        {
          _xml = sw.ToString();
          return true;
        }
      }
      return false;
    }

    public T Deserialize()
    {
      // A null or empty string returns null without reporting anything; parse failures are
      // reported through OnError and also return null.
      if (!string.IsNullOrEmpty(_xml))
      {
        try
        {
          using (var sr = new StringReader(_xml))
          {
            return Deserialize(sr);
          }
        }
        catch (Exception ex)
        {
          Error(ex);
        }
      }
      return null;
    }
  }
}
