/*
 * Defines the object tree that XmlSerializer turns into a printed report: a "report" root with a
 * header holding a title, and a body holding a single protocol with one message's details, a table
 * of protocols, or both. Each public field is written under the element name given in its
 * attribute, so renaming a string changes the XML that any consumer reads. Header, Body, the
 * table's Head and Rows are created with their owner, while the body's Protocol and Table start
 * null. Null fields are left out of the output, so a body contains only the parts the caller
 * assigns.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// The root element is named "report" rather than after the class, so deserializing needs that
    /// exact name.
    /// </summary>
    [XmlRoot("report")]
    public class PrintReport
    {
        /// <summary>
        /// Created with the report, so callers can set Header.Title without a null check.
        /// </summary>
        [XmlElement("header")]
        public ReportHeader Header = new ReportHeader();

        [XmlElement("body")]
        public ReportBody Body = new ReportBody();

        public class ReportHeader
        {
            /// <summary>
            /// Starts empty rather than null, so an untitled report still writes an empty "title"
            /// element instead of dropping it.
            /// </summary>
            [XmlElement("title")]
            public string Title = string.Empty;
        }

        public class ReportBody
        {
            /// <summary>
            /// No initialiser, so the "protocol" element appears only when the caller sets this
            /// field.
            /// </summary>
            [XmlElement("protocol")]
            public ReportProtocol Protocol;

            /// <summary>
            /// Also starts null; a body with neither Protocol nor Table serializes as an empty
            /// "body" element.
            /// </summary>
            [XmlElement("table")]
            public ReportTable Table;

            public class ReportProtocol
            {
                // Изображение номера
                [XmlElement("frame")]
                public string Frame;

                // Свойства сигнала тревоги
                [XmlArray("properties"), XmlArrayItem("property")]
                public List<OneField> Properties;

                // Заголовок изображения  
                [XmlElement("frame-title")]
                public string FrameTitle;

                [XmlElement("camera")]
                public string Camera;

                /// <summary>
                /// The C# name Plate is written as "number", which matches the name the table
                /// header uses for its plate cell.
                /// </summary>
                [XmlElement("number")]
                public string Plate;

                [XmlElement("country")]
                public string Country;

                [XmlElement("region")]
                public string Region;

                /// <summary>
                /// Date_Time ("date-time") and Date ("date") are separate elements, and the caller
                /// fills each one.
                /// </summary>
                [XmlElement("date-time")]
                public string Date_Time;

                [XmlElement("date")]
                public string Date;

                [XmlElement("speed")]
                public string Speed;

                [XmlElement("number-base")]
                public string Base;

                [XmlElement("direction")]
                public string Direction;

                /// <summary>
                /// Unlike Properties, this list has a plain XmlElement, so each item becomes a
                /// sibling "plate-bk-color" element with no wrapper around them.
                /// </summary>
                [XmlElement("plate-bk-color")]
                public List<OneField> PlateColors;

                /// <summary>
                /// Database fields are wrapped in "dbinfo" with "property" children, the same item
                /// name Properties uses.
                /// </summary>
                [XmlArray("dbinfo"), XmlArrayItem("property")]
                public List<OneField> DBInfo;

                [XmlElement("plate_place")]
                public string PlatePlace;

                [XmlElement("category")]
                public string Category;

                // Картинки вторичной обработки
                [XmlElement("frame_secondary")]
                public string FramesSecondary;

                // Комментарии
                [XmlElement("comment")]
                public string Comment;

                [XmlElement("commentExtDb")]
                public string CommentExtDb;

                [XmlElement("VehicleModel")]
                public string VehicleModel;

                [XmlElement("VehicleColor")]
                public string VehicleColor;

                [XmlElement("VehicleType")]
                public string VehicleType;

                [XmlElement("VehicleBrand")]
                public string VehicleBrand;
            }

            public class ReportTable
            {
                /// <summary>
                /// Created with the table, so header captions are present even when Rows is empty.
                /// </summary>
                [XmlElement("thead")]
                public TableHead Head = new TableHead();

                // Описание строк таблицы
                [XmlArray("tbody"), XmlArrayItem("protocol")]
                public List<ReportProtocol> Rows = new List<ReportProtocol>();

                /// <summary>
                /// The header element names repeat those of the matching ReportProtocol fields.
                /// Each caption is read from TracerResource in a field initialiser when a TableHead
                /// is constructed, so it uses whatever localized text is current at that moment.
                /// </summary>
                public class TableHead
                {
                    [XmlElement("camera")]
                    public HeaderCell Camera = new HeaderCell(TracerResource.DetectorString);

                    [XmlElement("number")]
                    public HeaderCell Plate = new HeaderCell(TracerResource.PlateString);

                    [XmlElement("speed")]
                    public HeaderCell Speed = new HeaderCell(TracerResource.SpeedString);

                    [XmlElement("direction")]
                    public HeaderCell Direction = new HeaderCell(TracerResource.DirectionString);

                    /// <summary>
                    /// The "date" column caption is the alarm-time resource string, not a plain
                    /// date label.
                    /// </summary>
                    [XmlElement("date")]
                    public HeaderCell Date = new HeaderCell(TracerResource.AlarmTimeString);

                    [XmlElement("number-base")]
                    public HeaderCell Base = new HeaderCell(TracerResource.BaseString);

                    [XmlElement("frame")]
                    public HeaderCell Frame = new HeaderCell(TracerResource.FrameTitle);

                    [XmlElement("country")]
                    public HeaderCell Country = new HeaderCell(TracerResource.CountryString);

                    /// <summary>
                    /// "plate_place" uses an underscore, unlike the hyphenated "number-base", and
                    /// must match ReportProtocol.PlatePlace exactly.
                    /// </summary>
                    [XmlElement("plate_place")]
                    public HeaderCell PlatePlace = new HeaderCell(TracerResource.NumberPlateTextString);

                    [XmlElement("category")]
                    public HeaderCell Category = new HeaderCell(TracerResource.CategoryTextString);

                    // Картинки вторичной обработки
                    [XmlElement("frame_secondary")]
                    public HeaderCell FramesSecondary = new HeaderCell(TracerResource.FramesSecondaryTextString);

                    // Комментарии
                    [XmlElement("comment")]
                    public HeaderCell Comment = new HeaderCell(TracerResource.CommentTextString);

                    [XmlElement("commentExtDb")]
                    public HeaderCell CommentExtDb = new HeaderCell(TracerResource.CommentExtDbString);

                    [XmlElement("VehicleModel")]
                    public HeaderCell VehicleModel = new HeaderCell(TracerResource.VehicleModelString);

                    [XmlElement("VehicleColor")]
                    public HeaderCell VehicleColor = new HeaderCell(TracerResource.VehicleColorString);

                    [XmlElement("VehicleType")]
                    public HeaderCell VehicleType = new HeaderCell(TracerResource.VehicleTypeString);
                    
                    /// <summary>
                    /// VehicleModel, VehicleColor, VehicleType and VehicleBrand keep their C#
                    /// spelling as element names, unlike the lower-case names above.
                    /// </summary>
                    [XmlElement("VehicleBrand")]
                    public HeaderCell VehicleBrand = new HeaderCell(TracerResource.VehicleBrandString);
                }
            }
        }
    }
}
