using System;
using System.ComponentModel;

namespace DRAREREX.Misc
{
  public static class CSU
  {
    #region Event calls

    /// <summary>
    /// Вызов события без параметров
    /// </summary>
    /// <param name="sender">Объект, вызывающий событие</param>
    /// <param name="handler">Обработчик события</param>
    public static void Call(object sender, EventHandler handler)
    {
      // Call with a null handler does nothing, so events without subscribers need no check at the
      // call site.
      Call(sender, handler, EventArgs.Empty);
    }

    /// <summary>
    /// Вызов события с параметрами
    /// </summary>
    /// <param name="sender">Объект, вызывающий событие</param>
    /// <param name="handler">Обработчик события</param>
    /// <param name="argument">Параметры, передаваемые при вызове обработчика</param>
    public static void Call(object sender, EventHandler handler,
                            EventArgs argument)
    {
      if (handler != null)
        handler.Invoke(sender, argument);
    }

    /// <summary>
    /// Вызов события с параметрами
    /// </summary>
    /// <typeparam name="T">Тип параметров,
    /// передаваемых при вызове обработчика</typeparam>
    /// <param name="sender">Объект, вызывающий событие</param>
    /// <param name="handler">Обработчик события</param>
    /// <param name="argument">Параметры, передаваемые при вызове обработчика</param>
    public static void Call<T>(object sender, EventHandler<T> handler,
                               T argument) where T : EventArgs
    {
      if (handler != null)
        handler.Invoke(sender, argument);
    }

    /// <summary>
    /// Вызов события с параметрами
    /// </summary>
    /// <typeparam name="T">Тип параметров,
    /// передаваемых при вызове обработчика</typeparam>
    /// <param name="sender">Объект, вызывающий событие</param>
    /// <param name="handler">Обработчик события</param>
    /// <param name="argument">Параметры, передаваемые при вызове обработчика</param>
    public static void Call<T>(object sender, ContainingEventHandler<T> handler,
                               T argument)
    {
      // Wraps the argument in ContainingEventArgs, so callers pass the bare value.
      if (handler != null)
        handler.Invoke(sender, new ContainingEventArgs<T>(argument));
    }

    #endregion

    #region Asynchronous call

    /// <summary>
    /// Асинхронный вызов события
    /// </summary>
    /// <typeparam name="T">Тип параметров,
    /// передаваемых при вызове обработчика</typeparam>
    /// <param name="del">Обработчик события</param>
    /// <param name="param">Параметр, передаваемый в обработчик события</param>
    public static void BeginInvoke<T>(Action<T> del, T param)
    {
      // Cast to ISynchronizeInvoke picks the overload that looks for a marshalling target.
      BeginInvoke((ISynchronizeInvoke)null, del, param);
    }

    public static void BeginInvoke(Action del)
    {
      DoBeginInvoke(null, del, null);
    }

    public static void BeginInvoke(ISynchronizeInvoke synchronize, Action del)
    {
      DoBeginInvoke(synchronize, del, null);
    }

    public static void BeginInvoke<T>(ISynchronizeInvoke synchronize,
                                      Action<T> del, T param)
    {
      DoBeginInvoke(synchronize, del, new object[] { param });
    }

    public static void BeginInvoke<T1, T2>(ISynchronizeInvoke synchronize,
                                           Action<T1, T2> del,
                                           T1 param1, T2 param2)
    {
      DoBeginInvoke(synchronize, del, new object[] { param1, param2 });
    }

    /// <summary>
    /// When no target is given, the delegate's own target is used if it is a control or other
    /// ISynchronizeInvoke.
    /// </summary>
    public static void DoBeginInvoke(ISynchronizeInvoke synchronize, Delegate del, object[] args)
    {
      if (del != null)
      {
        if (synchronize == null)
        {
          synchronize = del.Target as ISynchronizeInvoke;
        }

        // Only when marshalling is needed does the call become asynchronous; otherwise it runs
        // synchronously on the caller's thread, and exceptions from del reach the caller wrapped
        // in TargetInvocationException.
        if ((synchronize != null) && synchronize.InvokeRequired)
        {
          synchronize.BeginInvoke(del, args);
        }
        else
        {
          // A static method or a target that is not ISynchronizeInvoke always runs here,
          // synchronously.
          del.DynamicInvoke(args);
        }
      }
    }


    #endregion
  }
}
