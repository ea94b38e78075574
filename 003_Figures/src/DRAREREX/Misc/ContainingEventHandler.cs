namespace DRAREREX.Misc
{
  /// <summary>
  /// Класс-указатель на обработчик события с передачей параметров
  /// </summary>
  /// <typeparam name="T">Тип параметра</typeparam>
  /// <param name="sender">Объект, вызвавший событие</param>
  /// <param name="argument">
  /// Параметры, переданные при вызове события
  /// </param>
  public delegate void ContainingEventHandler<T>(object sender,
                                                 ContainingEventArgs<T> argument);
}
