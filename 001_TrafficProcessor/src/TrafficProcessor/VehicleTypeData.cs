/*
 * One vehicle type's name, count and average speed, serialized as XML attributes rather than child
 * elements.
 */
using System.Xml.Serialization;


namespace TrafficProcessor
{
    public class VehicleTypeData
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public int Count;

        [XmlAttribute]
        public double AverageSpeed;
    }
}
