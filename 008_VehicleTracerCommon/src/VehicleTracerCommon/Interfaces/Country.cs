/*
 * Holds country and region data in a form XmlSerializer can read. Regions are kept in a dictionary
 * keyed by region code, so the indexer finds a region by its code without a scan.
 */
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VehicleTracerCommon.Interfaces
{
    public class Region
    {
        public string Code;
        public string Name;
    }

    public class Country
    {
        public string Name;
        public string Alpha2;
        public string Alpha3;
        public int Numeric;

        Dictionary<string, Region> _regions;

        [XmlElement(ElementName = "Region")]
        public Region[] Regions
        {
            get
            {
                if (_regions == null)
                    return null;

                return _regions.Values.ToArray();
            }
            set
            {
                if (value != null)
                {
                    _regions = new Dictionary<string, Region>();
                    // A later region with the same code replaces the earlier one; a region with a
                    // null code throws.
                    System.Array.ForEach(value, region => _regions[region.Code] = region);
                }
                else
                    _regions = null;
            }
        }

        /// <summary>
        /// A null code is looked up as the empty string; when there are no regions or the code is
        /// unknown, the result is null.
        /// </summary>
        public Region this[string regionCode]
        {
            get
            {
                Region region = null;
                if (_regions != null)
                    _regions.TryGetValue(regionCode ?? string.Empty, out region);
                return region;
            }
        }
    }
}
