/*
 * Declares a generic event delegate taking a sender plus typed arguments, and an interface
 * exposing an error event that carries an Exception.
 */
using System;

namespace DRAREREX.Misc
{
    public delegate void ContainingEventHandler<T>(object sender, ContainingEventArgs<T> e);

    public interface IErrorReporter
    {
        event ContainingEventHandler<Exception> OnError;
    }
}
