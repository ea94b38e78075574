/*
 * Contract exposing a single plain EventHandler event, OnCompleteData.
 */
using System;

namespace TrafficProcessor.IntellectInterface
{
    interface IIntellectCoreSender
    {
        event EventHandler OnCompleteData;
    }
}
