/*
 * Lists cameras from spCamerasLst without a "not specified" entry. Each row the factory converts
 * becomes an item shown by the object's ToString with its Id as the value; rows that fail to
 * convert are dropped.
 */
using System.Data;
using VehiclePlateSearch.Interface;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class CameraBaseObjectLst : BaseObjectLst
    {
        private const string SP_CAMERAS_LST = "spCamerasLst";

        public CameraBaseObjectLst()
            : base(SP_CAMERAS_LST)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            IIntellectObject iio = FactoryIntellectObject.ToCameraObject(row);

            if (iio == null)
            {
                return null;
            }

            return new ContainerItem<object>(iio.ToString(), iio.Id);
        }
    }
}
