using System;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon
{
    /// <summary>
    /// The kind of change applied to a message through Change. VehicleTracer and VehicleTraceUI name
    /// the same changes by the names after Error.
    /// </summary>
    public enum MessageChange
    {
        ManualAlarm,
        Accept,
        AddComment,
        Prepare,
        Error,
        ManualClosing = ManualAlarm,
        Alarm = ManualAlarm,
        ProcessiongClosing = Accept,
        Approve = Accept,
        CommentChanging = AddComment,
        WriteNote = AddComment,
        ProcessingPending = Prepare,
        ProcessingError = Error,
    }

    /// <summary>
    /// One recognised vehicle passage, with plate, speed, images, detector and alarm state.
    /// </summary>
    public interface ITracerMessage
    {
        string Id { get; }
        string ParentId { get; }
        string Plate { get; }
        string Country { get; }
        string Region { get; }
        string PlateRegion { get; }
        string PlateRegionText { get; }
        int Speed { get; }
        int SpeedLimit { get; }
        /// <summary>
        /// Speeds are integers; the unit is not set by this interface.
        /// </summary>
        int SpeedExceeding { get; }
        int Validity { get; }

        IOption Direction { get; }
        int IntDirection { get; }
        IImageHolder Frame{ get; }
        IImageHolder SecondaryFrame { get; }
        DateTime ReceivedTime { get; }
        DateTime AcceptedTime { get; }
        DateTime IncomingTime { get; }
        string DetectorId { get; }
        IDetector Detector { get; }
        string Comments { get; }
        IOption Alarm { get; set; }
        int IntAlarmType { get; }
        bool IsAccepted { get; }
        int RedLightTimeInterval { get; }
        DateTime RedLightTimestamp { get; }
        int? PlateColor { get; }
        int? PlateBgColor { get; }

        void Change(MessageChangesInfo info);
        /// <summary>
        /// Attaches a frame cache so that identical images are shared; the return value reports
        /// whether the cache was accepted.
        /// </summary>
        bool SetCache(IFrameCache cache);
        IImageHolder PlatePlace { get; }
        string Category { get; }
        string CategoryAdrClass { get; }
        string CategoryAdrMeanteng { get; }
        string HazardClass { get; }
        string GoodMeaning { get; }
        string DataFile { get; }
        double FluidLevel { get; }
        string CameraName { get; }
        string CameraId { get; }
        string VehicleBrand { get; }
        string VehicleModel { get; }
        string VehicleColor { get; }
        string VehicleType { get; }

        /// <summary>
        /// Message has received all access times.
        /// </summary>
        bool IsChanging { get; }

        /// <summary>
        /// ChangingTime is initialized when IsChanging become true.
        /// </summary>
        DateTime ChangingTime { get; }

        /// <summary>
        /// True means that any errors have received by the tracer.
        /// All of them are collected in one message.
        /// Message can has no error but has comment.
        /// Then rule 'If no status then OK' works.
        /// </summary>
        bool IsErrorChanging { get; }
        /// <summary>
        /// Received time of the latest error.
        /// </summary>
        DateTime ErrorChangingTime { get; }
        /// <summary>
        /// Location as text; its format is not set by this interface.
        /// </summary>
        string GPS { get; }
        string ExtDbComment { get; }
		/// <summary>
		/// True means the message has no plate
		/// </summary>
		bool WithoutPlate { get; }
    }

    /// <summary>
    /// An alarm option that can play a sound; Sound is meaningful only when IsSoundPresent is true.
    /// </summary>
    public interface IAlarmWithSound : IOption
    {
        bool IsSoundPresent { get; }
        string Sound { get; } 
    }
}
