/*
 * Defines the XML shape of one incident report: a report root with a header holding a title, and a
 * body holding the incident's values, each paired with a title element for its label.
 */
#region Using directives

using System.Xml.Serialization;
using System.Xml;

#endregion

namespace tv_module
{
    [XmlRoot("report")]
    public class IncidentReport
    {
        [XmlElement("header")]
        public ReportHeader Header = new ReportHeader();

        [XmlElement("body")]
        public ReportBody Body = new ReportBody();

        public class ReportHeader
        {
            [XmlElement("title")]
            public string Title;
        }

        /// <summary>
        /// Every field is a string, so values such as time and lane must be formatted before
        /// serialization; XmlSerializer leaves a null field out of the output.
        /// </summary>
        public class ReportBody
        {
            [XmlElement("detector")]
            public string Detector;

            [XmlElement("time")]
            public string Time;

            [XmlElement("lane")]
            public string Lane;

            [XmlElement("analytic")]
            public string Analytic;

            [XmlElement("cam")]
            public string Cam;

            [XmlElement("image")]
            public string Image;

            [XmlElement("detector_title")]
            public string DetectorTitle;

            [XmlElement("time_title")]
            public string TimeTitle;

            [XmlElement("lane_title")]
            public string LaneTitle;

            [XmlElement("analytic_title")]
            public string AnalyticTitle;

            [XmlElement("cam_title")]
            public string CamTitle;
        }
    }
}
