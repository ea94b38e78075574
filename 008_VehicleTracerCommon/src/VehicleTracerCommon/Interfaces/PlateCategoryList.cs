/*
 * XML shape for a root items element holding item elements, each of which maps a type attribute to
 * a category attribute.
 */
using System.Xml.Serialization;

namespace VehicleTracerCommon.Interfaces
{
    [System.Serializable]
    [XmlRoot("items")]
    public class PlateCategoryList
    {
        #region Public Field & Properies

        [XmlElement("item")]
        public PlateCategory[] Items { get; set; }

        #endregion
    }

    [System.Serializable]
    public class PlateCategory
    {
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("category")]
        public string Category { get; set; }
    }
}
