/*
 * Saves a tracer message filter under a string id, reporting success, and loads it back by id.
 */
namespace VehicleTracer
{
    using System;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Entities;

    internal interface IFilterSaver
    {
        Boolean Save(String id, Filter<ITracerMessage> filter);
        Filter<ITracerMessage> Load(String id);
    }
}
