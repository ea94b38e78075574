using System;

namespace DRAREREX.Misc
{
  /// <summary>
  /// Класс-оболочка для передачи параметров в обработчики событий
  /// </summary>
  /// <typeparam name="T">Тип параметра</typeparam>
  public class ContainingEventArgs<T> : EventArgs
  {
    public ContainingEventArgs(T data)
    {
      Data = data;
    }

    /// <summary>
    /// Параметр обработчика
    /// </summary>
    public T Data { get; private set; }

    /// <summary>
    /// Конвертировать к строке
    /// </summary>
    public override string ToString()
    {
      // Throws NullReferenceException when Data is null.
      return Data.ToString();
    }
  }
}
