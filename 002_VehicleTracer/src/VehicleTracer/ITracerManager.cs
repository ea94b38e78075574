/*
 * Combines error reporting and filter subscription with the client id, settings, event manager and
 * error list. Messages are put in and changed through it, and errors are reported through it. Its
 * events announce changed or deleted messages, changed settings, and requests to show archive
 * video for a detector camera from a start time.
 */
namespace VehicleTracer
{
    using System;

    using DRAREREX.Misc;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Entities;
    using VehicleTracerCommon.Interfaces;

    using VehicleTracer.Interfaces;
    
    interface ITracerManager : IErrorReporter, IFilterManager<ITracerMessage>
    {
        String Id { get; }
        TracerClientSettings Settings { get; }
        IEventManager EventManager { get; }
        IErrorsList Errors { get; }
        void PutMessage(ITracerMessage msg);
        void ReportError(IErrorRecord error);


        void ChangeMessage(MessageChangesInfo info);

        event ContainingEventHandler<MessageChangesInfo> OnMessageChanged;
        event ContainingEventHandler<ITracerMessage> OnMessageDeleted;
        event EventHandler OnSettingsChanged;
        void ShowArchVideo(IArchErrorReporter archErrorReporter, String detectorId,
            String camId, DateTime startTime);

        event ContainingEventHandler<MessageVideoArchInfo> OnShowVideoArch;
    }
}
