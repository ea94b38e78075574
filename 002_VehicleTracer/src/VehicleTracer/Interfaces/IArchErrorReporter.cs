/*
 * Shows an error text raised while opening archive video.
 */
namespace VehicleTracer.Interfaces
{
    public interface IArchErrorReporter
    {
        void ShowVideoArchError(string errorText);
    }
}
