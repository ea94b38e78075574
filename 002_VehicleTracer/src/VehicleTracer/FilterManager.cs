namespace VehicleTracer
{
    using System.Collections.Generic;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Entities;

    /// <summary>
    /// Hands the event manager's messages to each owner's filter: the history when it subscribes,
    /// then every new message.
    /// </summary>
    internal class FilterManager : IFilterManager<ITracerMessage>
    {
        private readonly IEventManager _manager;
        private readonly Dictionary<object, Filter<ITracerMessage>> _filters = new Dictionary<object, Filter<ITracerMessage>>();

        public FilterManager(IEventManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// An owner's earlier filter is replaced.
        /// </summary>
        public void SubscribeFilter(object owner, Filter<ITracerMessage> filter)
        {
            UnsubscribeFilter(owner);
            if (filter == null)
                return;
            lock (_filters)
                _filters[owner] = filter;
            _manager.OnResetFilter(filter);
            _manager.OnTracerEvent += filter.ProcessTraceMessage;
        }

        public void UnsubscribeFilter(object owner)
        {
            Filter<ITracerMessage> filter;
            lock (_filters)
            {
                if (!_filters.TryGetValue(owner, out filter))
                    return;
                _filters.Remove(owner);
            }
            _manager.OnTracerEvent -= filter.ProcessTraceMessage;
        }
    }
}
