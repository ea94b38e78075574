/*
 * Accumulates per-detector event and vehicle-transit counts by lane in the shared TsEvents object.
 * Counts come from three inputs: compressed event records, protocol records and single status
 * messages. Every Add overload routes to AddTransit or AddEvent, which drop lanes below 1, record
 * the lane through SetMaxLanes and add the count to the matching sub-analytic. Either can then
 * optionally notify the UpadteListView delegate. Reset clears both the event lanes and the transit
 * types.
 */
using DRAREREX.Misc;

namespace tv_module
{
    public class DetectorStatistic
    {
        public TsEvents TsEvents = new TsEvents();

        /// <summary>
        /// AddEvent leaves isRebuild at false. AddTransit passes the boolean result of AddType in
        /// it.
        /// </summary>
        public delegate void OnUpadteListView(SubAnalytic subAnalytic, string tsId, int lane, bool isRebuild = false);
        public OnUpadteListView UpadteListView;

        ~DetectorStatistic()
        {
            TsEvents = null;
        }

        public void Reset()
        {
            ResetEvents();
            ResetTransit();
        }

        public void ResetEvents()
        {
            TsEvents.Violations.WrongDirection.Lanes.Clear();
            TsEvents.Violations.RoadAccident.Lanes.Clear();
            TsEvents.Violations.Overspeed.Lanes.Clear();

            TsEvents.Others.TrafficJam.Lanes.Clear();           
            TsEvents.Others.VehicleStop.Lanes.Clear();
            TsEvents.Others.SpeedDecrease.Lanes.Clear();
            TsEvents.Others.LostCargo.Lanes.Clear();
        }

        public void ResetTransit()
        {
            TsEvents.Transit.VehicleTransit.Types.Clear();
        }

        /// <summary>
        /// With no subscriber the notification is dropped, so counting also works when no view is
        /// attached.
        /// </summary>
        private void UpadteListViewCall(SubAnalytic subAnalytic, string tsId, int lane, bool isRebuild = false)
        {
            if (UpadteListView != null)
                UpadteListView(subAnalytic, tsId, lane, isRebuild);
        }

        public void Add(CompressEventRecord record, string tsId, bool needUpateListView)
        {
            // Parameters with an empty lane or count are skipped. A non-numeric value makes
            // int.Parse throw, and any parameters before it stay counted.
            foreach (var param in record.parameters)
                if (!string.IsNullOrEmpty(param.lane) && !string.IsNullOrEmpty(param.count))
                    AddEvent(record.analytic_id, tsId, int.Parse(param.lane), int.Parse(param.count), needUpateListView);
        }

        public void Add(ProtocolRecord record, string tsId, bool needUpateListView)
        {
            foreach (var param in record.parameters)
                if (!string.IsNullOrEmpty(param.lane) && !string.IsNullOrEmpty(param.count))
                    AddTransit(record.type, record.subtype, tsId, int.Parse(param.lane), int.Parse(param.count), needUpateListView);
        }

        /// <summary>
        /// Only messages with status 0 are counted, each as a single occurrence.
        /// VehicleTransitAnalytic goes to the transit path and every other analytic id goes to the
        /// event path.
        /// </summary>
        public void Add(Msg msg, bool needUpateListView)
        {
            if (msg.GetParamAsInt32("status") == 0)
            {
                var tsId = msg.GetParam("ts_id");
                var analyticId = msg.GetParam("analytic_id");
                var lane = msg.GetParamAsInt32("lane");
                if (analyticId == "VehicleTransitAnalytic")
                    AddTransit(msg.GetParam("type"), msg.GetParam("subtype"), tsId, lane, 1, needUpateListView);
                else
                    AddEvent(analyticId, tsId, lane, 1, needUpateListView);
            }
        }

        private void AddTransit(string type, string subType, string tsId, int lane, int count, bool needUpateListView)
        {
            // Lane 0 or a negative lane is ignored entirely, and SetMaxLanes is not called for it
            // either.
            if (lane > 0)
            {
                TsEvents.SetMaxLanes(tsId, lane);
                // A transit needs at least a type or a subtype. If both are empty, only the lane
                // maximum is updated.
                if (!string.IsNullOrEmpty(type) || !string.IsNullOrEmpty(subType))
                {
                    // The boolean AddType returns is forwarded to the listener as isRebuild.
                    var typeAdded = TsEvents.Transit.VehicleTransit.AddType(tsId, type, subType, lane, count);
                    if (needUpateListView)
                        UpadteListViewCall(TsEvents.Transit.VehicleTransit.FindType(type, subType), tsId, lane, typeAdded);
                }
            }
        }

        private void AddEvent(string analyticId, string tsId, int lane, int count, bool needUpateListView)
        {
            if (lane > 0)
            {
                TsEvents.SetMaxLanes(tsId, lane);
                SubAnalytic subAnalytic = null;
                
                // The id is compared against each sub-analytic's AnalyticId in this order, and the
                // first match wins. For an unknown id with lane 3, SetMaxLanes still records lane
                // 3, but no count is added and no notification is sent.
                if (analyticId == TsEvents.Others.TrafficJam.AnalyticId)
                    subAnalytic = TsEvents.Others.TrafficJam;
                else if (analyticId == TsEvents.Violations.WrongDirection.AnalyticId)
                    subAnalytic = TsEvents.Violations.WrongDirection;
                else if (analyticId == TsEvents.Others.VehicleStop.AnalyticId)
                    subAnalytic = TsEvents.Others.VehicleStop;
                else if (analyticId == TsEvents.Violations.RoadAccident.AnalyticId)
                    subAnalytic = TsEvents.Violations.RoadAccident;
                else if (analyticId == TsEvents.Violations.Overspeed.AnalyticId)
                    subAnalytic = TsEvents.Violations.Overspeed;
                else if (analyticId == TsEvents.Others.SpeedDecrease.AnalyticId)
                    subAnalytic = TsEvents.Others.SpeedDecrease;
                else if (analyticId == TsEvents.Others.LostCargo.AnalyticId)
                    subAnalytic = TsEvents.Others.LostCargo;
                
                if (subAnalytic != null)
                {
                    subAnalytic.AddEventByLane(tsId, lane, count);
                    if (needUpateListView)
                        UpadteListViewCall(subAnalytic, tsId, lane);
                }
            }
        }
    }
}
