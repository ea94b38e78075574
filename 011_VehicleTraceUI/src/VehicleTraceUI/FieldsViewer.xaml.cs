/*
 * Loads the XAML layout and hands listView to a new, unstored ListViewManager.
 */
using System.Windows.Controls;
using WPFMisc.ViewManagers;

namespace VehicleTraceUI {
    public partial class FieldsViewer: UserControl {
        public FieldsViewer() {
            InitializeComponent();
            new ListViewManager(listView);
        }
    }
}
