/*
 * Event arguments that carry a single value of any type. ToString forwards to the value's own
 * ToString.
 */
using System;

namespace DRAREREX.Misc
{
    public class ContainingEventArgs<T> : EventArgs
    {
        public ContainingEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }

        public override string ToString()
        {
            return Data.ToString();
        }
    }
}
