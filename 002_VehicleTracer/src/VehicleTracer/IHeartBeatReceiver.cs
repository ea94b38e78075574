/*
 * Tracks heartbeats per key: keys connect and disconnect, beats are reported, and events signal a
 * missed or restored beat for a key.
 */
namespace VehicleTracer
{
    using System;
    using DRAREREX.Misc;

    interface IHeartBeatReceiver<TKey> : IDisposable
    {
        void Connect(TKey key);
        void Disconnect(TKey key);
        void Beat(TKey key);
        void Clear();

        event ContainingEventHandler<TKey> OnBeatMissed;
        event ContainingEventHandler<TKey> OnBeatRestored;
    }
}
