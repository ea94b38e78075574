/*
 * Holds per-category vehicle results and the classification name for XML output.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TrafficProcessor
{
	public class VehicleTypesDetails
    {
		[XmlAttribute]
		public string ClassificationName;

		public List<VehicleTypeData> VehicleTypes;

		[XmlAttribute]
        public int VehicleTypesCount
        {
			get
			{
				return (VehicleTypes != null) ? VehicleTypes.Count : 0;
			}
			// The empty setter makes the property read/write, so XmlSerializer writes it as an
			// attribute; any value read back is discarded.
			set { }
		}
	}
}
