/*
 * Lists vehicle models from spGetModelLst, with a "not specified" entry. Each item shows the model
 * text and holds an equality condition for it.
 */
using System;
using System.Data;
using VehicleTracerCommon.GUI;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class ModelBaseObjectLst : BaseObjectLst
    {
        private const string MODEL_NAME_SP = "spGetModelLst";

        public ModelBaseObjectLst()
            : base(MODEL_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            // A DBNull model converts to an empty string and is skipped like a blank.
            string sModel = row["model"].ToString();
            if (sModel == null || sModel == "")
            {
                return null;
            }

            // Quotes are doubled, e.g. A'B gives ='A''B'.
            return new ContainerItem<object>(sModel, "='" + sModel.Replace("'", "''") + "'");
        }
    }
}
