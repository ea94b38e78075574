/*
 * Keeps a time of last beat per key in a dictionary that callers and a timer thread share, always
 * under a lock on that dictionary. The timer callback marks overdue keys and Beat clears the mark.
 * Both gather their keys under the lock and raise events only after releasing it.
 */
namespace VehicleTracer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using DRAREREX.Misc;

    /// <summary>
    /// Watches keys for beats. A key that has had no beat for the period is reported missed once;
    /// its next beat reports it restored. Connect counts as a beat; Disconnect starts watching a key
    /// without one, so it is missed when no beat follows within the period.
    /// </summary>
    internal class HeartBeatReceiver<TKey> : IHeartBeatReceiver<TKey>
    {
        private class State
        {
            public DateTime LastBeat;
            public bool Missed;
        }

        private readonly TimeSpan _period;
        private readonly Dictionary<TKey, State> _keys = new Dictionary<TKey, State>();
        private readonly Timer _timer;

        public HeartBeatReceiver(TimeSpan period)
        {
            _period = period;
            // The check interval is a quarter of the period, clamped to 100..1000 ms: a 2 s period
            // checks every 500 ms, a 10 s period every 1000 ms, a 200 ms period every 100 ms; a
            // miss is reported up to one interval late.
            var check = TimeSpan.FromMilliseconds(Math.Max(100, Math.Min(1000, period.TotalMilliseconds / 4)));
            _timer = new Timer(onCheck, null, check, check);
        }

        public event ContainingEventHandler<TKey> OnBeatMissed;
        public event ContainingEventHandler<TKey> OnBeatRestored;

        public void Connect(TKey key)
        {
            Beat(key);
        }

        public void Disconnect(TKey key)
        {
            if (key == null)
                return;
            lock (_keys)
            {
                // Only a key not yet watched gets a fresh state, so an existing key keeps its last
                // beat and its missed flag.
                if (!_keys.ContainsKey(key))
                    _keys[key] = new State { LastBeat = DateTime.Now };
            }
        }

        public void Beat(TKey key)
        {
            if (key == null)
                return;
            bool restored;
            lock (_keys)
            {
                State state;
                if (!_keys.TryGetValue(key, out state))
                    _keys[key] = state = new State();
                state.LastBeat = DateTime.Now;
                // Restored is reported only for a key already marked missed, so the first beat of
                // a new key raises nothing.
                restored = state.Missed;
                state.Missed = false;
            }
            if (restored)
                CSU.Call(this, OnBeatRestored, key);
        }

        /// <summary>
        /// A cleared key raises no events until it is beaten or disconnected again.
        /// </summary>
        public void Clear()
        {
            lock (_keys)
                _keys.Clear();
        }

        public void Dispose()
        {
            _timer.Dispose();
            Clear();
        }

        private void onCheck(object state)
        {
            var missed = new List<TKey>();
            lock (_keys)
            {
                foreach (var pair in _keys)
                {
                    // The Missed flag keeps an overdue key from being reported again on every tick
                    // until its next beat.
                    if (!pair.Value.Missed && DateTime.Now - pair.Value.LastBeat >= _period)
                    {
                        pair.Value.Missed = true;
                        missed.Add(pair.Key);
                    }
                }
            }
            foreach (var key in missed)
                CSU.Call(this, OnBeatMissed, key);
        }
    }
}
