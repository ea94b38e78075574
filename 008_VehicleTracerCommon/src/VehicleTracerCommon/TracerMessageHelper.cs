/*
 * Derives display text for a tracer message's region and decides whether a string should be shown
 * right to left.
 */
using System.Linq;
using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon
{
    public static class TracerMessageHelper
    {
        private static readonly char[] DIGITS = "0123456789".ToCharArray();

        public static string GetRegion(ITracerMessage tm)
        {
            Country country = new Countries()[tm.Country];
            string region = string.Empty;
            // For a country with Alpha2 RU and no region, the region comes from the plate's
            // trailing digits. Otherwise the region code is resolved to its name through the
            // country, or kept as it is when the code is unknown. An unknown country gives an
            // empty string.
            if (string.IsNullOrEmpty(tm.Region) && country != null && country.Alpha2 == "RU")
            {
                string plate = tm.Plate;
                if (!string.IsNullOrEmpty(plate) && char.IsDigit(plate, plate.Length - 1))
                {
                    // Collects up to three trailing digits: "A123BC77" gives "77", and
                    // "A123BC7777" gives "777".
                    for (int j = plate.LastIndexOfAny(DIGITS); 2 >= region.Length && j >= 0 && char.IsDigit(plate, j); j--)
                    {
                        region = plate[j] + region;
                    }
                }
            }
            else if (country != null)
            {
                Region r = country[tm.Region];
                region = r != null ? r.Name : tm.Region;
            }
            return region;
        }


        // ARABIC PAGE RANGE [0x0600, 0x06FF]
        private const int ARABIC_PAGE_START = 0x0600;
        private const int UNICODE_PAGE_SIZE = 256;


        /// <summary>
        /// Returns false whenever the setting is off; otherwise true when any character lies in
        /// U+0600 to U+06FF.
        /// </summary>
        public static bool IsRightToLeft(string s)
        {
            if (MySettings.IsRightToLeft == false)
                return false;
            return !string.IsNullOrEmpty(s)
                && s.Any(isArabic);
        }


        private static bool isArabic(char c)
        {
            return (c >= ARABIC_PAGE_START && c < ARABIC_PAGE_START + UNICODE_PAGE_SIZE);
        }
    }
}
