/*
 * Declares a processor bound to one Type that maps an object to T.
 */
using System;

namespace DRAREREX.Misc
{
    public interface ITypeProcessor<T>
    {
        T Process( object o );

		Type Type { get; }
    }
}
