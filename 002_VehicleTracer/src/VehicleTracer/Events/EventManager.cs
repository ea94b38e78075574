namespace VehicleTracer.Events
{
    using System.Collections.Generic;
    using System.Linq;
    using DRAREREX.Misc;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Interfaces;

    /// <summary>
    /// The client's history of tracer messages, oldest first, held to EventListSize messages (0
    /// holds all). Past the size the oldest message that is no alarm goes, or the oldest of all
    /// when IsDeleteAlarmWithNumber is set.
    /// </summary>
    public class EventManager : IEventManager
    {
        private readonly List<ITracerMessage> _events = new List<ITracerMessage>();

        public EventManager(int eventListSize)
        {
            EventListSize = eventListSize;
        }

        public int EventListSize { get; set; }
        public bool IsDeleteAlarmWithNumber { get; set; }

        public event ContainingEventHandler<ITracerMessage> OnTracerEvent;
        public event ContainingEventHandler<ITracerMessage> OnChangeEvent;
        public event ContainingEventHandler<ITracerMessage> OnDeleteEvent;

        public ITracerMessage this[string id]
        {
            get
            {
                lock (_events)
                    return string.IsNullOrEmpty(id) ? null : _events.FirstOrDefault(e => e.Id == id);
            }
        }

        public void SetEvent(ITracerMessage msg)
        {
            var deleted = new List<ITracerMessage>();
            lock (_events)
            {
                _events.Add(msg);
                while (EventListSize > 0 && _events.Count > EventListSize)
                {
                    var old = IsDeleteAlarmWithNumber ? _events[0] : _events.FirstOrDefault(e => e.Alarm == null || e.Alarm.IsEmpty);
                    if (old == null)
                        break;
                    _events.Remove(old);
                    deleted.Add(old);
                }
            }
            foreach (var old in deleted)
                CSU.Call(this, OnDeleteEvent, old);
            CSU.Call(this, OnTracerEvent, msg);
        }

        public void ChangeEvent(MessageChangesInfo info)
        {
            var msg = this[info.MessageId];
            if (msg == null)
                return;
            msg.Change(info);
            CSU.Call(this, OnChangeEvent, msg);
        }

        /// <summary>
        /// Hands the whole history to the receiver, as a new filter needs it.
        /// </summary>
        public void OnResetFilter(ITraceMessageListReceiver<ITracerMessage> receiver)
        {
            List<ITracerMessage> events;
            lock (_events)
                events = new List<ITracerMessage>(_events);
            receiver.ProcessTraceMessageList(this, new ContainingEventArgs<List<ITracerMessage>>(events));
        }
    }
}
