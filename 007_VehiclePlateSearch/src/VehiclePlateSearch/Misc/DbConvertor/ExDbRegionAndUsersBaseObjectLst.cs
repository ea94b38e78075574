/*
 * Three BaseObjectLst subclasses, each passing its stored procedure name to the base class and
 * turning one DataRow into a ContainerItem. Each item holds display text and a comparison fragment
 * that starts with "=". A subclass returns null to leave its row out. Rows are converted through
 * FactoryIntellectObject first.
 */
using VehiclePlateSearch.UI;
using System;
using System.Data;
using System.Linq;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    internal class ExDbBaseObjectLst : BaseObjectLst
    {
        private const string EXDB_NAME_SP = "spExtDBsLst";

        public ExDbBaseObjectLst() : base(EXDB_NAME_SP) {}

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            var o = FactoryIntellectObject.ToLprDbObject(row);
            // The selected bases are read from the settings again for each row and lowercased,
            // which makes the match case-insensitive.
            var selectBasesIds = VehiclePlateSearch.Form1._settings.SelectedBases
                                                       .Select(db => db.Guid.ToLower()).ToArray();
            // ToString("B") gives the braced Guid form, so a selected Guid must be stored with
            // braces to match; unmatched rows are dropped.
            if (o == null || !selectBasesIds.Contains(o.Id.ToString("B").ToLower()))
                return null;
            // The fragment uses the default Guid format without braces, giving ='<guid>'.
            return new ContainerItem<object>(o.ToString(), "='" + o.Id + "'");
        }
    }

    internal class NumberRegionBaseObjectLst : BaseObjectLst
    {
        private const string NUMBER_REGION_NAME_SP = "spGetNumberRegionsLst";

        public NumberRegionBaseObjectLst() : base(NUMBER_REGION_NAME_SP, true) { }


        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            var regionObj = FactoryIntellectObject.ToNumberRegionObject(row);
            if (regionObj == null)
                return null;
            // Alphabetic regions become an N'' literal with single quotes doubled, so A'B gives
            // =N'A''B' and a null region gives =N''; numeric regions are inserted unquoted, for
            // example =77.
            var region = regionObj.IsAlphaCode ? string.Format("N'{0}'", (regionObj.Region ?? string.Empty).Replace("'", "''")) : regionObj.Region;
            return new ContainerItem<object>(regionObj.Name, "=" + region);
        }
    }

    internal class UsersBaseObjectLst : BaseObjectLst
    {
        private const string USERS_NAME_SP = "spUsersLst";

        public UsersBaseObjectLst():base(USERS_NAME_SP, true) {}

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            var user = FactoryIntellectObject.ToUserObject(row);
            if (user == null)
                return null;
            // User ids are wrapped in quotes, giving ='<id>', with the user name as display text.
            return new ContainerItem<object>(user.UserName, "='"+user.Id+"'");
        }
    }
}
