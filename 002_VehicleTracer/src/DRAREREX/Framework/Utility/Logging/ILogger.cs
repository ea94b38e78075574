/*
 * Defines a logging contract with a configuration step that takes a config file path, then five
 * severity levels, each taking an entry object alone or together with an exception.
 */
namespace DRAREREX.Framework.Utility.Logging
{
	using System;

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
