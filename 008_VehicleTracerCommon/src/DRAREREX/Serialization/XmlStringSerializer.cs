/*
 * Does the same XML round trip as the file serializer, but keeps the XML in a string. Serialize
 * stores the text in XML, Deserialize parses the current text, and ToXML serializes in one call.
 */
using System.IO;

namespace DRAREREX.Serialization
{
	public class XmlStringSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T> where T : class, new()
	{
		private string _xml;

		public string XML => _xml;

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

		public static string ToXML(T value)
		{
			// A fresh instance has no OnError subscribers, so a failure gives null silently.
			XmlStringSerializer<T> xmlStringSerializer = new XmlStringSerializer<T>();
			xmlStringSerializer.Serialize(value);
			return xmlStringSerializer.XML;
		}

		public bool Serialize(T value)
		{
			// Cleared first, so a failed Serialize leaves XML null rather than holding earlier
			// text.
			_xml = null;
			using (StringWriter stringWriter = new StringWriter())
			{
				if (Serialize(stringWriter, value))
				{
					_xml = stringWriter.ToString();
					return true;
				}
				return false;
			}
		}

		public T Deserialize()
		{
			// Null or empty text gives null without raising OnError.
			if (!string.IsNullOrEmpty(_xml))
			{
				try
				{
					using (StringReader r = new StringReader(_xml))
					{
						return Deserialize(r);
					}
				}
				catch (System.Exception e)
				{
					Error(e);
				}
			}
			return default(T);
		}
	}
}
