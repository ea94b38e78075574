/*
 * Page control whose buttons follow the Messages element's current item and the IsAlarms mode.
 * onCurrentChanged recomputes all enabled states. It runs once in the constructor, whenever
 * Messages raises OnCurrentChanged, and whenever IsAlarms changes. ListHeight mirrors the height
 * of the main grid's second row.
 */
using System.Windows;
using System.Windows.Controls;

namespace VehicleTraceUI {
    public partial class TabPageControl: UserControl {
        /// <summary>
        /// Starts at 0 and is updated only by onSizeChanged, so it stays 0 until the first size
        /// change.
        /// </summary>
        private static readonly DependencyPropertyKey ListHeightPropertyKey = DependencyProperty.RegisterReadOnly("ListHeight", typeof(double), typeof(TabPageControl), new PropertyMetadata(0d));
        public static readonly DependencyProperty ListHeightProperty = ListHeightPropertyKey.DependencyProperty;
        //
        public static readonly DependencyProperty IsAlarmsProperty = DependencyProperty.Register("IsAlarms", typeof(bool), typeof(TabPageControl), new PropertyMetadata(onAlarmsChanged));
        //
        public TabPageControl() {
            InitializeComponent();
            SizeChanged += new SizeChangedEventHandler(onSizeChanged);
            Messages.OnCurrentChanged += new System.EventHandler(onCurrentChanged);
            onCurrentChanged(null, null);
        }
        //
        public double ListHeight { get { return (double)GetValue(ListHeightProperty); } }
        //
        private void onSizeChanged(object sender, SizeChangedEventArgs e) {
            SetValue(ListHeightPropertyKey, this.MainGrid.RowDefinitions[1].ActualHeight);
        }
        //
        private void onCurrentChanged(object sender, System.EventArgs e) {
            bool f = Messages.Current != null;
            // Print, archive and comment need a current item. Filter and show-all are enabled only
            // on non-alarm pages, and hide only on alarm pages.
            BtnPrint.IsEnabled = BtnArchive.IsEnabled = BtnComment.IsEnabled = f;
            BtnFilter.IsEnabled = ChkShowAll.IsEnabled = !IsAlarms;
            ChkHide.IsEnabled = IsAlarms;
        }
        //
        public bool IsAlarms {
            get { return (bool) GetValue(IsAlarmsProperty); }
            set { SetValue(IsAlarmsProperty, value); }
        }
        //
        private static void onAlarmsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var obj = d as TabPageControl;
            obj.onCurrentChanged(null, null);
        }
    }
}
