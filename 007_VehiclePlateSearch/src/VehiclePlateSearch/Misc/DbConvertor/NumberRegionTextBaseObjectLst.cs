/*
 * Lists plate region texts from spGetNumberRegionsTextLst, with a "not specified" entry. Each
 * region text the factory converts is shown by its Name and holds a Unicode string equality
 * condition.
 */
using System;
using System.Data;
using VehiclePlateSearch.UI;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class NumberRegionTextBaseObjectLst : BaseObjectLst
    {
        private const string NUMBER_REGION_TEXT_NAME_SP = "spGetNumberRegionsTextLst";

        public NumberRegionTextBaseObjectLst()
            : base(NUMBER_REGION_TEXT_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            RegionText regionText = FactoryIntellectObject.ToRegionTextObject(row);

            if (regionText == null)
            {
                return null;
            }

            // Quotes are doubled inside an N'' literal, e.g. O'K gives =N'O''K'. A null Name
            // formats as =N''.
            return new ContainerItem<object>(regionText.Name, "=" + string.Format("N'{0}'", regionText.Name == null ? null : regionText.Name.Replace("'", "''")));
        }
    }
}
