/*
 * Reads or writes one object of type T as XML in a fixed file, with optional schema validation on
 * read. I/O and XML exceptions go to OnError, after which Serialize returns false and Deserialize
 * returns null.
 */
using System.IO;

namespace DRAREREX.Serialization
{
	public class XmlFileSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T> where T : class, new()
	{
		private string _fileName;

		public XmlFileSerializer(string fileName)
			: this(fileName, null)
		{
		}

		public XmlFileSerializer(string fileName, string schemaName)
			: base(schemaName)
		{
			_fileName = fileName;
		}

		public bool Serialize(T value)
		{
			try
			{
				// StreamWriter replaces any existing file content, and it fails if the folder does
				// not exist.
				using (StreamWriter w = new StreamWriter(_fileName))
				{
					return Serialize(w, value);
				}
			}
			catch (System.Exception e)
			{
				Error(e);
			}
			return false;
		}

		public T Deserialize()
		{
			try
			{
				// A missing file throws here and is reported through OnError, giving null.
				using (StreamReader r = new StreamReader(_fileName))
				{
					return Deserialize(r);
				}
			}
			catch (System.Exception e)
			{
				Error(e);
			}
			return default(T);
		}
	}
}
