using System;
using System.IO;

namespace DRAREREX.Serialization
{
  /// <summary>
  /// Сериализация/десериализация в файл
  /// </summary>
  public class XmlFileSerializer<T> : XmlValidatingSerializer<T>, ISerializer<T>
    where T : class, new()
  {
    private readonly string _fileName;

    /// <summary>
    /// No schema, so the file is read without validation.
    /// </summary>
    public XmlFileSerializer(string fileName) : this(fileName, null)
    {
    }

    public XmlFileSerializer(string fileName, string schemaName)
      : base(schemaName)
    {
      _fileName = fileName;
    }

    /// <summary>
    /// Сериализовать
    /// </summary>
    /// <param name="value">Что записать</param>
    /// <returns>true - если сериализация прошла успешно,
    /// false - иначе</returns>
    public bool Serialize(T value)
    {
      try
      {
        // StreamWriter overwrites an existing file; errors opening it are reported through
        // OnError, not thrown.
        using (var sw = new StreamWriter(_fileName))
        {
          // A failed write still returns false after the writer is disposed.
          return Serialize(sw, value);
        }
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
    /// <returns>Прочитанное из файла значение</returns>
    public T Deserialize()
    {
      try
      {
        // A missing or locked file is reported through OnError and gives null.
        using (var sw = new StreamReader(_fileName))
        {
          return Deserialize(sw);
        }
      }
      catch (Exception ex)
      {
        Error(ex);
      }

      return null;
    }
  }
}
