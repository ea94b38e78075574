/*
 * User control code-behind that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace VehicleTraceUI {
    public partial class DBInfoViewer: UserControl {
        public DBInfoViewer() {
            InitializeComponent();
        }
    }
}
