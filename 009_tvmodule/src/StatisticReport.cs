#region Using directives

using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace tv_module
{
    /// <summary>
    /// XmlSerializer writes this as a report element with header (title, interval) and body, whose
    /// pages each hold their columns, rows of cells and detectors.
    /// </summary>
    [XmlRoot("report")]
    public class StatisticReport
    {
        [XmlElement("header")]
        public ReportHeader Header = new ReportHeader();

        [XmlElement("body")]
        public ReportBody Body = new ReportBody();

        public class ReportHeader
        {
            [XmlElement("title")]
            public string Title;

            [XmlElement("interval")]
            public string Interval;
        }

        public class ReportBody
        {
            [XmlElement("page")]
            public List<Page> Pages = new List<Page>();
        }

        public class Page
        {
            [XmlArray("columns"), XmlArrayItem("column")]
            public List<string> Columns = new List<string>();

            [XmlArray("rows"), XmlArrayItem("row")]
            public List<RowData> Rows = new List<RowData>();

            [XmlArray("detectors"), XmlArrayItem("detector")]
            public List<string> Detectors = new List<string>();
        }

        public class RowData
        {
            [XmlElement("cell")]
            public List<string> Row;
        }
    }
}
