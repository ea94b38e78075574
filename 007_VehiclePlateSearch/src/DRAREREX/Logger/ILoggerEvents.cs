/*
 * Single-method sink that receives output one string line at a time.
 */
namespace DRAREREX.Logger;

internal interface ILoggerEvents
{
    void WriteLine(string message);
}
