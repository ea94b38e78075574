/*
 * Factory contract that turns a field name plus values into Filter objects. It covers a single
 * value, a range, a min/max pair, a source string split on the given separators, and a list of
 * objects. The string and list results are combined with an AND or OR FieldCompareOperation.
 * Overloads add a TypeTextSearch matching mode, an isSearchEmpty flag, and an addIsNull flag.
 */
using System.Collections.Generic;

using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Misc.Database.Interface;

namespace VehiclePlateSearch.Misc;

public interface IFilterCreator
{
    Filter CreateFilter(string filterName, object value);
    Filter CreateRangeFilter(string filterName, object min, object max);
    Filter CreateMinMaxFilter(string filterName, object min, object max);
    Filter CreateFilterFromString(
        string filterName,
        string src,
        string[] splitters,
        FieldCompareOperation operation);
    Filter CreateFilterFromString(
        string filterName,
        string src,
        string[] splitters,
        FieldCompareOperation operation,
        TypeTextSearch typeTextSearch);
    /// <summary>
    /// Fullest string overload: each shorter CreateFilterFromString takes a leading prefix of these
    /// parameters.
    /// </summary>
    Filter CreateFilterFromString(
        string filterName, string src,
        string[] splitters,
        FieldCompareOperation operation,
        TypeTextSearch typeTextSearch,
        bool isSearchEmpty);
    Filter CreateFilterFromList(
        string filterName,
        List<object> lstObject,
        FieldCompareOperation operation);
    /// <summary>
    /// Adds an addIsNull flag to the list form; the other list overload takes a TypeTextSearch mode
    /// instead.
    /// </summary>
    Filter CreateFilterFromList(
        string filterName,
        List<object> lstObject,
        FieldCompareOperation operation,
        bool addIsNull);
    Filter CreateFilterFromList(
        string filterName,
        List<object> lstObject,
        FieldCompareOperation operation,
        TypeTextSearch typeTextSearch);
}
