/*
 * Logging contract with a Configure call that takes a config file path, plus five severity levels,
 * each accepting either an entry alone or an exception with an entry.
 */
using System;

namespace DRAREREX.Framework.Utility.Logging;

internal interface ILogger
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
