namespace DRAREREX.Misc
{
    using System;

    /// <summary>
    /// Untyped form of ITypeProcessor&lt;T&gt;.
    /// </summary>
    public interface ITypeProcessor
    {
        Object Process(Object o);
        Type Type { get; }
    }
}
