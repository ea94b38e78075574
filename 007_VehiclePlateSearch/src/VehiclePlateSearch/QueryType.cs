/*
 * Query categories with explicit codes, where 0 is UNKNOWN, followed by plates, events and
 * contacts.
 */
namespace VehiclePlateSearch;

public enum QueryType
{
    UNKNOWN = 0,
    PLATES = 1,
    EVENTS = 2,
    CONTACTS = 3
}
