/*
 * Singleton that writes user-prefixed lines to a rolling log named after the executable path, so
 * the file is that path plus ".LOG".
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Misc;

namespace DRAREREX.Logger
{
  internal class Logger : DRAREREXNotification<ILoggerEvents>, ILoggerEvents
  {
    private Logger()
    {
      // Setup failures are swallowed. If construction fails, _logger stays null and WriteLine does
      // nothing.
      try
      {
        _logger = new Log4NetRollingFile(Application.ExecutablePath);
        // DebugLogSize is scaled by 1048576, so a value of 2 gives 2097152 bytes.
        _logger.MaxFileSize = IntellectConstants.DebugLogSize * MAX_LOG_FILE;
        _logger.WriteInfo();
      }
      catch (Exception)
      {
      }
    }

    public static Logger Instance
    {
      get { return _instance; }
    }

    public string UserName { get; set; }

    public void WriteLine(string message)
    {
      if (_logger != null)
      {
        // A null UserName gives lines that start with ": ".
        _logger.Info(UserName + ": " + message);
      }
    }

    private static Logger _instance = new Logger();
    private Log4NetRollingFile _logger;
    private const int MAX_LOG_FILE = 1048576;
  }
}
