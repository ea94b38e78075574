/*
 * Modal window that lists the visible error records of an error list and the status of each
 * configured detector and search database. It subscribes to the list's OnChange in the constructor
 * and unsubscribes in OnClosed. Each change rebuilds both lists as StatusItem objects, bound
 * through DataContext to ErrorsBox and StatusBox. A detector or database counts as failing when
 * the error list reports an active error matching a probe record built for it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;
using VehicleTracerCommon.Entities;

using DRAREREX.Misc;

namespace VehicleTraceUI.Windows
{
    public partial class Errors : WinModal
    {
        public Errors(IErrorsList errors, TracerClientSettings settings)
        {
            InitializeComponent();

            this._errors = errors;
            this._settings = settings;
            DRAREREX.Misc.UICtrl.UIMoveController.Handle.Add(new DRAREREX.Misc.UICtrl.WpfForm(this), true);

            if (_errors != null)
            {
                _errors.OnChange += onChange;
                // Called once directly so both boxes are filled before the first change arrives.
                onChange(_errors, EventArgs.Empty);
            }
        }

        public void OnClear(object sender, RoutedEventArgs e)
        {
            if (_errors != null)
                _errors.Clear();
        }

        private void onChange(object sender, EventArgs e)
        {
            IErrorsList list = sender as IErrorsList;
            if (list != null)
            {
                List<StatusItem> items = new List<StatusItem>();
                // Hidden records are skipped; the others keep the list's order, and the last one
                // is then selected and scrolled to.
                foreach (IErrorRecord item in list.Errors)
                {
                    if (!item.IsHidden)
                        items.Add(new StatusItem(item.Status, item.Header, item.ToString()));
                }

                // updates data context
                ErrorsBox.DataContext = null;
                ErrorsBox.DataContext = items;

                ScrollToLastElement();
            }

            // Runs even when the sender is not an IErrorsList, refreshing the detector and
            // database statuses from settings.
            updateDetectorsNBases();
        }

        private void ScrollToLastElement()
        {
            if (ErrorsBox.Items.Count > 0)
            {
                // Selecting the last item both highlights it and gives ScrollIntoView its target;
                // an empty box is left untouched.
                ErrorsBox.SelectedIndex = ErrorsBox.Items.Count - 1;
                ErrorsBox.ScrollIntoView(ErrorsBox.SelectedItem);
            }
        }

        private void updateDetectorsNBases()
        {
            if (_settings != null)
            {
                List<StatusItem> items = new List<StatusItem>();

                // detectors
                if (_settings.DetectorIds != null)
                {
                    foreach (string detectorId in _settings.DetectorIds)
                    {
                        // Ids with no detector are skipped; DetectorError(d, null, 0) is used only
                        // as the lookup key passed to GetActiveError in addItem.
                        IDetector d = _settings.GetDetector(detectorId);
                        if (d != null)
                            addItem(items, new DetectorError(d, null, 0), d.Name);
                    }
                }
                // bases
                if (_settings.Bases != null)
                {
                    foreach (SearchDatabase database in _settings.Bases.Values)
                    {
                        if (database != null)
                            addItem(items, new DBError(database), database.Name);
                    }
                }

                // updates
                StatusBox.DataContext = null;
                StatusBox.DataContext = items;
            }

        }

        /// <summary>
        /// Adds nothing when items, name or the error list is null; otherwise the status is that of
        /// the matching active error, or Ok when none is active.
        /// </summary>
        private void addItem(List<StatusItem> items, IErrorRecord item, string name)
        {
            if (items != null && name != null && _errors != null)
            {
                IErrorRecord errorItem = _errors.GetActiveError(item);

                ErrorStatus status = (errorItem != null) ? errorItem.Status : ErrorStatus.Ok;

                items.Add(new StatusItem(status, null, name));
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (_errors != null)
            {
                _errors.OnChange -= onChange;
            }
        }

        public void Windows_Loaded(object sender, RoutedEventArgs args)
        {
            // Repeats the scroll once the window has loaded, because the constructor's call runs
            // before the list is shown.
            ScrollToLastElement();
        }

        //-------

        private TracerClientSettings _settings;
        // source
        private IErrorsList _errors;

        // -----------------------
        public class StatusItem
        {
            public StatusItem(ErrorStatus status, string header, string text)
            {
                _status = status;
                _text = text;
                _header = header;
            }

            public ErrorStatus Status { get { return _status; } }
            private ErrorStatus _status;

            public string Text { get { return _text; } }
            private string _text;

            public string Header { get { return _header; } }
            private string _header;

            /// <summary>
            /// Every status other than Ok maps to red and Ok maps to green; the same rule drives
            /// RadialBrush and ImageSource.
            /// </summary>
            public Brush Color
            {
                get
                {
                    if (!ok)
                        return Brushes.Red;
                    else
                        return Brushes.Green;
                }
            }

            public Brush RadialBrush
            {
                get
                {
                    // A new brush on every read: a white highlight centred at (0.3, 0.3) with
                    // radius 0.25, fading to the status colour.
                    RadialGradientBrush brush = new RadialGradientBrush(Colors.White, ok ? Colors.Green : Colors.Red);
                    brush.Center = brush.GradientOrigin = new System.Windows.Point(0.3, 0.3);
                    brush.RadiusX = brush.RadiusY = 0.25;
                    return brush;
                }
            }


            private bool ok { get { return Status == ErrorStatus.Ok; } }

            /// <summary>
            /// Path relative to the application pack, naming green.png or red.png under this
            /// assembly's Resources folder.
            /// </summary>
            public string ImageSource { get { return "/VehicleTraceUI;component/Resources/" + (ok ? "green.png" : "red.png"); } }
        }
    }
}
