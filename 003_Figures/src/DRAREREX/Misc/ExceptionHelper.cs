/*
 * Flattens exception chains: it collects messages from outermost to innermost, each ending with a
 * newline, and either returns or traces them. It also reaches the innermost exception.
 */
using System;
using System.Diagnostics;

namespace DRAREREX.Misc
{
  public static class ExceptionHelper
  {
    /// <summary>
    /// Рекурсивно получить сообщения вместе со всеми внутренними формулировками
    /// </summary>
    public static string ToString(Exception ex)
    {
      string message = string.Empty;
      for (; ex != null; ex = ex.InnerException)
      {
        message += ex.Message + Environment.NewLine;
      }
      return message;
    }

    public static void Trace(Exception ex)
    {
      System.Diagnostics.Trace.TraceError(ToString(ex));
    }

    public static Exception InnerException(Exception ex)
    {
      // ex must not be null; with no inner exception, ex itself is returned.
      for (; ex.InnerException != null; ex = ex.InnerException)
      {
      }
      return ex;
    }

  }
}
