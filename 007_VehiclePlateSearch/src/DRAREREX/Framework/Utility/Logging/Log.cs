/*
 * Every method formats its arguments with string.Format and forwards the text, along with any
 * exception, to the matching level of one shared logger, so calling code needs no logger instance.
 */
using System;

namespace DRAREREX.Framework.Utility.Logging
{
  /// <summary>
  /// Static facade over one rolling logger named "DRAREREX", created on first use.
  /// </summary>
  public static class Log
  {
    static ILogger _logger;

    static Log()
    {
      // The name sets the repository, the logger and the log file "DRAREREX.LOG".
      _logger = new Log4NetRollingFile("DRAREREX");
    }

    public static void Debug(string format, params object[] args)
    {
      // Braces in format must be doubled because string.Format parses it even without args:
      // Debug("{x}") throws FormatException.
      _logger.Debug(string.Format(format, args));
    }

    public static void Debug(Exception e, string format, params object[] args)
    {
      _logger.Debug(e, string.Format(format, args));
    }

    public static void Info(string format, params object[] args)
    {
      _logger.Info(string.Format(format, args));
    }

    public static void Info(Exception e, string format, params object[] args)
    {
      _logger.Info(e, string.Format(format, args));
    }

    public static void Warn(string format, params object[] args)
    {
      _logger.Warn(string.Format(format, args));
    }

    public static void Warn(Exception e, string format, params object[] args)
    {
      _logger.Warn(e, string.Format(format, args));
    }

    public static void Error(string format, params object[] args)
    {
      _logger.Error(string.Format(format, args));
    }

    public static void Error(Exception e, string format, params object[] args)
    {
      _logger.Error(e, string.Format(format, args));
    }

    public static void Fatal(string format, params object[] args)
    {
      _logger.Fatal(string.Format(format, args));
    }

    public static void Fatal(Exception e, string format, params object[] args)
    {
      _logger.Fatal(e, string.Format(format, args));
    }
  }
}
