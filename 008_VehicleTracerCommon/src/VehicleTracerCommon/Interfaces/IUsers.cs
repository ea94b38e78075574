/*
 * Looks up a User by Guid through a read-only indexer.
 */
using System;

namespace VehicleTracerCommon.Interfaces
{
    public interface IUsers
    {
        User this [Guid userId] { get; }
    }
}
