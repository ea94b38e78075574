/*
 * XML-serialization model of the contact report. A header sits beside a body, and the body holds
 * the search source and a table. The table's head captions four columns. Each row gives a frame,
 * plate image, number text and count. The attributes map fields to elements such as report,
 * header, body, thead, and tbody with protocol items.
 */
using System.Xml.Serialization;
using VehicleTracerCommon.GUI;

namespace DRAREREX.CommonDataPackLibrary
{
    /// <summary>
    /// The printed contact search: the plates seen together with a searched plate, with their frame,
    /// plate image and count. Every part exists after construction, so it can be filled with nested
    /// initializers.
    /// </summary>
    [XmlRoot("report")]
    public class ContactReport
    {
        [XmlElement("header")]
        public PrintReport.ReportHeader Header = new PrintReport.ReportHeader();

        [XmlElement("body")]
        public ReportBody Body = new ReportBody();

        public class ReportBody
        {
            [XmlElement("source")]
            public ReportSource Source = new ReportSource();

            [XmlElement("table")]
            public ReportTable Table = new ReportTable();

            public class ReportSource
            {
                /// <summary>
                /// Fields without attributes keep their own names as element names, here timestamp
                /// and search_number.
                /// </summary>
                public string timestamp;
                public string search_number;
            }

            public class ReportTable
            {
                [XmlElement("thead")]
                public TableHead Head = new TableHead();

                /// <summary>
                /// Rows starts as an empty array, not null, so readers need no null check until it
                /// is replaced.
                /// </summary>
                [XmlArray("tbody"), XmlArrayItem("protocol")]
                public ReportProtocol[] Rows = new ReportProtocol[0];
            }

            public class TableHead
            {
                public HeaderCell frame;
                public HeaderCell plate_image;
                public HeaderCell numbers_text;
                public HeaderCell count;
            }

            public class ReportProtocol
            {
                [XmlElement("frame")]
                public string Frame;

                [XmlElement("plate_image")]
                public string PlateImage;

                [XmlElement("numbers_text")]
                public string Number;

                [XmlElement("count")]
                public int Count;
            }
        }
    }
}
