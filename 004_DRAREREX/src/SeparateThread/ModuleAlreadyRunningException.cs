using System;

namespace DRAREREX.SeparateThread
{
    /// <summary>
    /// Thrown from an iteration to end a running worker so that it can start again anew.
    /// </summary>
    public class ModuleAlreadyRunningException : Exception
    {
    }
}
