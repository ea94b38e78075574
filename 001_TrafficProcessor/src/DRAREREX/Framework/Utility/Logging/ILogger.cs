/*
 * Declares a leveled logger that is configured from a file. Debug, Info, Warn, Error and Fatal
 * each take an entry object, either alone or together with an exception.
 */
using System;

namespace DRAREREX.Framework.Utility.Logging
{
    interface ILogger
    {
        void Configure(string configFile);

        void Debug(object logEntry);
        void Debug(Exception t, object logEntry);

        void Info(object logEntry);
        void Info(Exception t, object logEntry);

        void Warn(object logEntry);
        void Warn(Exception t, object logEntry);

        void Error(object logEntry);
        void Error(Exception t, object logEntry);

        void Fatal(object logEntry);
        void Fatal(Exception t, object logEntry);
    }
}
