/*
 * Holds an object's type and id as strings, set by the constructor and exposed through
 * IObjectInfo.
 */
namespace VehicleTracer.Implementation
{
  using System;
  using DRAREREX.Misc;
  using VehicleTracer;
  using VehicleTracer.Interfaces;

  class ObjectInfo : IObjectInfo
  {
    public ObjectInfo(string type, string id)
    {
      Type = type;
      Id = id;
    }

    public string Id { get; protected set; }
    public string Type { get; protected set; }
  }
}
