/*
 * Keeps event counts for a set of traffic detectors, keyed by detector id and lane number, and
 * sorts them into violations, other events and vehicle transits. Every counter derives from
 * RoadLanes, whose nested dictionary adds counts per detector and lane. The named subclasses only
 * set an analytic id, which is used to look up a display name. VehicleTransit adds an outer key of
 * vehicle type and subtype and creates a counter the first time a pair is seen. TsEvents holds the
 * three groups together with the largest lane count seen per detector, which the report printer
 * reads to size its columns and pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace tv_module
{
    /// <summary>
    /// Base for entries that carry the list view row they are shown in; Item stays null until a
    /// caller assigns it.
    /// </summary>
    public class ListItem
    {
        public ListViewItem Item;
    }

    public class Analytic : ListItem
    {
        public bool IsCollaps = false;
    }

    /// <summary>
    /// Outer key is the detector id, inner key the lane number, value the running count; the
    /// printer looks lanes up 1-based, so lane 1 is the first column.
    /// </summary>
    public class RoadLanes : ListItem  // keys count of the road lanes gather from each detector
    {
        public Dictionary<string, Dictionary<int, int>> Lanes = new Dictionary<string, Dictionary<int, int>>();

        /// <summary>
        /// Adds count to the total for one detector and lane, creating the inner dictionary or lane
        /// entry on first use. Example: (A,2,3) then (A,2,4) leaves 7 for lane 2, and a later
        /// (A,1,5) adds lane 1 with 5 beside it. Counts are added unchecked, so a negative count
        /// lowers the total.
        /// </summary>
        public void AddEventByLane(string tsId, int laneNunber, int count)
        {
            if (this.Lanes.ContainsKey(tsId))
            {
                if (this.Lanes[tsId].ContainsKey(laneNunber))
                {
                    this.Lanes[tsId][laneNunber] += count;
                    return;
                }
    
                // Known detector, new lane: the lane starts at count rather than being added to.
                this.Lanes[tsId][laneNunber] = count;
            }
            else
            {
                Dictionary<int, int> newDictionary = new Dictionary<int, int>();
                newDictionary[laneNunber] = count;
                this.Lanes[tsId] = newDictionary;
            }
        }

        /// <summary>
        /// Returns 0 for an unknown detector or lane, so callers can ask for any pair without
        /// testing keys first.
        /// </summary>
        public int GetEventCountByLane(string tsId, int laneNunber)
        {
            if (this.Lanes.ContainsKey(tsId) && this.Lanes[tsId].ContainsKey(laneNunber))
            {
                return this.Lanes[tsId][laneNunber];
            }

            return 0;
        }
    }

    /// <summary>
    /// RoadLanes counter that also carries an AnalyticId; the three-argument constructor seeds it
    /// with a first count, which is how VehicleTransit creates a subtype entry.
    /// </summary>
    public class SubAnalytic : RoadLanes
    {
        public string AnalyticId;

        public SubAnalytic() { }
        public SubAnalytic(string tsId, int laneNunber, int count)
        {
            AddEventByLane(tsId, laneNunber, count);
        }
    }

    #region for table transit

    public class VehicleTransit
    {
        /// <summary>
        /// Outer key is vehicle type, inner key subtype; each value holds counts per detector and
        /// lane.
        /// </summary>
        private Dictionary<string, Dictionary<string, SubAnalytic>> _types = new Dictionary<string, Dictionary<string, SubAnalytic>>(); //цвет, тип, [LineNumbers]
        public Dictionary<string, Dictionary<string, SubAnalytic>> Types { get { return _types; } }

        /// <summary>
        /// Drops every type and subtype, so the next AddType starts from empty.
        /// </summary>
        public void Reset()
        {
            this._types.Clear();
        }

        /// <summary>
        /// Returns true when the call created a subtype entry, whether under a new type or a known
        /// one, and false when it only added to an existing entry. Example: the first
        /// (A,"car","sedan",1,2) returns true; an identical second call returns false and leaves
        /// lane 1 at 4.
        /// </summary>
        public bool AddType(string tsId, string type, string subType, int lane, int count)
        {
            SubAnalytic subAnalytic = null;

            if (this._types.ContainsKey(type))
            {
                if (this._types[type].ContainsKey(subType))
                {
                    subAnalytic = this._types[type][subType];
                    subAnalytic.AddEventByLane(tsId, lane, count);
                    return false;
                }
                else
                {
                    subAnalytic = new SubAnalytic(tsId, lane, count);
                    this._types[type].Add(subType, subAnalytic);
                }
            }
            else
            {
                Dictionary<string, SubAnalytic> newDictionary = new Dictionary<string, SubAnalytic>();
                subAnalytic = new SubAnalytic(tsId, lane, count);
                newDictionary.Add(subType, subAnalytic);
                this._types.Add(type, newDictionary);
            }

            return true;
        }

        /// <summary>
        /// Returns null when either key is absent, whereas GetEventCountByLane answers a missing
        /// key with 0.
        /// </summary>
        public SubAnalytic FindType(string type, string subType)
        {
            SubAnalytic result = null;

            if (this._types.ContainsKey(type) && this._types[type].ContainsKey(subType))
            {
                result = this._types[type][subType];
            }

            return result;
        }
    }

    #endregion for table transit

    /// <summary>
    /// This and the following counter classes differ only by AnalyticId, which the printer passes
    /// to Localization.GetAnalyticName to label the row.
    /// </summary>
    public class TrafficJam : SubAnalytic
    {
       /// <summary>
        /// analytic name "TrafficJam" Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public TrafficJam() { AnalyticId = "TrafficJamAnalytic"; }
    }
    public class WrongDirection : SubAnalytic
    {
       /// <summary>
        /// analytic name "WrongDirection" Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public WrongDirection() { AnalyticId = "WrongDirectionAnalytic"; }
    }
    public class VehicleStop : SubAnalytic
    {
        /// <summary>
        /// analytic name "VehicleStop" Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public VehicleStop() { AnalyticId = "VehicleStopAnalytic"; }
    }
    public class RoadAccident : SubAnalytic
    {
       /// <summary>
        /// analytic name "RoadAccident" Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public RoadAccident() { AnalyticId = "RoadAccidentAnalytic"; } 
    }
    public class Overspeed : SubAnalytic
    {
        /// <summary>
        /// analytic name "Overspeed" Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public Overspeed() { AnalyticId = "OverspeedAnalytic"; }
    }
    public class SpeedDecrease : SubAnalytic
    {
        /// <summary>
        /// analytic name "SpeedDecrease"
        /// </summary>
        public SpeedDecrease() { AnalyticId = "SpeedDecreaseAnalytic"; }
    }
    public class LostCargo : SubAnalytic
    {
        /// <summary>
        /// analytic name "LostCargo"; Dictionary<TsId, Dictionary<LaneNumber, count>>
        /// </summary>
        public LostCargo() { AnalyticId = "LostCargoAnalytic"; }
    }

    /// <summary>
    /// Grouping printed under the traffic violations heading of the statistic report, in field
    /// order.
    /// </summary>
    public class Violations : Analytic
    {
       /// <summary>
        /// class contain events of violation type: wrong direction, Traffic accident, over speed
        /// </summary>
        public WrongDirection WrongDirection = new WrongDirection();
        public RoadAccident RoadAccident = new RoadAccident();
        public Overspeed Overspeed = new Overspeed();
    }

    public class Others : Analytic
    {
       /// <summary>
        /// class contain events: traffic jam, stopped vehicle, speed decrease
        /// </summary>
        public TrafficJam TrafficJam = new TrafficJam();
        public VehicleStop VehicleStop = new VehicleStop();
        public SpeedDecrease SpeedDecrease = new SpeedDecrease();
        public LostCargo LostCargo = new LostCargo();
    }

    public class Transits : Analytic
    {
       /// <summary>
        /// class contain vehicle transit counts by type and subtype
        /// </summary>
        public VehicleTransit VehicleTransit = new VehicleTransit();
    }

    /// <summary>
    /// One instance gathers all shown counts; its counters are created with the object and filled
    /// in place, never replaced.
    /// </summary>
    public class TsEvents
    {
        public Violations Violations = new Violations();
        public Others Others = new Others();
        public Transits Transit = new Transits();

        /// <summary>
        /// For each detector, the largest lane count reported so far.
        /// </summary>
        private Dictionary<String, int> maxLines = new Dictionary<string, int>(); //<TsId, LinesCount>
        /// <summary>
        /// Rebuilt as a new dictionary on every read, inserting detectors sorted by the display
        /// name from the shared setup parameters; changing the result does not touch maxLines.
        /// </summary>
        public Dictionary<String, int> MaxLines { get
                                                  {
                                                      return this.maxLines.OrderBy(entry => MainForm._SetupParams.GetTsName(entry.Key))
                                                                          .ToDictionary((entry) => entry.Key, (entry) => entry.Value);
                                                  }                                                  
                                                }

        /// <summary>
        /// Only ever raises the stored value: (A,3) then (A,2) keeps 3, and a later (A,5) makes it
        /// 5.
        /// </summary>
        public void SetMaxLanes(string tsId, int lanes)
        {
            if (!this.maxLines.ContainsKey(tsId) || this.maxLines[tsId] < lanes)
            {
                this.maxLines[tsId] = lanes;
            }
        }

        /// <summary>
        /// Sums the per-detector maxima: A=5 and B=3 give 8; with no detectors the result is 0.
        /// </summary>
        public int GetLinesCount()
        {
            int linesCount = 0;

            foreach (int value in maxLines.Values)
            {
                linesCount += value;
            }

            return linesCount;
        }
    }
}
