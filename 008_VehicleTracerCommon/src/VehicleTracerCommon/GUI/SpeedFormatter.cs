using System.Globalization;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// A speed with its unit, for example "72 km/h", or "45 mph" when the settings ask for miles.
    /// </summary>
    public static class SpeedFormatter
    {
        public static string Format(double speed, bool mph)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:0} {1}", speed, mph ? "mph" : "km/h");
        }
    }
}
