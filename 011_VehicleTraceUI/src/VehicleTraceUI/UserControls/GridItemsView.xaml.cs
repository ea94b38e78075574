/*
 * Code-behind for a grid view user control: after building the XAML content it passes the element
 * gvhrp to a ListViewManager, kept only as a local.
 */
using System.Windows;
using System.Windows.Controls;
using VehicleTracerCommon.Entities;
using VehicleTraceUI.Helpers;
using WPFMisc.ViewManagers;

namespace VehicleTraceUI.UserControls
{
    /// <summary>
    /// Логика взаимодействия для GridItemsView.xaml
    /// </summary>
    public partial class GridItemsView : UserControl
    {
        public GridItemsView()
        {
            InitializeComponent();
            ListViewManager manager = new ListViewManager(this.gvhrp);
        }
    }
}
