/*
 * Declares a sink that accepts one line of log text.
 */
namespace DRAREREX.Logger
{
    interface ILoggerEvents
    {
        void WriteLine(string message);
    }
}
