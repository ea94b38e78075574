/*
 * A user control that bounds a date range with two checkable date pickers. CreateFilter converts
 * each checked picker's value to UTC, first mapping Persian calendar fields to Gregorian when the
 * setting asks for it. It then saves the picker state as XML in the current user's registry and
 * hands both bounds to the filter creator. LoadDateTime reads that saved state back and Reset
 * clears both checkboxes. Each picker's Value is also data-bound to an application setting.
 */
namespace VehiclePlateSearch
{
    using DRAREREX.LocalizationForm;
    using DRAREREX.Misc.Database.Implementation;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using VehiclePlateSearch.Misc;
    using VehiclePlateSearch.Properties;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Interfaces;
    using DRAREREX.Serialization;
    using System.Globalization;
    using Microsoft.Win32;

    public class DatePanelFilter : UserControl, IUserFilterInterface, IResetable
    {
        #region Fields

        private IContainer components;
        private GroupBox boxDateTime;

        /// <summary>
        /// The lower picker's checkbox is the switch for the start of the range; useMaximum does
        /// the same for the end.
        /// </summary>
        public bool useMinimum
        {
            get { return this.dateTimeMin.Checked; }
            set { this.dateTimeMin.Checked = value; }
        }

        public bool useMaximum
        {
            get { return this.dateTimeMax.Checked; }
            set { this.dateTimeMax.Checked = value; }
        } 
        #endregion

        #region Public Properties


        [Browsable(true)]
        public string FilterName
        {
            // The filter name is stored in Tag, so a non-string Tag reads back as null.
            get { return (this.Tag as string); }
            set { this.Tag = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public override string Text
        {
            get { return boxDateTime.Text; }
            set { boxDateTime.Text = value; }
        }

        [Browsable(false)]
        public new object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        #endregion Public Properties

        #region Constructors

        public DatePanelFilter()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent because it needs the child controls to
            // exist.
            UILocalizer.Get().Localize(this);

            // Both bounds start unchecked, so the range stays open until the user checks a picker
            // or LoadDateTime restores one.
            this.Reset();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Returns src in UTC. With the Persian setting, src's Year/Month/Day are read as Persian
        /// calendar fields. For example, 1402-01-01 becomes 2023-03-21 and is rebuilt with src's
        /// hour, minute and second before the UTC conversion.
        /// </summary>
        private DateTime checkAndConvertTime(DateTime src)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;

            DateTime res = src.ToUniversalTime();
            if (MySettings.IsPersianCalendar)
            {
                PersianCalendar persianCalendar = new PersianCalendar();
                // The calendar-taking constructor reads these numbers as Persian date fields and
                // yields the equivalent Gregorian date.
                DateTime t = new DateTime(src.Year, src.Month, src.Day, persianCalendar);
                GregorianCalendar g = new GregorianCalendar();
                int y = g.GetYear(t);
                int m = g.GetMonth(t);
                int d = g.GetDayOfMonth(t);

                // The rebuilt value has Kind Unspecified, which ToUniversalTime treats as local
                // time. Milliseconds are dropped.
                res = new DateTime(y, m, d, src.Hour, src.Minute, src.Second).ToUniversalTime();
            }

            return res;
        }

        #endregion Private Methods

        #region IUserFilterInterface Members

        public Filter CreateFilter(Misc.IFilterCreator filterCreator)
        {
            object dtMax = null;
            object dtMin = null;

            if (this.useMaximum)
            {
                dtMax = checkAndConvertTime(this.dateTimeMax.Value);
            }

            if (this.useMinimum)
            {
                dtMin = checkAndConvertTime(this.dateTimeMin.Value);
            }

            // Saves the raw picker values, not the converted ones, together with both checkbox
            // states, whether or not a bound is in use. A failed write is ignored.
            this.Save(new DateTimeFilter()
            {
                dateTimeMin = this.DateTimeMin,
                dateTimeMax = this.DateTimeMax,
                DateTimeMinChecked = this.useMinimum,
                DateTimeMaxChecked = this.useMaximum
            });

            // An unchecked bound is passed as null.
            return filterCreator.CreateRangeFilter(FilterName, dtMin, dtMax);
        }

        #endregion IUserFilterInterface Members

        public DateTime DateTimeMin
        {
            get { return this.dateTimeMin.Value; }
            set { this.dateTimeMin.Value = value; }
        }

        public DateTime DateTimeMax
        {
            get { return this.dateTimeMax.Value; }
            set { this.dateTimeMax.Value = value; }
        }

        public class DateTimeFilter
        {
            public DateTime dateTimeMin;
            public Boolean DateTimeMinChecked;
            public DateTime dateTimeMax;
            public Boolean DateTimeMaxChecked;
        }

        private const String KEY = @"SOFTWARE\NorviVio\PSIM\VEHICLE_PLATE_SEARCH";
        private const String DATE_TIME_SETTINGS = "DateTimeSettings";
        /// <summary>
        /// Serializes the filter to an XML string under a fixed key in the current user's hive,
        /// creating the key if needed. Any exception makes it return false.
        /// </summary>
        public Boolean Save(DateTimeFilter filter)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                {
                    key.SetValue(DATE_TIME_SETTINGS, XmlStringSerializer<DateTimeFilter>.ToXML(filter));
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Restores the state written by Save. Checkbox states are applied first, and a stored date
        /// only for a checked side. A missing key or value throws inside the try and is swallowed,
        /// which leaves the pickers unchanged.
        /// </summary>
        public void LoadDateTime()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY))
                {
                    var serializer = new XmlStringSerializer<DateTimeFilter>(key.GetValue(DATE_TIME_SETTINGS).ToString());
                    var filter = serializer.Deserialize();

                    useMinimum = filter.DateTimeMinChecked;
                    useMaximum = filter.DateTimeMaxChecked;
                    if (useMinimum)
                        DateTimeMin = filter.dateTimeMin;
                    if (useMaximum)
                        DateTimeMax = filter.dateTimeMax;
                }    
            }
            catch
            {
            }
        }

        public void Reset()
        {
            this.dateTimeMin.Checked = false;
            this.dateTimeMax.Checked = false;
            // Only when the current culture's LCID is 1065 do both pickers get this custom display
            // format.
            if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1065)
            {
                this.dateTimeMin.CustomFormat = "yyyy-MM-dd ss:mm:HH";
                this.dateTimeMax.CustomFormat = "yyyy-MM-dd ss:mm:HH";
            }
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
        /// Each picker's Value is bound to a settings property (DateTimeFrom, DateTimeTo) and
        /// updated on every change. dateTimeMin sits in row 0 beside lblDateFrom, and dateTimeMax
        /// sits in row 1.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatePanelFilter));
            this.boxDateTime = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblDateFrom = new Label();
            this.dateTimeMax = new DateTimePicker();
            this.lblDateTo = new Label();
            this.dateTimeMin = new DateTimePicker();
            this.boxDateTime.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // boxDateTime
            // 
            this.boxDateTime.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.boxDateTime, "boxDateTime");
            this.boxDateTime.Name = "boxDateTime";
            this.boxDateTime.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblDateFrom, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dateTimeMax, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDateTo, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dateTimeMin, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblDateFrom
            // 
            resources.ApplyResources(this.lblDateFrom, "lblDateFrom");
            this.lblDateFrom.Name = "lblDateFrom";
            // 
            // dateTimeMax
            // 
            resources.ApplyResources(this.dateTimeMax, "dateTimeMax");
            this.dateTimeMax.Checked = false;
            this.dateTimeMax.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::VehiclePlateSearch.Properties.Settings.Default, "DateTimeTo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dateTimeMax.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeMax.Name = "dateTimeMax";
            this.dateTimeMax.ShowCheckBox = true;
            this.dateTimeMax.Value = global::VehiclePlateSearch.Properties.Settings.Default.DateTimeTo;
            // 
            // lblDateTo
            // 
            resources.ApplyResources(this.lblDateTo, "lblDateTo");
            this.lblDateTo.Name = "lblDateTo";
            // 
            // dateTimeMin
            // 
            resources.ApplyResources(this.dateTimeMin, "dateTimeMin");
            this.dateTimeMin.Checked = false;
            this.dateTimeMin.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::VehiclePlateSearch.Properties.Settings.Default, "DateTimeFrom", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dateTimeMin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeMin.Name = "dateTimeMin";
            this.dateTimeMin.ShowCheckBox = true;
            this.dateTimeMin.Value = global::VehiclePlateSearch.Properties.Settings.Default.DateTimeFrom;
            // 
            // DatePanelFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.boxDateTime);
            this.Name = "DatePanelFilter";
            this.boxDateTime.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        private Label lblDateTo;
        private Label lblDateFrom;
        private DateTimePicker dateTimeMax;
        private TableLayoutPanel tableLayoutPanel1;
        private DateTimePicker dateTimeMin;
    }
}
