/*
 * Wraps a callback taking T as a type processor keyed by ContainingEventArgs<T>, so Process
 * unwraps the event's Data for the callback and returns null.
 */
using System;

namespace DRAREREX.Misc
{
    public class CEAProcessor<T> : ITypeProcessor, ITypeProcessor<object>
    {
        public delegate void ProcessDelegate(T obj);

        private ProcessDelegate ProcessFunc;
        public CEAProcessor(ProcessDelegate process)
        {
            ProcessFunc = process;
        }

        public object Process(object o)
        {
            // The argument must be a ContainingEventArgs<T>; any other object makes the as-cast
            // null and the Data access throw.
            ProcessFunc.Invoke((o as ContainingEventArgs<T>).Data);
            return null;
        }

        public Type Type
        {
            get
            {
                return typeof(ContainingEventArgs<T>);
            }
        }
    }
}
