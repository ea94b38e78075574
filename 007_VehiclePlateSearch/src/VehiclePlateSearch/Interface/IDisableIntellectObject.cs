/*
 * Extends IIntellectObject with a read-only Date timestamp.
 */
using System;

namespace VehiclePlateSearch.Interface;

internal interface IDisableIntellectObject : IIntellectObject
{
    DateTime Date { get; }
}
