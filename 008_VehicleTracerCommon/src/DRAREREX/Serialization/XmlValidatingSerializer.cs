/*
 * Provides the shared XML core for the file and string serializers. It writes T with XmlSerializer
 * and reads through an XmlReader that validates against a schema file when a schema name is given.
 * Exceptions become OnError events and the methods return false or null. Schema validation
 * problems are also raised as OnError events but do not stop reading, so the object can still be
 * returned.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DRAREREX.Misc;
using System;
using System.IO;

namespace DRAREREX.Serialization
{
	public class XmlValidatingSerializer<T> : IErrorReporter where T : class, new()
	{
		private string _schemaName;

		/// <summary>
		/// Static in a generic class, so one XmlSerializer is cached per T and shared by every
		/// instance.
		/// </summary>
		private static XmlSerializer _serializer;

		public XmlValidatingSerializer(string schemaName)
		{
			_schemaName = schemaName;
		}

		public bool Serialize(TextWriter w, T value)
		{
			try
			{
				serializer.Serialize(w, value);
				return true;
			}
			catch (System.Exception e)
			{
				Error(e);
			}
			return false;
		}

		public T Deserialize(TextReader r)
		{
			try
			{
				XmlReaderSettings xmlReaderSettings = null;
				// With no schema name the settings stay null, and XmlReader.Create then reads
				// without validation.
				if (!string.IsNullOrEmpty(_schemaName))
				{
					xmlReaderSettings = new XmlReaderSettings();
					// Because a handler is attached, validation problems are reported through it
					// instead of being thrown, and reading continues.
					xmlReaderSettings.ValidationEventHandler += validationEvent;
					xmlReaderSettings.ValidationType = ValidationType.Schema;
					// A null target namespace takes the namespace declared in the schema, which is
					// loaded from _schemaName as a path or URI.
					xmlReaderSettings.Schemas.Add(null, _schemaName);
				}
				using (XmlReader reader = XmlReader.Create(r, xmlReaderSettings))
				{
					// The as cast turns a result of another type into null instead of throwing.
					return serializer.Deserialize(reader) as T;
				}
			}
			catch (System.Exception e)
			{
				Error(e);
			}
			return default(T);
		}

		public event ContainingEventHandler<System.Exception> OnError;

		/// <summary>
		/// CSU.Call skips the event when nobody subscribed, so with no handler an error is simply
		/// dropped.
		/// </summary>
		protected void Error(System.Exception e)
		{
			CSU.Call(this, this.OnError, e);
		}

		private void validationEvent(object sender, ValidationEventArgs e)
		{
			Error(new System.Exception(getErrorMessage(e)));
		}

		private string getErrorMessage(ValidationEventArgs e)
		{
			if (e == null)
			{
				return string.Empty;
			}
			// Produces the message followed by "File:", "Line:" and "Column:" lines taken from the
			// validation exception, e.g. "Line: 3" and "Column: 7".
			return $"{e.Message}{Environment.NewLine}File: {e.Exception.SourceUri}{Environment.NewLine}Line: {e.Exception.LineNumber}{Environment.NewLine}Column: {e.Exception.LinePosition}";
		}

		private XmlSerializer serializer
		{
			get
			{
				// Built on first Serialize or Deserialize call for this T.
				if (_serializer == null)
				{
					_serializer = new XmlSerializer(typeof(T));
				}
				return _serializer;
			}
		}
	}
}
