/*
 * Generic event delegate taking a sender and ContainingEventArgs typed by T.
 */
namespace DRAREREX.Misc
{
    public delegate void ContainingEventHandler<T>(object sender, ContainingEventArgs<T> e);
}
