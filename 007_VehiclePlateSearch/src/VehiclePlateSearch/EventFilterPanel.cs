/*
 * A composite filter panel for detection events. The nested FilterPanel supplies the base filters,
 * and this control adds speed, processing time, alarm type, comment, operator, red light and
 * accepted-state filters. Reading Filter copies the base filters into a new FilterCreator and
 * appends each child's filter. Checking an alarm type enables the child filter for that kind of
 * alarm. The constructor wires user-list updates, fills the alarm types, resets every child and
 * then restores the saved date range.
 */
namespace VehiclePlateSearch
{
    using DRAREREX.Misc.Database.Implementation;
    using DRAREREX.Misc.Reflection;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VehiclePlateSearch.AdditionallyUI;
    using VehiclePlateSearch.Misc;
    using VehiclePlateSearch.UI;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Interfaces;

    public class EventFilterPanel : UserControl, IResetable
    {
        private System.Windows.Forms.TableLayoutPanel addFilterTable;
        private SpeedPanelFilter speedValidityPanelFilter;
        private SpeedPanelFilter speedOverPanelFilter;
        private FilterPanel filterPanel;
        private SpeedPanelFilter alarmAcceptanceTimeFilter;
        private CheckListFilter alarmTypeFilter;
        private PlatePanelFilter commentPanelFilter;
        private Label label1;
        private ComboBox comboAccepted;
        private CheckListFilter checkListMarkedUsers;
        private CheckListFilter checkListAcceptedUsers;
        private SpeedPanelFilter redLigthFilter;
        private IContainer components;
        public EventFilterPanel()
        {
            this.InitializeComponent();
            DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);

            // Both user check lists subscribe to the same users list, so one update refreshes
            // both.
            Misc.FilterDetailQuery.Handle.GetBaseObjectLst<Misc.DbConvertor.UsersBaseObjectLst>().OnUpdateItems += 
                this.checkListMarkedUsers.OnUpdateItems;
            Misc.FilterDetailQuery.Handle.GetBaseObjectLst<Misc.DbConvertor.UsersBaseObjectLst>().OnUpdateItems += 
                this.checkListAcceptedUsers.OnUpdateItems;
            this.fillAlarmsFilter();
            this.Reset();
            // This must follow Reset, because Reset unchecks the date pickers and would undo the
            // restored range.
            this.filterPanel.datePanelFilter.LoadDateTime();
        }

        private void fillAlarmsFilter()
        {
            List<ContainerItem<object>> list = new List<ContainerItem<object>>();
            foreach (VehicleTracerCommon.IOption alarm in AlarmFactory.Alarms)
            {
                // Each alarm is listed by its text, with its int id as the value that
                // alarmTypeFilter_ItemCheckChanged casts back.
                list.Add(new ContainerItem<object>(alarm.ToString(), alarm.ToInt()));
            }

            this.alarmTypeFilter.UpdateItems(list);
        }

        public DRAREREX.Misc.Database.Implementation.FilterCollection Filter
        {
            get
            {
                // A new creator is built on every read, so each access returns a fresh collection.
                FilterCreator creator = new FilterCreator();

                creator.Copy(this.filterPanel.Filter);

                creator.Add(this.speedValidityPanelFilter.CreateFilter(creator));
                creator.Add(this.speedOverPanelFilter.CreateFilter(creator));
                creator.Add(this.alarmAcceptanceTimeFilter.CreateFilter(creator));
                creator.Add(this.alarmTypeFilter.CreateFilter(creator));
                creator.Add(this.commentPanelFilter.CreateFilter(creator));

                creator.Add(this.checkListMarkedUsers.CreateFilter(creator));
                creator.Add(this.checkListAcceptedUsers.CreateFilter(creator));
                creator.Add(this.redLigthFilter.CreateFilter(creator));

                // Index 0 adds no condition. Index 1 filters is_processed by 0 and index 2 filters
                // it by 1.
                if (this.comboAccepted.SelectedIndex > 0)
                    creator.Add(creator.CreateFilter(comboAccepted.Tag as string, comboAccepted.SelectedIndex - 1));

                return creator.Filter;
            }
        }

        [Browsable(true)]
        public event EventHandler<CheckedSelectedItemCountEventArgs> DetectorCheckedItemsSelected
        {
            add { this.filterPanel.DetectorCheckedItemsSelected += value; }
            remove { this.filterPanel.DetectorCheckedItemsSelected -= value; }
        }

        public void Reset()
        {
            // Resets every non-null field that implements IResetable, found by reflection, then
            // returns the combo to the entry that adds no condition.
            foreach (IResetable resetable in ReflectionHelper.FindFieldValues<IResetable>(this))
            {
                if (resetable != null)
                    resetable.Reset();
            }

            this.comboAccepted.SelectedIndex = 0;
        }

        private void alarmTypeFilter_ItemCheckChanged(object sender, ItemCheckEventArgsEx e)
        {
            int alarmTypeID = (int)e.Items;
            bool enable = (e.CheckState == CheckState.Checked);

            Control control = null;
            // The checks run in order and a later match overwrites control. An id that matches
            // several kinds enables only the last match, with speed taking precedence over red
            // light and red light over manual.
            if (AlarmFactory.CheckManualAlarm(alarmTypeID))
                control = this.checkListMarkedUsers;

            if (AlarmFactory.CheckRedLightAlarm(alarmTypeID))
                control = this.redLigthFilter;

            if (AlarmFactory.CheckSpeedAlarm(alarmTypeID))
                control = this.speedOverPanelFilter;

            if (control != null)
                control.Enabled = enable;
        }

        private void comboAccepted_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The accepted-users list is disabled on index 1, the is_processed = 0 entry, and
            // enabled otherwise.
            this.checkListAcceptedUsers.Enabled = !(this.comboAccepted.SelectedIndex == 1);
        }

        public string PlateText
        {
            // Passes straight through to the plate filter nested in filterPanel.
            get { return this.filterPanel.platePanelFilter.Plate; }
            set { this.filterPanel.platePanelFilter.Plate = value; }
        }
        public bool FilterIgnoreSpace
        {
            get { return this.filterPanel.platePanelFilter.chFilterIgnoreSpace.Checked; }
            set { this.filterPanel.platePanelFilter.chFilterIgnoreSpace.Checked = value; }
        }
        public bool AllowContactingReport
        {
            set { this.filterPanel.platePanelFilter.AllowContactingReport = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each child's FilterName and Tag name the database column it filters. The speed panels
        /// allow values from 0 to 300 and the processing-period panel from 0 to 3600.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EventFilterPanel));
            this.label1 = new Label();
            this.comboAccepted = new ComboBox();
            this.addFilterTable = new TableLayoutPanel();
            this.speedOverPanelFilter = new SpeedPanelFilter();
            this.redLigthFilter = new SpeedPanelFilter();
            this.checkListMarkedUsers = new CheckListFilter();
            this.checkListAcceptedUsers = new CheckListFilter();
            this.commentPanelFilter = new PlatePanelFilter();
            this.alarmTypeFilter = new CheckListFilter();
            this.alarmAcceptanceTimeFilter = new SpeedPanelFilter();
            this.filterPanel = new FilterPanel();
            this.speedValidityPanelFilter = new SpeedPanelFilter();
            this.addFilterTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboAccepted
            // 
            resources.ApplyResources(this.comboAccepted, "comboAccepted");
            this.comboAccepted.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAccepted.FormattingEnabled = true;
            this.comboAccepted.Items.AddRange(new object[] {
                resources.GetString("comboAccepted.Items"),
                resources.GetString("comboAccepted.Items1"),
                resources.GetString("comboAccepted.Items2")});
            this.comboAccepted.Name = "comboAccepted";
            this.comboAccepted.Tag = "detection_events.is_processed";
            this.comboAccepted.SelectedIndexChanged += new System.EventHandler(this.comboAccepted_SelectedIndexChanged);
            // 
            // addFilterTable
            // 
            resources.ApplyResources(this.addFilterTable, "addFilterTable");
            this.addFilterTable.Controls.Add(this.redLigthFilter, 0, 1);
            this.addFilterTable.Controls.Add(this.checkListMarkedUsers, 0, 2);
            this.addFilterTable.Controls.Add(this.speedOverPanelFilter, 0, 0);
            this.addFilterTable.Name = "addFilterTable";
            // 
            // speedOverPanelFilter
            // 
            resources.ApplyResources(this.speedOverPanelFilter, "speedOverPanelFilter");
            this.speedOverPanelFilter.FilterName = "detection_events.speed_over";
            this.speedOverPanelFilter.MaxAllowedValue = 300;
            this.speedOverPanelFilter.MinAllowedValue = 0;
            this.speedOverPanelFilter.Name = "speedOverPanelFilter";
            this.speedOverPanelFilter.Tag = "detection_events.speed_over";
            // 
            // redLigthFilter
            // 
            resources.ApplyResources(this.redLigthFilter, "redLigthFilter");
            this.redLigthFilter.FilterName = "detection_events.red_light_on_period";
            this.redLigthFilter.MaxAllowedValue = 300;
            this.redLigthFilter.MinAllowedValue = 0;
            this.redLigthFilter.Name = "redLigthFilter";
            this.redLigthFilter.Tag = "detection_events.red_light_on_period";
            // 
            // checkListMarkedUsers
            // 
            resources.ApplyResources(this.checkListMarkedUsers, "checkListMarkedUsers");
            this.checkListMarkedUsers.DefaultCheckStatus = false;
            this.checkListMarkedUsers.FilterName = "detection_events_marked_operator.user_id";
            this.checkListMarkedUsers.Name = "checkListMarkedUsers";
            this.checkListMarkedUsers.Sorted = true;
            this.checkListMarkedUsers.Tag = "detection_events_marked_operator.user_id";
            // 
            // checkListAcceptedUsers
            // 
            resources.ApplyResources(this.checkListAcceptedUsers, "checkListAcceptedUsers");
            this.checkListAcceptedUsers.DefaultCheckStatus = false;
            this.checkListAcceptedUsers.FilterName = "detection_events_operator.user_id";
            this.checkListAcceptedUsers.Name = "checkListAcceptedUsers";
            this.checkListAcceptedUsers.Sorted = true;
            this.checkListAcceptedUsers.Tag = "detection_events_operator.user_id";
            // 
            // commentPanelFilter
            // 
            this.commentPanelFilter.AllowContactingReport = true;
            resources.ApplyResources(this.commentPanelFilter, "commentPanelFilter");
            this.commentPanelFilter.FilterName = "catch_db.comment";
            this.commentPanelFilter.FilterPatternCondition = null;
            this.commentPanelFilter.Name = "commentPanelFilter";
            this.commentPanelFilter.Plate = "";
            this.commentPanelFilter.Tag = "catch_db.comment";
            this.commentPanelFilter.TypeTextSearch = Misc.TypeTextSearch.Like;
            // 
            // alarmTypeFilter
            // 
            resources.ApplyResources(this.alarmTypeFilter, "alarmTypeFilter");
            this.alarmTypeFilter.DefaultCheckStatus = false;
            this.alarmTypeFilter.FilterName = "event_types.event_type_id";
            this.alarmTypeFilter.Name = "alarmTypeFilter";
            this.alarmTypeFilter.Sorted = true;
            this.alarmTypeFilter.Tag = "event_types.event_type_id";
            this.alarmTypeFilter.ItemCheckChanged += new System.EventHandler<ItemCheckEventArgsEx>(this.alarmTypeFilter_ItemCheckChanged);
            // 
            // alarmAcceptanceTimeFilter
            // 
            resources.ApplyResources(this.alarmAcceptanceTimeFilter, "alarmAcceptanceTimeFilter");
            this.alarmAcceptanceTimeFilter.FilterName = "detection_events.processing_period";
            this.alarmAcceptanceTimeFilter.MaxAllowedValue = 3600;
            this.alarmAcceptanceTimeFilter.MinAllowedValue = 0;
            this.alarmAcceptanceTimeFilter.Name = "alarmAcceptanceTimeFilter";
            this.alarmAcceptanceTimeFilter.Tag = "detection_events.processing_period";
            // 
            // filterPanel
            // 
            resources.ApplyResources(this.filterPanel, "filterPanel");
            this.filterPanel.IsEvents = true;
            this.filterPanel.Name = "filterPanel";
            // 
            // speedValidityPanelFilter
            // 
            resources.ApplyResources(this.speedValidityPanelFilter, "speedValidityPanelFilter");
            this.speedValidityPanelFilter.FilterName = "detection_events.valid_speed";
            this.speedValidityPanelFilter.MaxAllowedValue = 300;
            this.speedValidityPanelFilter.MinAllowedValue = 0;
            this.speedValidityPanelFilter.Name = "speedValidityPanelFilter";
            this.speedValidityPanelFilter.Tag = "detection_events.valid_speed";
            // 
            // EventFilterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addFilterTable);
            this.Controls.Add(this.checkListAcceptedUsers);
            this.Controls.Add(this.comboAccepted);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.alarmTypeFilter);
            this.Controls.Add(this.commentPanelFilter);
            this.Controls.Add(this.alarmAcceptanceTimeFilter);
            this.Controls.Add(this.filterPanel);
            this.Controls.Add(this.speedValidityPanelFilter);
            this.Name = "EventFilterPanel";
            this.addFilterTable.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
