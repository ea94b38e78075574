using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Appender;
using log4net.Repository;
using log4net.Repository.Hierarchy;

namespace VehiclePlateSearch
{
    public enum LogLevel
    {
        Off,
        Fatal,
        Error,
        Warn,
        Info,
        Debug,
        Trace
    }

    public static class Log
    {
        public static bool _isQuiet = false;
        public static ILog log_instance = null;
        static Log()
        {           
            log4Config();
        }

        public static void Attach(string logName)
        {
            Logger log = (Logger)log_instance.Logger;
            log.RemoveAppender("LogFileAppender");
            RollingFileAppender appender = new RollingFileAppender();
            Repository(appender);

            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date %level %message%n";
            patternLayout.ActivateOptions();
            appender.Layout = patternLayout;
            appender.File = logName;
            appender.Name = "LogFileAppender";           
            appender.ActivateOptions();
            log.AddAppender(appender);
        }
        private static void log4Config()
        {

            TraceAppender tracer = new TraceAppender();
            Repository(tracer);
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date %level %message%n";
        
            patternLayout.ActivateOptions();
            tracer.Layout = patternLayout;
            tracer.ActivateOptions();
            Logger log = (Logger)LogManager.GetLogger(Assembly.GetExecutingAssembly(), "PlateSearch").Logger;
            log.Level = log4net.Core.Level.Debug;
            log.AddAppender(tracer);
        }

        private static void Repository(IAppender appr)
        {           
            ILoggerRepository rep = LogManager.CreateRepository(appr.Name ?? appr.GetType().Name);
            log_instance = LogManager.GetLogger(Assembly.GetExecutingAssembly(), "PlateSearch");
            BasicConfigurator.Configure(rep, appr);
        }

        private static string seq(LogLevel level, object message)
        {
            return String.Format("{0} {1}", level, message != null? message.ToString() : string.Empty).Trim();
        }

        public static void SetLevel(LogLevel level)
        {
            Logger log = (Logger)log_instance.Logger;
            switch (level)
            {
                case LogLevel.Off:
                    log.Level = log4net.Core.Level.Off;
                    break;
                case LogLevel.Fatal:
                    log.Level = log4net.Core.Level.Fatal;
                    break;
                case LogLevel.Error:
                    log.Level = log4net.Core.Level.Error;
                    break;
                case LogLevel.Warn:
                    log.Level = log4net.Core.Level.Warn;
                    break;
                case LogLevel.Info:
                    log.Level = log4net.Core.Level.Info;
                    break;
                case LogLevel.Debug:
                     log.Level = log4net.Core.Level.Debug;
                    break;
                case LogLevel.Trace:
                    log.Level = log4net.Core.Level.Trace;
                    break;
            }
            
        }

        public static void Trace(object o)
        {
#if DEBUG
            log_instance.Debug(seq(LogLevel.Trace, o));
#endif
        }
        public static void Trace(string format, params object[] args)
        {
#if DEBUG
            log_instance.DebugFormat(seq(LogLevel.Trace, format), args);
#endif
        }
        public static void Debug(object o)
        {
            if (_isQuiet) return;
            log_instance.Debug(seq(LogLevel.Debug, o));
        }
        public static void Debug(string format, params object[] args)
        {
            if (_isQuiet) return;
            log_instance.DebugFormat(seq(LogLevel.Debug, format), args);
        }
        public static void Info(object o)
        {
            if (_isQuiet) return;
            log_instance.Info(seq(LogLevel.Info, o));
        }
        public static void Info(string format, params object[] args)
        {
            if (_isQuiet) return;
            log_instance.InfoFormat(seq(LogLevel.Info, format), args);
        }

        public static void Error(object o)
        {
            if (_isQuiet) return;
            log_instance.Error(seq(LogLevel.Error, o));
        }
        public static void Error(string format, params object[] args)
        {
            if (_isQuiet) return;
            log_instance.ErrorFormat(seq(LogLevel.Error, format), args);
        }
        public static void Warn(object o)
        {
            if (_isQuiet) return;
            log_instance.Warn(seq(LogLevel.Warn, o));
        }
        public static void Warn(string format, params object[] args)
        {
            if (_isQuiet) return;
            log_instance.WarnFormat(seq(LogLevel.Warn, format), args);
        }
        public static void Fatal(object o)
        {
            if (_isQuiet) return;
            log_instance.Fatal(seq(LogLevel.Fatal, o));
        }
        public static void Fatal(string format, params object[] args)
        {
            if (_isQuiet) return;
            log_instance.FatalFormat(seq(LogLevel.Fatal, format), args);
        }        
    }
}
