/*
 * Lists vehicle types from the vtype column of spGetTypeLst, with a "not specified" entry. Each
 * item shows the type text and holds a quoted equality condition.
 */
using System;
using System.Data;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class TypeBaseObjectLst : BaseObjectLst
    {
        private const string TYPE_NAME_SP = "spGetTypeLst";

        public TypeBaseObjectLst()
            : base(TYPE_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            // A DBNull value becomes an empty string, so it is skipped like a blank.
            string sType = row["vtype"].ToString();
            if (sType == null || sType == "")
            {
                return null;
            }

            return new ContainerItem<object>(sType, "='" + sType.Replace("'", "''") + "'");
        }
    }
}
