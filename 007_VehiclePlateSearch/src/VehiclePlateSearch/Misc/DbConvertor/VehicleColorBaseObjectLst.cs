/*
 * Lists vehicle colors from spGetVehicleColorsLst, with a "not specified" entry. Each item shows
 * the color text and holds a quoted equality condition.
 */
using System;
using System.Data;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class VehicleColorBaseObjectLst : BaseObjectLst
    {
        private const string VEHICLE_COLOR_NAME_SP = "spGetVehicleColorsLst";

        public VehicleColorBaseObjectLst()
            : base(VEHICLE_COLOR_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            // A DBNull color becomes an empty string and is skipped.
            string sColor = row["color"].ToString();
            if (sColor == null || sColor == "")
            {
                return null;
            }

            // Quotes are doubled, e.g. A'B gives ='A''B'.
            return new ContainerItem<object>(sColor, "='" + sColor.Replace("'", "''") + "'");
        }
    }
}
