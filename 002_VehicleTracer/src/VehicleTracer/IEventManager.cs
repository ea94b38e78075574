/*
 * Accepts new tracer messages and change records and gives access to messages by string id. Also
 * exposes the list size and a flag for deleting alarms with a number. Three events carry the
 * affected message.
 */
namespace VehicleTracer
{
    using DRAREREX.Misc;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Interfaces;

    public interface IEventManager
    {
        void SetEvent(ITracerMessage msg);
        void ChangeEvent(MessageChangesInfo ch_info);

        void OnResetFilter(ITraceMessageListReceiver<ITracerMessage> receiver);

        int EventListSize { get; set; }
        bool IsDeleteAlarmWithNumber { get; set; }

        ITracerMessage this[string id] { get; }

        event ContainingEventHandler<ITracerMessage> OnTracerEvent;
        event ContainingEventHandler<ITracerMessage> OnChangeEvent;
        event ContainingEventHandler<ITracerMessage> OnDeleteEvent;
    }
}
