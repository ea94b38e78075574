using System.Linq;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// The region code of a plate as the database holds it: numeric (such as 77) or alphabetic.
    /// </summary>
    public class NumberRegion
    {
        public NumberRegion(string region)
        {
            Region = region;
        }

        public string Region { get; private set; }

        public string Name { get { return Region ?? string.Empty; } }

        public bool IsAlphaCode { get { return !string.IsNullOrEmpty(Region) && !Region.All(char.IsDigit); } }
    }

    /// <summary>
    /// The region text of a plate (the text printed beside its region code).
    /// </summary>
    public class RegionText
    {
        public RegionText(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
