/*
 * Looks up a Country by its country code string through an indexer.
 */
namespace VehicleTracerCommon.Interfaces
{
    public interface ICountries
    {
        Country this[string countryCode] { get; }
    }
}
