/*
 * Loads plate colors from spGetPlateColorsLst into a list that also has a "not specified" entry,
 * since the base is given true. The factory turns each row into a plate color object. Its Name is
 * shown, and the object itself, not a condition string, is kept as the item value.
 */
using System.Data;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.UI;
using VehicleTracerCommon.Interfaces;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.Misc.DbConverter
{
    class PlateColorBaseObjectLst : BaseObjectLst
    {
        private const string PLATE_COLOR_NAME_SP = "spGetPlateColorsLst";

        public PlateColorBaseObjectLst()
            : base(PLATE_COLOR_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(System.Data.DataRow row)
        {
            var plateColor = FactoryIntellectObject.ToPlateColorObject(row);

            // A row that the factory cannot convert gives null, and QueryData in the base class
            // skips null items.
            if (plateColor == null)
            {
                return null;
            }

            return new ContainerItem<object>(plateColor.Name, plateColor);
        }
    }
}
