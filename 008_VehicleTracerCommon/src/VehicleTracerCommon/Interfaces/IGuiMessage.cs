/*
 * Read-only view of one tracer message for display. It offers plate text and its writing
 * direction, detector, alarm, time and comment strings, the image and plate crop, field lists,
 * database lookup results, and category and hazard text.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon.Interfaces
{
    public interface IGuiMessage
    {
        string Plate { get; }
        bool IsPlateRightToLeft { get; }
        /// <summary>
        /// Uses WPF's System.Windows.FlowDirection, so a view can bind the plate's text direction
        /// directly.
        /// </summary>
        FlowDirection PlateFlowDirection { get; }
        string DetectorName { get; }
        string AlarmReason { get; }
        string ReceivedTime { get; }
        string Comments { get; }
        string CommentsHeader { get; }
        string Summary { get; }
        string ShortInfo { get; }
        string Direction { get; }

        bool IsAlarmed { get; }
        bool IsAccepted { get; }

        IImageHolder Image { get; }
        IList<OneField> Fields { get; }
        IList<OneField> ExtendedFields { get; }
        DataSet DBInfo { get; }
        bool IsDBActive { get; }
        string DBName { get; }
        /// <summary>
        /// Nullable, so null stands for no color value.
        /// </summary>
        int? DbColor { get; }
        List<OneField> GetDBInfo(bool firstOnly);
        IImageHolder PlatePlace { get; }
        string Category { get; }
        string CategoryAdrClass { get; }
        string CategoryAdrMeanteng { get; }
        string HazardClass { get; }
        string GoodMeaning { get; }
        string CameraName { get; }
        bool IsChanging { get; }
        bool IsErrorChanging { get; }
        string FontNumber { get; }
        double SizeNumber { get; }
        int AlarmType { get; }
    }
}
