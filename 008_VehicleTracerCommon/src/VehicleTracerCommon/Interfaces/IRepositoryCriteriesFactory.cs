/*
 * Returns an ICriteriaComparer for a field type, filter operation and filter values.
 */
using System;

namespace VehicleTracerCommon.Interfaces
{
    public interface IRepositoryCriteriesFactory
    {
        ICriteriaComparer GetCriteriaImpl(Type type, FilterOperation filter_operation, object[] filter_values);
    }
}
