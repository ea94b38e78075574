using System.Xml.Serialization;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// One labelled value of a message, as the field lists and the printed report show it.
    /// </summary>
    public class OneField
    {
        public OneField()
        {
        }

        public OneField(string label, string value)
        {
            Label = label;
            Value = value;
        }

        [XmlElement("label")]
        public string Label { get; set; }

        [XmlElement("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// A field with the colour of the database it comes from, and a value given later (may be null).
    /// </summary>
    public class ExtendedField : OneField
    {
        public ExtendedField()
        {
        }

        public ExtendedField(string label, int? color, string value)
            : base(label, value)
        {
            Color = color;
        }

        [XmlIgnore]
        public int? Color { get; set; }
    }
}
