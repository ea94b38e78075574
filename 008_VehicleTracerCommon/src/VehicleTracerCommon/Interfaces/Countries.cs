using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.AppSetting;
using DRAREREX.Misc;

namespace VehicleTracerCommon.Interfaces
{
    /// <summary>
    /// The country catalogue of the current language: countries.xml in the localization folder,
    /// read once. A country is found by its alpha-2, alpha-3 or numeric code, in any case.
    /// </summary>
    public class Countries : ICountries
    {
        private const string COUNTRIES_XML = "countries.xml";

        private static readonly Lazy<Country[]> _countries = new Lazy<Country[]>(load);

        public Country this[string countryCode]
        {
            get
            {
                if (string.IsNullOrEmpty(countryCode))
                    return null;
                return _countries.Value.FirstOrDefault(c =>
                    string.Equals(c.Alpha2, countryCode, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(c.Alpha3, countryCode, StringComparison.OrdinalIgnoreCase)
                    || c.Numeric.ToString() == countryCode.TrimStart('0'));
            }
        }

        /// <summary>
        /// A missing or unreadable catalogue is traced and gives no countries.
        /// </summary>
        private static Country[] load()
        {
            try
            {
                string file = Path.Combine(IntellectSetting.Get().CurrentLocalizationPath, COUNTRIES_XML);
                using (var reader = new StreamReader(file))
                    return (Country[])new XmlSerializer(typeof(Country[]), new XmlRootAttribute("Countries")).Deserialize(reader);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Trace(ex);
                return new Country[0];
            }
        }
    }
}
