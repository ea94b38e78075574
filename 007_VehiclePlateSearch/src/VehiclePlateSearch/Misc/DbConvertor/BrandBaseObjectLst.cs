/*
 * Lists vehicle brands from spGetBrandLst, with a "not specified" entry. Each item shows the brand
 * text and holds an equality condition for it.
 */
using System;
using System.Data;
using VehicleTracerCommon.GUI;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class BrandBaseObjectLst : BaseObjectLst
    {
        private const string BRAND_NAME_SP = "spGetBrandLst";

        public BrandBaseObjectLst()
            : base(BRAND_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            // A DBNull value converts to an empty string, so database nulls are skipped like blank
            // brands.
            string sBrand = row["brand"].ToString();
            if (sBrand == null || sBrand == "")
            {
                return null;
            }

            // Single quotes are doubled for SQL, e.g. A'B becomes ='A''B'.
            return new ContainerItem<object>(sBrand, "='" + sBrand.Replace("'", "''") + "'");
        }
    }
}
