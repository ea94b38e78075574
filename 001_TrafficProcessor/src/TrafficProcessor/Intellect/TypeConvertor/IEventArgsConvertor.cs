/*
 * Contract that converts a general EventArgs into a Msg from DRAREREX.Misc.
 */
using System;

using DRAREREX.Misc;

namespace TrafficProcessor.Intellect.TypeConvertor
{
    internal interface IEventArgsConvertor
    {
        Msg ToMsg(EventArgs args);
    }
}
