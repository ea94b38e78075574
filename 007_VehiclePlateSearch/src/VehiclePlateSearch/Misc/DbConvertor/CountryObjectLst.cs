/*
 * Lists countries from spCountriesLst, with a "not specified" entry. Each item shows the country
 * name and holds "=" followed by its numeric code without quotes, e.g. a Numeric of 42 gives
 * "=42".
 */
using System.Data;
using VehicleTracerCommon.GUI;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.UI;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class CountryObjectLst : BaseObjectLst
    {
        private const string COUNTRIES_NAME_SP = "spCountriesLst";

        public CountryObjectLst() : base(COUNTRIES_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            var country = FactoryIntellectObject.ToCountryObject(row);

            if (country == null)
            {
                return null;
            }

            return new ContainerItem<object>(country.Name, "=" + country.Numeric);
        }
    }
}
