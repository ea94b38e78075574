using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.LocalizationForm;
using tv_module.CustomControls;
using tv_module.Win32Api;

namespace tv_module
{
    public class StatisticFilterForm : Form
    {
        private const int ColumnAddWidth = 20;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private ButtonCustom buttonOk;
        private ButtonCustom buttonCance;
        private FilterListView listViewTss;
        private FilterListView listViewEvents;
        private FilterListView listViewVehicles;
        private ColumnHeader columnDetector;
        private ColumnHeader columnDetectorAdd;
        private ColumnHeader columnEvent;
        private ColumnHeader columnEventAdd;
        private ColumnHeader columnVehicle;
        private ColumnHeader columnVehicleAdd;
        private Label labelTitle;

        public StatisticFilters Filters = new StatisticFilters();
        private List<Types> _types = new List<Types>();
        
        public StatisticFilterForm(List<Types> types)
        {
            _types = types;
            FilllistViewTssFilters();
            FilllistViewEventsFilters();
            FilllistViewVehiclesFilters();

            InitializeComponent();

            FillListViews();

            UILocalizer.Get().Localize(this);
            BackColor = Colors.CtrlForm;
        }

        private void FillListViews()
        {
            FilllistViewTss();
            FilllistViewEvents();
            FilllistViewVehicles();
        }

        private void FilllistViewTss()
        {
            columnDetectorAdd.Width = ColumnAddWidth;
            listViewTss.AddColumn(columnDetectorAdd);
            listViewTss.AddColumn(columnDetector);
            RebuildlistViewTss();
        }

        private void FilllistViewTssFilters()
        {
            foreach (var tsId in MainForm._SetupParams.GetTsModules())
                AddItem(MainForm._SetupParams.GetTsName(tsId.ToString()), tsId.ToString(), Filters.Tss, MainForm._statisticFilters.Tss);
        }

        private void FilllistViewEvents()
        {
            columnEventAdd.Width = ColumnAddWidth;
            listViewEvents.AddColumn(columnEventAdd);
            listViewEvents.AddColumn(columnEvent);
            RebuildlistViewEvents();
        }

        private void FilllistViewEventsFilters()
        {
            AddItem(StringResource.TRAFFIC_JAM_ANALYTIC, "TrafficJamAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.WRONG_DIRECTION_ANALYTIC, "WrongDirectionAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.VEHICLE_STOP_ANALYTIC, "VehicleStopAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.ROAD_ACCIDENT_ANALYTIC, "RoadAccidentAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.OVERSPEED_ANALYTIC, "OverspeedAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.SPEED_DECREASE_ANALYTIC, "SpeedDecreaseAnalytic", Filters.Events, MainForm._statisticFilters.Events);
            AddItem(StringResource.LOSTD_CARGO_ANALYTIC, "LostCargoAnalytic", Filters.Events, MainForm._statisticFilters.Events);
        }

        private void FilllistViewVehicles()
        {
            columnVehicleAdd.Width = ColumnAddWidth;
            listViewVehicles.AddColumn(columnVehicleAdd);
            listViewVehicles.AddColumn(columnVehicle);
            RebuildlistViewViewVehicles();
        }

        private void FilllistViewVehiclesFilters()
        {
            foreach (var type in _types)
            {
                var name = string.Format("{0}:{1}", type.type, type.subtype);
                AddItem(name, name, Filters.Vehicles, MainForm._statisticFilters.Vehicles);
            }                
        }

        private void RebuildlistViewTss()
        {
            RebuildlistView(listViewTss, Filters.Tss);
        }

        private void RebuildlistViewEvents()
        {
            RebuildlistView(listViewEvents, Filters.Events);
        }

        private void RebuildlistViewViewVehicles()
        {
            RebuildlistView(listViewVehicles, Filters.Vehicles);
        }

        private void RebuildlistView(FilterListView listView, List<StatisticFilter> filters)
        {
            var topItem = -1;
            if (listView.TopItem != null)
                topItem = listView.TopItem.Index;

            listView.Items.Clear();
            foreach (var filter in filters)
                AddListViewItem(listView, filter);

            if (topItem >= 0 && listView.Items.Count > topItem)
                listView.TopItem = listView.Items[topItem];
        }

        private void AddItem(string name, string param, List<StatisticFilter> list, List<StatisticFilter> filterList)
        {
            var test = filterList.Find(x => x.param == param);
            var isCollaps = test != null ? test.IsCollaps : true;
            var filter = new StatisticFilter();
            filter.name = name;
            filter.param = param;
            filter.IsCollaps = isCollaps;
            list.Add(filter);
        }

        private void AddListViewItem(ListViewCustom ListView, StatisticFilter filter)
        {
            var items = new List<string>{filter.IsCollaps ? "+" : "-", filter.name};
            filter.Item = new ListViewItem(items.ToArray());
            ListView.Items.Add(filter.Item);
        }

        void buttonOk_Click(object sender, System.EventArgs e)
        {
            MainForm._statisticFilters = Filters;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCance_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void listViewTss_Click(object sender, System.EventArgs e)
        {
            var pnt = listViewTss.PointToClient(Control.MousePosition);
            var info = listViewTss.HitTest(pnt);
            if (info.Item != null)
            {
                var item = info.Item;
                if (info.Item.SubItems.IndexOf(info.SubItem) == 0)
                {
                    foreach (var filter in Filters.Tss)
                    { 
                        if (item == filter.Item)
                        {
                            filter.IsCollaps = !filter.IsCollaps;
                            RebuildlistViewTss();
                        }
                    }
                }
            }
        }

        void listViewEvents_Click(object sender, System.EventArgs e)
        {
            var pnt = listViewEvents.PointToClient(Control.MousePosition);
            var info = listViewEvents.HitTest(pnt);
            if (info.Item != null)
            {
                var item = info.Item;
                if (info.Item.SubItems.IndexOf(info.SubItem) == 0)
                {
                    foreach (var filter in Filters.Events)
                    {
                        if (item == filter.Item)
                        {
                            filter.IsCollaps = !filter.IsCollaps;
                            RebuildlistViewEvents();
                        }
                    }
                }
            }
        }

        void listViewVehicles_Click(object sender, System.EventArgs e)
        {
            var pnt = listViewVehicles.PointToClient(Control.MousePosition);
            var info = listViewVehicles.HitTest(pnt);
            if (info.Item != null)
            {
                var item = info.Item;
                if (info.Item.SubItems.IndexOf(info.SubItem) == 0)
                {
                    foreach (var filter in Filters.Vehicles)
                    {
                        if (item == filter.Item)
                        {
                            filter.IsCollaps = !filter.IsCollaps;
                            RebuildlistViewViewVehicles();
                        }
                    }
                }
            }
        }

        private void MoveForm(object sender, MouseEventArgs e)
        {
            UnsafeNativeMethods.ReleaseCapture();
            UnsafeNativeMethods.DefWindowProc(Handle, 0x0112, 0xf012, System.IntPtr.Zero);
        }

        private void StatisticFilterForm_Load(object sender, System.EventArgs e)
        {
            Region = new Region(CreateRoundRectPath(0, 0, Width, Height, 7));
        }

        private GraphicsPath CreateRoundRectPath(int x, int y, int width, int height, int radius)
        {
            var gp = new GraphicsPath();
            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
            gp.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            gp.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            gp.CloseFigure();
            return gp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(StatisticFilterForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            listViewTss = new FilterListView();
            listViewEvents = new FilterListView();
            listViewVehicles = new FilterListView();
            tableLayoutPanel3 = new TableLayoutPanel();
            buttonOk = new ButtonCustom();
            buttonCance = new ButtonCustom();
            labelTitle = new Label();
            columnDetector = new ColumnHeader();
            columnDetectorAdd = new ColumnHeader();
            columnEvent = new ColumnHeader();
            columnEventAdd = new ColumnHeader();
            columnVehicle = new ColumnHeader();
            columnVehicleAdd = new ColumnHeader();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 2);
            tableLayoutPanel1.Controls.Add(labelTitle, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.MouseDown += MoveForm;

            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(listViewTss, 0, 0);
            tableLayoutPanel2.Controls.Add(listViewEvents, 2, 0);
            tableLayoutPanel2.Controls.Add(listViewVehicles, 2, 2);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.MouseDown += MoveForm;

            listViewTss.Activation = ItemActivation.OneClick;
            listViewTss.BackColor = Color.FromArgb(48, 48, 51);
            listViewTss.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(listViewTss, "listViewTss");
            listViewTss.FullRowSelect = true;
            listViewTss.HideSelection = false;
            listViewTss.MultiSelect = false;
            listViewTss.Name = "listViewTss";
            listViewTss.OwnerDraw = true;
            listViewTss.UseCompatibleStateImageBehavior = false;
            listViewTss.View = View.Details;
            listViewTss.Click += listViewTss_Click;

            listViewEvents.Activation = ItemActivation.OneClick;
            listViewEvents.BackColor = Color.FromArgb(48, 48, 51);
            listViewEvents.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(listViewEvents, "listViewEvents");
            listViewEvents.FullRowSelect = true;
            listViewEvents.HideSelection = false;
            listViewEvents.MultiSelect = false;
            listViewEvents.Name = "listViewEvents";
            listViewEvents.OwnerDraw = true;
            listViewEvents.UseCompatibleStateImageBehavior = false;
            listViewEvents.View = View.Details;
            listViewEvents.Click += listViewEvents_Click;

            listViewVehicles.Activation = ItemActivation.OneClick;
            listViewVehicles.BackColor = Color.FromArgb(48, 48, 51);
            listViewVehicles.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(listViewVehicles, "listViewVehicles");
            listViewVehicles.FullRowSelect = true;
            listViewVehicles.HideSelection = false;
            listViewVehicles.MultiSelect = false;
            listViewVehicles.Name = "listViewVehicles";
            listViewVehicles.OwnerDraw = true;
            listViewVehicles.UseCompatibleStateImageBehavior = false;
            listViewVehicles.View = View.Details;
            listViewVehicles.Click += listViewVehicles_Click;

            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(buttonOk, 1, 0);
            tableLayoutPanel3.Controls.Add(buttonCance, 2, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.MouseDown += MoveForm;

            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;

            resources.ApplyResources(buttonCance, "buttonCance");
            buttonCance.Name = "buttonCance";
            buttonCance.UseVisualStyleBackColor = true;
            buttonCance.Click += buttonCance_Click;

            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.ForeColor = Color.FromArgb(233, 233, 233);
            labelTitle.Name = "labelTitle";
            labelTitle.MouseDown += MoveForm;

            resources.ApplyResources(columnDetector, "columnDetector");
            resources.ApplyResources(columnEvent, "columnEvent");
            resources.ApplyResources(columnVehicle, "columnVehicle");

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StatisticFilterForm";
            ShowIcon = false;
            Load += StatisticFilterForm_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
