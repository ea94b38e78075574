using System.Xml.Serialization;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// The caption of one column of a printed table.
    /// </summary>
    public class HeaderCell
    {
        public HeaderCell()
        {
        }

        public HeaderCell(string caption)
        {
            Caption = caption;
        }

        [XmlText]
        public string Caption { get; set; }
    }
}
