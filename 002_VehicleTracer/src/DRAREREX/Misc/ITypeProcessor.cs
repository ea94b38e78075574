/*
 * Converts an arbitrary object to T and reports the Type it handles.
 */
namespace DRAREREX.Misc
{
    using System;

    public interface ITypeProcessor<T>
    {
        T Process(Object o);
        Type Type { get; }
    }
}
