/*
 * Text matching modes: Equals is 0, and the implicit values make Like 1 and FullTextSearch 2.
 */
namespace VehiclePlateSearch.Misc;

public enum TypeTextSearch
{
    Equals = 0,
    Like,
    FullTextSearch
}
