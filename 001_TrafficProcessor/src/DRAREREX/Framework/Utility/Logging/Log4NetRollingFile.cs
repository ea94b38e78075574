/*
 * Wraps one named log4net logger and a size-rolling file appender into a small thread-safe logging
 * API. The constructor calls CreateLogging, which finds or creates a repository and logger under
 * the given name and sets up the appender with a default pattern and per-level patterns. Each
 * level method takes lockLogging, switches the one shared PatternLayout to that level's pattern,
 * calls ReConfigure to attach the appender the first time, and then writes the entry with a
 * newline added. The layout is shared by every level, so the pattern switch and the write must
 * happen under the same lock. Configure can load an XML configuration instead; after that,
 * ReConfigure sees a configured repository and does not attach the appender.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository;

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
    /// Logger writing into a size-limited rolling file through log4net.
    /// </summary>
    internal class Log4NetRollingFile : ILogger
    {
        /// <summary>
        /// Used as the repository name, the logger name and the base of the default file name.
        /// </summary>
        private string m_NameLogger;
        private ILog _logger;
        /// <summary>
        /// Held across each pattern switch and its write, so one entry cannot be written with
        /// another level's pattern.
        /// </summary>
        private object lockLogging = new object();
        private RollingFileAppender m_appender = new RollingFileAppender();
        /// <summary>
        /// Default configuration file for Configure, checked as a relative path.
        /// </summary>
        private string m_ConfigFile = "itvlog.xml";

        /// <summary>
        /// Patterns used for each logging level.
        /// </summary>
        public ConversionLogPattern conversion = new ConversionLogPattern("[%t %d] %m");

        public Log4NetRollingFile(string nameLogger)
        {
            m_NameLogger = nameLogger;
            CreateLogging();
        }

        public string ConfigureFile
        {
            get
            {
                return m_ConfigFile;
            }
        }

        public string NameLogger
        {
            get
            {
                return m_NameLogger;
            }
        }

        /// <summary>
        /// The setter adds ".LOG", so setting "Traffic" stores "Traffic.LOG", and the getter does
        /// not return the value that was set.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return m_appender.File;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException();
                m_appender.File = value + ".LOG";
                // The appender only applies the new name after ActivateOptions.
                m_appender.ActivateOptions();
            }
        }

        public long MaxFileSize
        {
            get
            {
                return m_appender.MaxFileSize;
            }
            set
            {
                // Negative sizes are rejected, but zero is accepted.
                if (value < 0L)
                    throw new ArgumentException();
                m_appender.MaxFileSize = value;
                m_appender.ActivateOptions();
            }
        }

        public string ConversionPattern
        {
            get
            {
                // The type must be exactly PatternLayout, so a subclass counts as no pattern here
                // and makes the setter throw.
                if (m_appender.Layout.GetType() == typeof(PatternLayout))
                    return ((PatternLayout)m_appender.Layout).ConversionPattern;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException();
                if (m_appender.Layout.GetType() == typeof(PatternLayout))
                {
                    PatternLayout layout = (PatternLayout)m_appender.Layout;
                    layout.ConversionPattern = value;
                    // PatternLayout only parses the new pattern when ActivateOptions is called.
                    layout.ActivateOptions();
                    return;
                }
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Writes a framed block describing the environment and the module.
        /// </summary>
        public void WriteInfo()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Module module = assembly.GetModules()[0];
            string newLine = Environment.NewLine;
            string info = string.Format(
                "Platform: [ {1} ({2}) ] Process Count: {3} WorkingSet: {4}{0}Computer: {5} User: {6}{0}Module: {7}{0}Info: {8}",
                newLine,
                Environment.OSVersion.VersionString,
                Environment.OSVersion.Version,
                Environment.ProcessorCount,
                Environment.WorkingSet,
                Environment.MachineName,
                Environment.UserName,
                module.FullyQualifiedName,
                assembly.FullName);

            // width counts the characters since the last newline match, and the border is as long
            // as the largest count, so the frame spans the longest line.
            int maxWidth = 0;
            int width = 0;
            for (int pos = 0; pos < info.Length; pos++)
            {
                width++;
                if (width > maxWidth)
                    maxWidth = width;
                if (info.Length > pos + newLine.Length && info.IndexOf(newLine, pos, newLine.Length) == pos)
                    width = 0;
            }
            string border = new string('=', maxWidth);

            // The Info pattern is briefly set to the bare message, so the framed block has no
            // thread or date prefix, and it is then restored.
            string savedPattern = conversion.Info;
            conversion.Info = "%m";
            // Builds border, newline, info, newline, border.
            Info(string.Format("{0}{1}{2}{1}{0}", border, newLine, info));
            conversion.Info = savedPattern;
        }

        private void CreateLogging()
        {
            ILoggerRepository repository;
            try
            {
                // GetRepository throws LogException when no repository has this name, so the catch
                // creates one, and instances that share a name share a repository.
                repository = LogManager.GetRepository(NameLogger);
            }
            catch (log4net.Core.LogException)
            {
                repository = LogManager.CreateRepository(NameLogger);
            }
            _logger = LogManager.GetLogger(repository.Name, NameLogger);

            // Appends to the existing file, keeps the active file name fixed and rolls on size
            // alone, so at 5MB the content goes to a single backup.
            m_appender.AppendToFile = true;
            m_appender.File = string.Format("{0}.LOG", NameLogger);
            m_appender.StaticLogFileName = true;
            m_appender.MaximumFileSize = "5MB";
            m_appender.MaxSizeRollBackups = 1;
            m_appender.CountDirection = -1;
            m_appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            m_appender.Name = "RollingAppender";
            // The layout starts with the default pattern, and each level method overwrites it
            // before writing.
            m_appender.Layout = new PatternLayout(conversion.Default);
            // These four levels add %p, the level name, while Info keeps the pattern set when
            // conversion was constructed.
            conversion.Debug = conversion.Warning = conversion.Error = conversion.Fatal = "[%t %d] %p %m";
        }

        public void ReConfigure()
        {
            lock (lockLogging)
            {
                // A repository that is already configured, by an earlier call here or by
                // Configure, is left alone, so the appender is attached at most once.
                if (_logger.Logger.Repository.Configured)
                    return;
                m_appender.ActivateOptions();
                // The lock is re-entrant, so calls from the level methods, which already hold it,
                // do not deadlock.
                BasicConfigurator.Configure(_logger.Logger.Repository, m_appender);
            }
        }

        public void Configure(string configFile)
        {
            // A null or empty argument keeps the previous file. A missing file is skipped without
            // error.
            if (!string.IsNullOrEmpty(configFile))
                m_ConfigFile = configFile;
            if (!string.IsNullOrEmpty(m_ConfigFile) && File.Exists(m_ConfigFile))
                XmlConfigurator.ConfigureAndWatch(_logger.Logger.Repository, new FileInfo(m_ConfigFile));
        }

        public void Debug(object logEntry)
        {
            lock (lockLogging)
            {
                // The pattern is set before ReConfigure and the write, so the first entry already
                // uses the level's pattern.
                ConversionPattern = conversion.Debug;
                ReConfigure();
                // The patterns shown have no %n, so the added newline is what ends each entry.
                _logger.Debug(logEntry + Environment.NewLine);
            }
        }

        public void Debug(Exception t, object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Debug;
                ReConfigure();
                // log4net renders the exception after the message.
                _logger.Debug(logEntry + Environment.NewLine, t);
            }
        }

        public void Info(object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Info;
                ReConfigure();
                _logger.Info(logEntry + Environment.NewLine);
            }
        }

        public void Info(Exception t, object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Info;
                ReConfigure();
                _logger.Info(logEntry + Environment.NewLine, t);
            }
        }

        public void Warn(object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Warning;
                ReConfigure();
                _logger.Warn(logEntry + Environment.NewLine);
            }
        }

        public void Warn(Exception t, object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Warning;
                ReConfigure();
                _logger.Warn(logEntry + Environment.NewLine, t);
            }
        }

        public void Error(object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Error;
                ReConfigure();
                _logger.Error(logEntry + Environment.NewLine);
            }
        }

        public void Error(Exception t, object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Error;
                ReConfigure();
                _logger.Error(logEntry + Environment.NewLine, t);
            }
        }

        public void Fatal(object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Fatal;
                ReConfigure();
                _logger.Fatal(logEntry + Environment.NewLine);
            }
        }

        public void Fatal(Exception t, object logEntry)
        {
            lock (lockLogging)
            {
                ConversionPattern = conversion.Fatal;
                ReConfigure();
                _logger.Fatal(logEntry + Environment.NewLine, t);
            }
        }
    }
}
