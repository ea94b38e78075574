/*
 * Exposes an OnError event whose arguments are typed by System.Exception.
 */
namespace DRAREREX.Misc
{

    public interface IErrorReporter
    {
        event ContainingEventHandler<System.Exception> OnError;
    }
}
