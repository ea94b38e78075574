/*
 * A single, eagerly created instance forwards each WriteLine to every listener enumerated from its
 * DRAREREXNotification base, in enumeration order, on the calling thread.
 */
using DRAREREX.Misc;

namespace DRAREREX.Logger
{
    /// <summary>
    /// Forwards log lines to every registered listener.
    /// </summary>
    internal class Logger : DRAREREXNotification<ILoggerEvents>, ILoggerEvents
    {
        private static Logger _instance = new Logger();

        public static Logger Instance
        {
            get
            {
                return _instance;
            }
        }

        public void WriteLine(string message)
        {
            foreach (ILoggerEvents listener in this)
                listener.WriteLine(message);
        }
    }
}
