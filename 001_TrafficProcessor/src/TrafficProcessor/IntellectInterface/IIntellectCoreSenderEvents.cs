/*
 * Receiving side: a method whose signature matches EventHandler, so it can subscribe.
 */
using System;

namespace TrafficProcessor.IntellectInterface
{
    internal interface IIntellectCoreSenderEvents
    {
        void OnCompleteData(object sender, EventArgs args);
    }
}
