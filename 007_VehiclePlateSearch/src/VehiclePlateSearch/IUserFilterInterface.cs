/*
 * Resettable source of filters that builds its Filter through the IFilterCreator factory it is
 * given.
 */
using DRAREREX.Misc.Database.Implementation;

using VehiclePlateSearch.Details;
using VehiclePlateSearch.Misc;

using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch;

internal interface IUserFilterInterface : IResetable
{
    Filter CreateFilter(IFilterCreator filterCreator);
}
