/*
 * Read-only object identity made of a Guid Id plus Name, IntellectId and IntellectType strings.
 */
using System;

namespace VehiclePlateSearch.Interface;

public interface IIntellectObject
{
    Guid Id { get; }
    string Name { get; }
    string IntellectId { get; }
    string IntellectType { get; }
}
