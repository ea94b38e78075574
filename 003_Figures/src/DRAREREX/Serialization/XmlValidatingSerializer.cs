/*
 * Wraps XmlSerializer for T with optional XSD validation on reading, turning every failure into an
 * OnError event instead of an exception. After reporting, Serialize returns false and Deserialize
 * returns null; with no OnError subscriber the error is simply dropped. Derived classes supply the
 * TextWriter or TextReader.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DRAREREX.Serialization
{
  using Misc;

  /// <summary>
  /// Сериализация с валидацией на схему
  /// </summary>
  /// <typeparam name="T">Тип сериализуемого значения</typeparam>
  public class XmlValidatingSerializer<T> : IErrorReporter
    where T : class, new()
  {
    private readonly string _schemaName;
    /// <summary>
    /// As a static field in a generic class, it holds one XmlSerializer per T, shared by all
    /// instances and created on first use by the serializer property.
    /// </summary>
    private static XmlSerializer _serializer;

    public XmlValidatingSerializer(string schemaName)
    {
      _schemaName = schemaName;
    }

    /// <summary>
    /// Сериализовать
    /// </summary>
    /// <param name="w">Куда записать</param>
    /// <param name="value">Что записать</param>
    /// <returns>true - если сериализация прошла успешно,
    /// false - иначе</returns>
    public bool Serialize(TextWriter w, T value)
    {
      try
      {
        serializer.Serialize(w, value);
        return true;
      }
      catch (Exception ex)
      {
        Error(ex);
      }
      return false;
    }

    /// <summary>
    /// Десериализовать
    /// </summary>
    /// <param name="r">Откуда считать данные</param>
    /// <returns>Прочитанное из r значение</returns>
    public T Deserialize(TextReader r)
    {
      try
      {
        XmlReaderSettings settings = null;

        // Validation happens only when a schema name is given, which Schemas.Add loads as a path
        // or URI. Without one, settings stays null and XmlReader.Create uses default settings.
        if (!string.IsNullOrEmpty(_schemaName))
        {
          // валидируем xml на соотв. схеме
          settings = new XmlReaderSettings();
          // Because a handler is attached, validation errors are reported to it instead of thrown,
          // so a document that breaks the schema can still deserialize and be returned after the
          // errors are raised.
          settings.ValidationEventHandler += validationEvent;
          settings.ValidationType = ValidationType.Schema;
          settings.Schemas.Add(null, _schemaName);
        }
        using (var xmlReader = XmlReader.Create(r, settings))
        {
          return serializer.Deserialize(xmlReader) as T;
        }
      }
      catch (Exception ex)
      {
        Error(ex);
      }
      return null;
    }

    #region IErrorReporter Members

    public event ContainingEventHandler<Exception> OnError;

    protected void Error(Exception e)
    {
      CSU.Call(this, OnError, e);
    }

    #endregion

    private void validationEvent(object sender, ValidationEventArgs e)
    {
      Error(new Exception(getErrorMessage(e)));
    }

    private string getErrorMessage(ValidationEventArgs e)
    {
      if (e == null)
      {
        return string.Empty;
      }
      // Produces the message followed by lines such as "File: <source>", "Line: 3" and "Column:
      // 15", separated by Environment.NewLine.
      return string.Format("{1}{0}File: {2}{0}Line: {3}{0}Column: {4}",
        Environment.NewLine, e.Message,
        e.Exception.SourceUri,
        e.Exception.LineNumber, e.Exception.LinePosition);
    }


    private XmlSerializer serializer
    {
      get
      {
        if (_serializer == null)
        {
          _serializer = new XmlSerializer(typeof(T));
        }
        return _serializer;
      }
    }

  }
}
