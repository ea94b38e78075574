/*
 * Keeps two sets of counts, online and archive, and shows each as a list of group rows and event
 * or vehicle rows, with one column per lane of each detector. Online messages add to their set one
 * at a time. The set's update callback then either rewrites a single cell or rebuilds the whole
 * list. Archive counts are cleared when an interval is requested, and they fill as the core's
 * replies arrive. Every rebuild reads the shared filters in MainForm._statisticFilters, so the
 * filter dialog, the group marks and incoming data all end in the same rebuild.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Misc;
using Newtonsoft.Json;
using tv_module.CustomControls;

#endregion

namespace tv_module
{
    /// <summary>
    /// The statistic tab: the online counts that ADD_EVENT adds to, and the counts of an interval
    /// that are asked of the core (React GET_STATISTIC) and come as ADD_COMPRESS_EVENTS and
    /// ADD_COMPRESS_PROTOCOLS. Rows are the events and the vehicle types, columns the lanes of each
    /// detector; the filters leave out what they mark "-".
    /// </summary>
    public partial class StatisticPanel : UserControl
    {
        public delegate void OnSendReact(React react);
        /// <summary>
        /// Stays null until the owner assigns it; a request made while it is null is prepared but
        /// not sent.
        /// </summary>
        public OnSendReact SendReact;

        private readonly DetectorStatistic _onlineStatistic = new DetectorStatistic();
        private readonly DetectorStatistic _archiveStatistic = new DetectorStatistic();
        /// <summary>
        /// Replaced as a whole by AddTypes and handed to the filter dialog each time it opens.
        /// </summary>
        private List<Types> _types = new List<Types>();
        /// <summary>
        /// Counts only the online events that pass the test in AddEvent, not every message.
        /// </summary>
        private int _onlineEvents;
        /// <summary>
        /// Null until the first request; buttonPrint_Click then passes null as the interval.
        /// </summary>
        private DateTime? _archiveFrom;
        private DateTime? _archiveTo;

        public StatisticPanel()
        {
            InitializeComponent();
            DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);
            BackColor = Colors.Ctrl;
            // Only the online set reports changes cell by cell; archive data rebuilds the list
            // once per message instead.
            _onlineStatistic.UpadteListView += new DetectorStatistic.OnUpadteListView(updateOnline);
            // Building both lists here gives them their columns and group rows before any data
            // arrives.
            rebuild(listViewOnline, _onlineStatistic);
            rebuild(listViewArchive, _archiveStatistic);
        }

        public void AddEvent(Msg msg)
        {
            _onlineStatistic.Add(msg, true);
            // Vehicle transit messages, and messages whose status is not 0, change the counts but
            // not the tab's event number.
            if (msg.GetParamAsInt32("status") == 0 && msg.GetParam("analytic_id") != "VehicleTransitAnalytic")
                tabPageOnline.Text = Localization.FormatTabEventsText(++_onlineEvents);
        }

        /// <summary>
        /// data: the JSON list of CompressEventRecord of detector ts_id.
        /// </summary>
        public void AddCompressEvents(Msg msg)
        {
            foreach (var record in JsonConvert.DeserializeObject<List<CompressEventRecord>>(msg.GetParam("data")))
                _archiveStatistic.Add(record, msg.GetParam("ts_id"), false);
            rebuild(listViewArchive, _archiveStatistic);
        }

        /// <summary>
        /// data: the JSON list of ProtocolRecord of detector ts_id.
        /// </summary>
        public void AddCompressProtocols(Msg msg)
        {
            foreach (var record in JsonConvert.DeserializeObject<List<ProtocolRecord>>(msg.GetParam("data")))
                _archiveStatistic.Add(record, msg.GetParam("ts_id"), false);
            rebuild(listViewArchive, _archiveStatistic);
        }

        /// <summary>
        /// data: the JSON list of the vehicle Types that the filter dialog offers.
        /// </summary>
        public void AddTypes(Msg msg)
        {
            _types = JsonConvert.DeserializeObject<List<Types>>(msg.GetParam("data"));
        }

        public void CleanStatisticOnlineTab()
        {
            _onlineStatistic.Reset();
            _onlineEvents = 0;
            tabPageOnline.Text = Localization.FormatTabEventsText();
            // The list is rebuilt after the reset, so its old cells do not stay on screen.
            rebuild(listViewOnline, _onlineStatistic);
        }

        /// <summary>
        /// The interval goes to the core in milliseconds since the Unix epoch, as ADD_EVENT gives
        /// its time.
        /// </summary>
        private void buttonRequest_Click(object sender, EventArgs e)
        {
            // Stored so that the printed interval is the one requested, even if the pickers change
            // afterwards.
            _archiveFrom = dateTimePickerFrom.Value.ToUniversalTime();
            _archiveTo = dateTimePickerTo.Value.ToUniversalTime();
            // Clearing before the request keeps counts from an earlier interval out of the replies
            // to this one.
            _archiveStatistic.Reset();
            rebuild(listViewArchive, _archiveStatistic);

            var setup = MainForm._SetupParams._setup_msg;
            var react = new React(setup.SourceType, setup.SourceId, "GET_STATISTIC");
            react.SetParam("from", toEpoch(_archiveFrom.Value).ToString());
            react.SetParam("to", toEpoch(_archiveTo.Value).ToString());
            if (SendReact != null)
                SendReact(react);
        }

        private static long toEpoch(DateTime timeUtc)
        {
            // Whole milliseconds after the base time; a time 1.5 s after it gives 1500.
            return (long)(timeUtc - DetectorIncidents.ToDateTimeFromEpoch(0)).TotalMilliseconds;
        }

        private void buttonFilter_Click(object sender, EventArgs e)
        {
            using (var form = new StatisticFilterForm(_types))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Both lists are rebuilt because the filters apply to each of them.
                    rebuild(listViewOnline, _onlineStatistic);
                    rebuild(listViewArchive, _archiveStatistic);
                }
            }
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            // The archive tab prints with its requested interval; any other tab prints the online
            // counts with none.
            if (tabControlStatistic.SelectedTab == tabPageArchive)
                new Printer().PrintStatistic(_archiveStatistic.TsEvents, _archiveFrom, _archiveTo);
            else
                new Printer().PrintStatistic(_onlineStatistic.TsEvents, null, null);
        }

        /// <summary>
        /// A click on the mark of a group row opens or closes the group.
        /// </summary>
        private void listView_Click(object sender, EventArgs e)
        {
            var listView = (ListViewCustom)sender;
            var info = listView.HitTest(listView.PointToClient(Control.MousePosition));
            // Only a click in column 0 of a row counts, since that column holds the group's
            // "+"/"-" mark.
            if (info.Item == null || info.Item.SubItems.IndexOf(info.SubItem) != 0)
                return;
            var statistic = listView == listViewOnline ? _onlineStatistic : _archiveStatistic;
            foreach (var group in new Analytic[] { statistic.TsEvents.Violations, statistic.TsEvents.Others, statistic.TsEvents.Transit })
            {
                // Compares references with the items that addGroup made in the latest rebuild.
                if (group.Item == info.Item)
                {
                    group.IsCollaps = !group.IsCollaps;
                    rebuild(listView, statistic);
                    return;
                }
            }
        }

        /// <summary>
        /// A new count is written into its cell; a new lane, detector or vehicle type rebuilds the list.
        /// </summary>
        private void updateOnline(SubAnalytic subAnalytic, string tsId, int lane, bool isRebuild)
        {
            // Finds the cell by the column's Tag key rather than its header text; -1 means the
            // detector or lane has no column yet.
            int column = listViewOnline.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => Equals(c.Tag, columnKey(tsId, lane)));
            // A row that is filtered out or inside a collapsed group has no item in this list, so
            // a full rebuild is used in place of writing one cell.
            if (isRebuild || column < 0 || subAnalytic.Item == null || subAnalytic.Item.ListView != listViewOnline)
                rebuild(listViewOnline, _onlineStatistic);
            else
                subAnalytic.Item.SubItems[column].Text = subAnalytic.GetEventCountByLane(tsId, lane).ToString();
        }

        private static string columnKey(string tsId, int lane)
        {
            // Detector "A", lane 2 gives "A/2"; rebuild stores this key in the column's Tag.
            return tsId + "/" + lane;
        }

        private static bool isShown(List<StatisticFilter> filters, string param)
        {
            var filter = filters.Find(f => f.param == param);
            // An item with no filter entry is shown; one with an entry is shown only while that
            // entry's IsCollaps is true.
            return filter == null || filter.IsCollaps;
        }

        private void rebuild(ListViewCustom listView, DetectorStatistic statistic)
        {
            var events = statistic.TsEvents;
            var filters = MainForm._statisticFilters;
            // Each pair is a detector and its lane count; detectors that the filter hides get no
            // columns.
            var lanes = events.MaxLines.Where(ts => isShown(filters.Tss, ts.Key)).ToList();

            // BeginUpdate and EndUpdate hold off redrawing while the list is cleared and refilled.
            listView.BeginUpdate();
            listView.Items.Clear();
            listView.Columns.Clear();
            listView.AddColumn(new ColumnHeader { Text = string.Empty, Width = 20 });
            listView.AddColumn(new ColumnHeader { Text = StringResource.TYPE_EVENT, Width = 150 });
            // A detector with 3 lanes adds 3 columns, with keys "A/1", "A/2" and "A/3".
            foreach (var ts in lanes)
                for (int lane = 1; lane <= ts.Value; lane++)
                    listView.AddColumn(new ColumnHeader { Text = MainForm._SetupParams.GetTsName(ts.Key) + " " + Localization.FormatColumnName(lane), Width = 110, Tag = columnKey(ts.Key, lane) });

            // A group row is added even when its group is collapsed, so it can still be clicked
            // open.
            addGroup(listView, events.Violations, StringResource.TRAFFIC_VIOLATIONS);
            if (!events.Violations.IsCollaps)
                foreach (var subAnalytic in new SubAnalytic[] { events.Violations.WrongDirection, events.Violations.RoadAccident, events.Violations.Overspeed })
                    if (isShown(filters.Events, subAnalytic.AnalyticId))
                        addRow(listView, Localization.GetAnalyticName(subAnalytic.AnalyticId), subAnalytic, lanes);

            addGroup(listView, events.Others, StringResource.OTHER_EVENTS);
            if (!events.Others.IsCollaps)
                foreach (var subAnalytic in new SubAnalytic[] { events.Others.TrafficJam, events.Others.VehicleStop, events.Others.SpeedDecrease, events.Others.LostCargo })
                    if (isShown(filters.Events, subAnalytic.AnalyticId))
                        addRow(listView, Localization.GetAnalyticName(subAnalytic.AnalyticId), subAnalytic, lanes);

            addGroup(listView, events.Transit, StringResource.NUMBER_VEHICLES);
            if (!events.Transit.IsCollaps)
                foreach (var type in events.Transit.VehicleTransit.Types)
                    foreach (var subType in type.Value)
                    {
                        // Vehicle rows are named "type:subtype", and the vehicle filter matches
                        // that same name.
                        var name = string.Format("{0}:{1}", type.Key, subType.Key);
                        if (isShown(filters.Vehicles, name))
                            addRow(listView, name, subType.Value, lanes);
                    }
            listView.EndUpdate();
        }

        private static void addGroup(ListViewCustom listView, Analytic group, string name)
        {
            // "+" marks a collapsed group and "-" an open one; the item is kept so a click can be
            // matched to its group.
            group.Item = new ListViewItem(new[] { group.IsCollaps ? "+" : "-", name });
            listView.Items.Add(group.Item);
        }

        private static void addRow(ListViewCustom listView, string name, SubAnalytic subAnalytic, List<KeyValuePair<string, int>> lanes)
        {
            var cells = new List<string> { string.Empty, name };
            // Cells follow the same detector and lane order as the columns in rebuild, so each
            // count lands under its own lane.
            foreach (var ts in lanes)
                for (int lane = 1; lane <= ts.Value; lane++)
                    cells.Add(subAnalytic.GetEventCountByLane(ts.Key, lane).ToString());
            // The item is kept so that updateOnline can later rewrite a single cell of it.
            subAnalytic.Item = new ListViewItem(cells.ToArray());
            listView.Items.Add(subAnalytic.Item);
        }
    }
}
