/*
 * Builds display strings for the incidents UI from resource formats and maps analytic ids to their
 * localized names.
 */
#region Using directives

using System;
using System.Windows.Forms;
using DRAREREX.Misc;

#endregion

namespace tv_module
{
    public static class Localization
    {
        public static string FormatColumnName(int lane)
        {
            return string.Format(StringResource.FORMAT_COLUMN_NAME, lane);
        }

        public static string FormatCamName(string camId)
        {
            // The camera id is inserted unchanged into the resource format.
            return string.Format(StringResource.FORMAT_CAM_NAME, camId);
        }

        public static string FormatLabelInfoText(int lane, string analyticId)
        {

            // The analytic name goes through GetAnalyticName, so an unknown id leaves that slot
            // empty.
            return string.Format(StringResource.FORMAT_LABEL_INFO, lane, GetAnalyticName(analyticId));
        }

        public static string FormatTabEventsText(int count = 0)
        {
            string text = StringResource.EVENTS;
            // With a count of 0 or less, only the base text is returned; a count of 3 gives the
            // text, a space and 3.
            if (count > 0)
            {
                return string.Format("{0} {1}", text, count);
            }
            return text;
        }

        /// <summary>
        /// Only the seven listed ids have names; any other id, including null, yields an empty
        /// string, which shows as a blank event column or info text.
        /// </summary>
        public static string GetAnalyticName(string analyticId)
        {
            if (analyticId == "TrafficJamAnalytic")
            {
                return StringResource.TRAFFIC_JAM_ANALYTIC;
            }
            else if (analyticId == "WrongDirectionAnalytic")
            {
                return StringResource.WRONG_DIRECTION_ANALYTIC;
            }
            else if (analyticId == "VehicleStopAnalytic")
            {
                return StringResource.VEHICLE_STOP_ANALYTIC;
            }
            else if (analyticId == "RoadAccidentAnalytic")
            {
                return StringResource.ROAD_ACCIDENT_ANALYTIC;
            }
            else if (analyticId == "OverspeedAnalytic")
            {
                return StringResource.OVERSPEED_ANALYTIC;
            }
            else if (analyticId == "SpeedDecreaseAnalytic")
            {
                return StringResource.SPEED_DECREASE_ANALYTIC;
            }
            else if (analyticId == "LostCargoAnalytic")
            {
                return StringResource.LOSTD_CARGO_ANALYTIC;
            }

            return String.Empty;
        }
    }
}
