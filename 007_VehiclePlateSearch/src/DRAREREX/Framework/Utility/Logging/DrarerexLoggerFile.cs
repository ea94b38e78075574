/*
 * Wraps a log4net rolling file appender behind ILogger, with one repository and logger per logger
 * name and a message pattern per level. ConversionLogPattern keeps a pattern for each level and
 * falls back to a default. Every logging call takes lockLogging, switches the shared appender
 * layout to that level's pattern, makes sure the repository is configured with the appender, and
 * only then writes. This keeps the pattern change and the write together when several threads log.
 * Configure can instead load an XML configuration file, which log4net watches for changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;

namespace DRAREREX.Framework.Utility.Logging
{
  /// <summary>
  ///   Format message conversion for a specific message level
  /// </summary>
  internal class ConversionLogPattern
  {
    /// <summary>
    /// Keyed by log4net level name: "DEBUG", "INFO", "WARN", "ERROR" or "FATAL".
    /// </summary>
    private Dictionary<string, string> ConversionPattern = new Dictionary<string, string>();

    /// <summary>
    /// Pattern used for any level that has no entry of its own.
    /// </summary>
    public string Default;

    public ConversionLogPattern(string DefaultConversion)
    {
      Default = DefaultConversion;
    }

    public string Debug
    {
      get { return GetConversionPattern("DEBUG"); }
      set { SetConversionPattern("DEBUG", value); }
    }

    public string Info
    {
      get { return GetConversionPattern("INFO"); }
      set { SetConversionPattern("INFO", value); }
    }

    public string Warning
    {
      get { return GetConversionPattern("WARN"); }
      set { SetConversionPattern("WARN", value); }
    }

    public string Error
    {
      get { return GetConversionPattern("ERROR"); }
      set { SetConversionPattern("ERROR", value); }
    }

    public string Fatal
    {
      get { return GetConversionPattern("FATAL"); }
      set { SetConversionPattern("FATAL", value); }
    }

    private string GetConversionPattern(string pattern)
    {
      // An absent or empty entry falls back to Default: with only Debug set, Info returns Default.
      string result = Default;
      if (ConversionPattern.ContainsKey(pattern) && !string.IsNullOrEmpty(ConversionPattern[pattern]))
      {
        return ConversionPattern[pattern];
      }

      return result;
    }

    private void SetConversionPattern(string pattern, string value)
    {
      // Empty patterns are rejected, so this path never stores an empty entry.
      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentException();
      }

      ConversionPattern[pattern] = value;
    }
  }

  /// <summary>
  ///   Logger used Log4net component. It will write in file, which rolling.
  /// </summary>
  internal class Log4NetRollingFile : ILogger
  {
    /// <summary>
    ///   Name of configure file
    /// </summary>
    public string ConfigureFile
    {
      get { return m_ConfigFile; }
    }

    /// <summary>
    ///   Name of this logger
    /// </summary>
    public string NameLogger
    {
      get { return m_NameLogger; }
    }

    /// <summary>
    ///   Specifies the current log file
    /// </summary>
    public string LogFileName
    {
      get { return m_appender.File; }

      set
      {
        if (string.IsNullOrEmpty(value))
        {
          throw new ArgumentException();
        }

        // The extension is appended here, so "app" becomes "app.LOG". ActivateOptions makes the
        // appender switch to the new file.
        m_appender.File = value + ExtFile;
        m_appender.ActivateOptions();
      }
    }

    /// <summary>
    ///   Gets or sets the maximum size, in bytes, that the output file is allowed to reach before being rolled over to
    ///   backup files.
    /// </summary>
    public long MaxFileSize
    {
      get { return m_appender.MaxFileSize; }

      set
      {
        // Zero is allowed; only negative sizes are rejected.
        if (value < 0)
        {
          throw new ArgumentException();
        }

        m_appender.MaxFileSize = value;
        m_appender.ActivateOptions();
      }
    }

    /// <summary>
    ///   Gets the value of property conversion pattern
    /// </summary>
    public string ConversionPattern
    {
      get
      {
        // The type check is exact, so a layout derived from PatternLayout counts as not a pattern
        // layout: the getter returns empty and the setter throws.
        if (m_appender.Layout.GetType() == typeof(PatternLayout))
        {
          return (m_appender.Layout as PatternLayout).ConversionPattern;
        }

        return string.Empty;
      }

      set
      {
        if (string.IsNullOrEmpty(value))
        {
          throw new ArgumentException();
        }

        // The layout is reactivated so the next event uses the new pattern. Every logging method
        // goes through this setter.
        if (m_appender.Layout.GetType() == typeof(PatternLayout))
        {
          (m_appender.Layout as PatternLayout).ConversionPattern = value;
          (m_appender.Layout as PatternLayout).ActivateOptions();
        }
        else
        {
          throw new ArgumentException();
        }
      }
    }

    /// <summary>
    ///   Write information about host and program
    /// </summary>
    public void WriteInfo()
    {
      Assembly a = Assembly.GetExecutingAssembly();
      Module m = a.GetModules()[0];
      // Index 0 is the newline, so each {0} in the format starts a new line.
      object[] args =
      {
        Environment.NewLine, Environment.OSVersion.VersionString, Environment.OSVersion.Version, Environment.ProcessorCount,
        Environment.WorkingSet, Environment.MachineName, Environment.UserName, m.FullyQualifiedName, a.FullName
      };
      string str = string.Format("Platform: [ {1} ({2}) ] Process Count: {3} WorkingSet: {4}" +
                                 "{0}Computer: {5} User: {6}{0}Module: {7}{0}Info: {8}", args);

      //Define border
      string border = "";

      // The counter restarts wherever a newline begins, so the border grows to about the length of
      // the longest line in str rather than the whole text.
      int borderInc = 0;
      int length = 0;
      for (int i = 0; i < str.Length; i++)
      {
        length++;
        if (borderInc < length)
        {
          border += "=";
          borderInc = length;
        }

        if (str.Length > (i + Environment.NewLine.Length) && str.IndexOf(Environment.NewLine, i, Environment.NewLine.Length) == i)
        {
          length = 0;
        }
      }

      // Info's pattern is swapped to bare "%m", so the banner is written without the thread and
      // time prefix; the previous pattern is restored afterwards.
      string saveCnv = conversion.Info;
      conversion.Info = "%m";
      Info(string.Format("{0}{1}{2}{1}{0}", border, Environment.NewLine, str));
      conversion.Info = saveCnv;
    }

    private void CreateLogging()
    {
      ILoggerRepository repo;
      try
      {
        // GetRepository throws LogException when no repository has this name. The first logger
        // with a name creates the repository, and later ones reuse it.
        repo = LogManager.GetRepository(NameLogger);
      }
      catch (LogException)
      {
        repo = LogManager.CreateRepository(NameLogger);
      }

      m_logger = LogManager.GetLogger(repo.Name, NameLogger);

      m_appender.AppendToFile = true;
      // Uses the same naming as LogFileName: the logger name plus ".LOG".
      m_appender.File = string.Format("{0}.LOG", NameLogger);

      m_appender.StaticLogFileName = true;

      // setting new values
      m_appender.MaximumFileSize = "5MB";
      m_appender.MaxSizeRollBackups = 10;
      m_appender.CountDirection = -1;
      m_appender.RollingStyle = RollingFileAppender.RollingMode.Date;
      m_appender.Name = "RollingAppender";

      // The layout starts with Default. Info keeps that pattern, so Info lines lack the %p level
      // name that the other four levels print: "[%t %d] text" versus "[%t %d] ERROR text".
      m_appender.Layout = new PatternLayout(conversion.Default);
      conversion.Debug = conversion.Warning = conversion.Error = conversion.Fatal = "[%t %d] %p %m";
    }

    public Log4NetRollingFile(string nameLogger)
    {
      // The name is stored first because CreateLogging uses it for the repository, the logger and
      // the file name.
      m_NameLogger = nameLogger;
      CreateLogging();
    }

    #region Configure logger

    /// <summary>
    ///   Ensures that the repository is configured
    /// </summary>
    public void ReConfigure()
    {
      lock (lockLogging)
      {
        // Configures only once per repository, and later calls return at once. The appender is
        // first activated here, on the first logging call.
        if (m_logger.Logger.Repository.Configured)
        {
          return;
        }

        m_appender.ActivateOptions();
        // Attaches this appender to the repository.
        BasicConfigurator.Configure(m_logger.Logger.Repository, m_appender);
      }
    }

    /// <summary>
    ///   Configures the log4net system  based on the application's configuration settings.
    /// </summary>
    /// <param name="configFile">Specified configure file</param>
    public void Configure(string configFile)
    {
      // A null or empty argument keeps the previous file, initially "itvlog.xml". A file that does
      // not exist leaves the configuration unchanged.
      if (!string.IsNullOrEmpty(configFile))
      {
        m_ConfigFile = configFile;
      }

      if (!string.IsNullOrEmpty(m_ConfigFile) && File.Exists(m_ConfigFile))
      {
        XmlConfigurator.ConfigureAndWatch(m_logger.Logger.Repository, new FileInfo(m_ConfigFile));
      }
    }
    #endregion

    #region Logging methods

    // writes debug event
    public void Debug(object logEntry)
    {
      lock (lockLogging)
      {
        // The lock covers both the pattern change and the write because the layout is shared by
        // all levels. ReConfigure's lock on the same object is re-entered by the same thread.
        ConversionPattern = conversion.Debug;
        ReConfigure();
        m_logger.Debug(logEntry);
      }
    }

    // writes debug event
    public void Debug(Exception t, object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Debug;
        ReConfigure();
        m_logger.Debug(logEntry + Environment.NewLine, t);
      }
    }

    // writes info event
    public void Info(object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Info;
        ReConfigure();
          m_logger.Info(logEntry + Environment.NewLine);
      }
    }

    // writes info event
    public void Info(Exception t, object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Info;
        ReConfigure();
        m_logger.Info(logEntry + Environment.NewLine, t);
      }
    }

    // writes warn event
    public void Warn(object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Warning;
        ReConfigure();
        m_logger.Warn(logEntry + Environment.NewLine);
      }
    }

    // writes warn event
    public void Warn(Exception t, object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Warning;
        ReConfigure();
        m_logger.Warn(logEntry + Environment.NewLine, t);
      }
    }

    // writes error event
    public void Error(object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Error;
        ReConfigure();
        m_logger.Error(logEntry + Environment.NewLine);
      }
    }

    // writes error event
    public void Error(Exception t, object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Error;
        ReConfigure();
        m_logger.Error(logEntry + Environment.NewLine, t);
      }
    }

    // writes fatal event
    public void Fatal(object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Fatal;
        ReConfigure();
        m_logger.Fatal(logEntry + Environment.NewLine);
      }
    }

    // writes fatal event
    public void Fatal(Exception t, object logEntry)
    {
      lock (lockLogging)
      {
        ConversionPattern = conversion.Fatal;
        ReConfigure();
        m_logger.Fatal(logEntry + Environment.NewLine, t);
      }
    }
    #endregion

    private ILog m_logger;
    /// <summary>
    /// One appender per instance, set up in CreateLogging and activated lazily by ReConfigure.
    /// </summary>
    private RollingFileAppender m_appender = new RollingFileAppender();
    private const string ExtFile = ".LOG";
    private string m_ConfigFile = "itvlog.xml";
    private string m_NameLogger;
    private object lockLogging = new object();
    /// <summary>
    /// Public so callers can replace per-level patterns; the default pattern has no level name.
    /// </summary>
    public ConversionLogPattern conversion = new ConversionLogPattern("[%t %d] %m");
  }
}
