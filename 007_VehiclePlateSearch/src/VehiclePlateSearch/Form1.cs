using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch.AdditionallyUI;
using VehiclePlateSearch.DBEngine;
using VehiclePlateSearch.Interface;
using VehiclePlateSearch.Misc;
using VehiclePlateSearch.Properties;
using VehiclePlateSearch.UI;
using VehicleTracerCommon;

namespace VehiclePlateSearch
{
    /// <summary>
    /// The main window: the plate filter and the event filter on two tabs, with Search, Print and
    /// Reset, beside the results. The database of each detector of the settings (one a computer and
    /// connection string) is registered with the pick lists and the results, and checked.
    /// </summary>
    public class Form1 : Form, IExternalFind
    {
        /// <summary>
        /// The settings that VehicleTracer hands over: user, detectors and plate lists to search.
        /// </summary>
        internal static PlateSearchSettings _settings = new PlateSearchSettings();

        internal readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        internal readonly TabPage platesPage = new TabPage { AutoScroll = true };
        internal readonly TabPage eventsPage = new TabPage { AutoScroll = true };
        internal readonly FilterPanel filterPanel = new FilterPanel { Dock = DockStyle.Top };
        internal readonly EventFilterPanel eventFilterPanel = new EventFilterPanel { Dock = DockStyle.Top };
        internal readonly SearchPanelControl searchPanel = new SearchPanelControl { Dock = DockStyle.Fill };
        private readonly Button searchButton = new Button { Dock = DockStyle.Right, AutoSize = true };
        private readonly Button printButton = new Button { Dock = DockStyle.Right, AutoSize = true };
        private readonly Button resetButton = new Button { Dock = DockStyle.Right, AutoSize = true };

        public Form1()
        {
            Text = Resource1.FormHeaderResource;
            platesPage.Text = Resource1.ServerSearchRunTransfer;
            eventsPage.Text = Resource1.ServerSearchRunEvent;
            searchButton.Text = Resource1.FormHeaderResource;
            printButton.Text = Resource1.TooMuchToPrintCaption;
            resetButton.Text = "Reset";
            platesPage.Controls.Add(filterPanel);
            eventsPage.Controls.Add(eventFilterPanel);
            tabs.TabPages.Add(platesPage);
            tabs.TabPages.Add(eventsPage);
            // Mono shows a tab page that comes back without its scroll range: it is laid out again.
            tabs.SelectedIndexChanged += (s, e) => tabs.SelectedTab.PerformLayout();
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { resetButton, printButton, searchButton });
            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 320 };
            split.Panel1.Controls.Add(tabs);
            split.Panel1.Controls.Add(buttons);
            split.Panel2.Controls.Add(searchPanel);
            Controls.Add(split);

            searchButton.Click += (s, e) => Search();
            printButton.Click += async (s, e) => await searchPanel.PrintPage(PlateText);
            resetButton.Click += (s, e) => { filterPanel.Reset(); eventFilterPanel.Reset(); };
            searchPanel.ExternalFind = this;
            searchPanel.ControlMonitor = _settings.ControlMonitor;
            eventFilterPanel.AllowContactingReport = false;
            // After the pickers' bindings to the settings have set them, when the form loads.
            Load += (s, e) => filterPanel.datePanelFilter.LoadDateTime();

            Size = Settings.Default.FormSize;

            if (!string.IsNullOrEmpty(Settings.Default.SelectedFields))
                SelectFieldManager.Instance.SelectedFields = SelectFieldManager.Deserialize(Settings.Default.SelectedFields);
            else
                SelectFieldManager.Instance.SelectedFields = null;

            addServers();
        }

        private void addServers()
        {
            foreach (DetectorData server in _settings.Detectors.Distinct(new DetectorDataComparer()))
            {
                var holder = new ConnectionHolder(server.ComputerName, server.ConnectionString, server.RestIp, server.RestPort);
                searchPanel.Attach(holder);
                FilterDetailQuery.Handle[holder.Key] = holder;
                holder.Checked = true;
            }
        }

        private bool isEvents { get { return tabs.SelectedTab == eventsPage; } }

        private string PlateText
        {
            get { return isEvents ? eventFilterPanel.PlateText : filterPanel.platePanelFilter.Plate; }
            set
            {
                if (isEvents)
                    eventFilterPanel.PlateText = value;
                else
                    filterPanel.platePanelFilter.Plate = value;
            }
        }

        /// <summary>
        /// Searches with the filter of the open tab: events there, plates or contacts on the plate
        /// tab as its report type says.
        /// </summary>
        public void Search()
        {
            QueryType queryType = isEvents ? QueryType.EVENTS : filterPanel.platePanelFilter.QueryType;
            Select fields = queryType == QueryType.CONTACTS ? SelectFieldManager.Instance.FieldsContacts : SelectFieldManager.Instance.SelectedFields;
            var root = new ROOT();
            root.SelectCollection.Add(queryType == QueryType.CONTACTS ? fields : QuerySchema.GetSelectedFields());
            root.FilterCollection = isEvents ? eventFilterPanel.Filter : filterPanel.Filter;
            var contactFilter = new ContactFilter { Delta = filterPanel.Delta, MinCount = filterPanel.MinCount };
            searchPanel.Run(queryType, fields.FldCollection, root, contactFilter, _settings.UserName, !isEvents && filterPanel.platePanelFilter.IsNotAlarm);
        }

        public void FindNow(string plateText)
        {
            PlateText = plateText;
            Search();
        }

        public void FindNow(string plateText, DateTime beginFrom)
        {
            DatePanelFilter dates = filterPanel.datePanelFilter;
            dates.DateTimeMin = beginFrom;
            dates.useMinimum = true;
            FindNow(plateText);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            searchPanel.Release();
            base.OnFormClosed(e);
        }
    }
}
