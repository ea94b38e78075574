/*
 * Lists detectors from spDetectorsLst, keeping only those configured in the application settings,
 * with no "not specified" entry. Each kept item shows the detector's ToString and holds its Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VehicleTracerCommon;
using VehiclePlateSearch.Interface;
using VehiclePlateSearch.UI;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class DetectorBaseObjectLst : BaseObjectLst
    {
        private const string SP_DETECTOR_LST = "spDetectorsLst";

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            IIntellectObject iio = FactoryIntellectObject.ToDetectorObject(row);

            // The configured Guid list is rebuilt for every row. Both sides are lowercased and the
            // Id is formatted with "B", so matching ignores case and the settings strings must use
            // that same format.
            List<string> guids = Form1._settings.Detectors.ToList().Select(o => o.Guid.ToLower()).ToList();

            if (iio == null || !guids.Contains(iio.Id.ToString("B").ToLower()))
            {                
                return null;
            }

            return new ContainerItem<object>(iio.ToString(), iio.Id);
        }

        public DetectorBaseObjectLst()
            : base(SP_DETECTOR_LST)
        {
        }
    }
}
