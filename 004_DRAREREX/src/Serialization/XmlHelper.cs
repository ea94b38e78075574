/*
 * Converts classes with a public parameterless constructor to and from XML files and strings.
 * XmlValidatingSerializer holds the shared XmlSerializer, the optional XSD validation and the
 * OnError event. The file and string subclasses only open the writer or reader and delegate to it.
 * Exceptions from reading, writing or serializing are caught and raised through OnError, and the
 * call returns false or null instead. Callers therefore need to subscribe before calling if they
 * want the reason.
 */
#region Using directives

using System;
using System.IO;
using System.Xml.Serialization;

#endregion

namespace DRAREREX.Serialization
{

    public static class XmlHelper
    {
        /// <summary>
        /// Serialize to XML
        /// </summary>
        public static string ToXml<T>(this T obj) where T: class, new()
        {
            return XmlStringSerializer<T>.ToXML( obj );
        }

        /// <summary>
        /// Returns false on any failure, and the failure is not reported anywhere, since no OnError
        /// handler is attached.
        /// </summary>
        public static bool ToXmlFile<T>(this T obj, string fileName) where T : class, new()
        {
            var ser = new XmlFileSerializer<T>(fileName);
            return ser.Serialize(obj);
        }
    }

    public class XmlFileSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T> where T: class, new()
    {
        private string _fileName;

        /// <summary>
        /// A null schema name turns validation off.
        /// </summary>
        public XmlFileSerializer(string fileName) : this(fileName, null) { }
        public XmlFileSerializer(string fileName, string schemaName)
            : base(schemaName)
        {
            _fileName = fileName;
        }

        #region ISerializer<T> Members

        public bool Serialize(T value)
        {
            try
            {
                // StreamWriter creates the file or overwrites an existing one.
                using (var sw = new StreamWriter(_fileName))
                {
                    return Serialize(sw, value);
                }
            }
            catch (Exception e)
            {
                Error(e);
            }

            return false;
        }

        /// <summary>
        /// A missing or unreadable file is reported through OnError and yields null.
        /// Helpers.GetCurrentSetting passes that null on, and IntellectSetting turns it into an
        /// exception.
        /// </summary>
        public T Deserialize()
        {
            try
            {
                using (var sr = new StreamReader(_fileName))
                {
                    return Deserialize(sr);
                }
            }
            catch (Exception e)
            {
                Error(e);
            }

            return null;
        }

        #endregion
    }

    public class XmlStringSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T> where T: class, new()
    {
        private string _xml;

        public XmlStringSerializer() : this(null, null) { }
        public XmlStringSerializer(string xml) : this(xml, null) { }
        public XmlStringSerializer(string xml, string schemaName)
            : base(schemaName)
        {
            _xml = xml;
        }

        #region XmlSerializer Members

        public string XML => _xml;

        /// <summary>
        /// Uses a serializer with no OnError subscriber, so a failure returns null with no report.
        /// </summary>
        public static string ToXML(T value)
        {
            var xs = new XmlStringSerializer<T>();
            xs.Serialize(value);

            return xs.XML;
        }

        #endregion

        #region ISerializer<T> Members

        public bool Serialize(T value)
        {
            // _xml is cleared first, so a failed Serialize leaves XML null instead of the previous
            // text.
            _xml = null;
            using (var sw = new StringWriter())
            {
                if (Serialize(sw, value))
                {
                    _xml = sw.ToString();
                    return true;
                }

                return false;
            }
        }

        public T Deserialize()
        {
            // Null or empty XML returns null without raising OnError.
            if (!string.IsNullOrEmpty(_xml))
            {
                try
                {
                    using (var sr = new StringReader(_xml))
                    {
                        return Deserialize(sr);
                    }
                }
                catch (Exception e)
                {
                    Error(e);
                }
            }

            return null;
        }

        #endregion
    }

    public class XmlValidatingSerializer<T> : DRAREREX.Misc.IErrorReporter where T: class, new()
    {
        private string _schemaName;

        public XmlValidatingSerializer(string schemaName)
        {
            _schemaName = schemaName;
        }

        /// <summary>
        /// Being static, _serializer exists once per type argument T. It is created on first use
        /// and shared by all file and string serializers of that T.
        /// </summary>
        private static XmlSerializer _serializer;
        private XmlSerializer serializer
        {
            get
            {
                if (_serializer == null)
                    _serializer = new XmlSerializer(typeof(T));

                return _serializer;
            }
        }

        public bool Serialize(TextWriter w, T value)
        {
            try
            {
                serializer.Serialize(w, value);
                return true;
            }
            catch (Exception e)
            {
                Error(e);
            }

            return false;
        }

        public T Deserialize(TextReader r)
        {
            try
            {
                System.Xml.XmlReaderSettings settings = null;
                // Without a schema name, settings stays null and XmlReader.Create uses its default
                // settings, so nothing is validated.
                if (!string.IsNullOrEmpty(_schemaName))
                {
                    settings = new System.Xml.XmlReaderSettings();
                    // With a handler attached, validation errors and warnings go to OnError and do
                    // not stop reading. A document that fails validation can therefore still be
                    // returned.
                    settings.ValidationEventHandler += validationEvent;
                    settings.ValidationType = System.Xml.ValidationType.Schema;

                    // schemaName is used as the location of the XSD file. The null namespace makes
                    // the target namespace come from the schema itself.
                    settings.Schemas.Add(null, this._schemaName);
                }

                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(r, settings))
                {
                    return serializer.Deserialize(reader) as T;
                }
            }
            catch (Exception e)
            {
                Error(e);
            }

            return null;
        }

        public event DRAREREX.Misc.ContainingEventHandler<Exception> OnError;
        protected void Error(Exception e)
        {
            // CSU.Call wraps e in ContainingEventArgs and does nothing when no handler is
            // attached.
            DRAREREX.Misc.CSU.Call(this, OnError, e);
        }

        private void validationEvent(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            Error( new Exception( getErrorMessage( e ) ) );
        }

        private string getErrorMessage(System.Xml.Schema.ValidationEventArgs e)
        {
            if (e == null)
                return string.Empty;

            // Produces the message followed by "File:", "Line:" and "Column:" lines, for example a
            // message then "Line: 3" and "Column: 5".
            return string.Format("{1}{0}File: {2}{0}Line: {3}{0}Column: {4}",
                System.Environment.NewLine,
                e.Message,
                e.Exception.SourceUri,
                e.Exception.LineNumber,
                e.Exception.LinePosition);
        }
    }
}
