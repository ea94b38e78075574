/*
 * Column view port over a grid view header row. It reports the size of the header's parent element
 * and raises ResizeColumns when that parent loads or changes width. Loaded attaches the
 * SizeChanged handler through IsLoaded and Unloaded detaches it, so width changes are reported
 * only while the parent is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using WPFMisc.ListViewManager.Interface;

namespace WPFMisc.ListViewManager.Implementation
{
    class HeaderViewPort: IColumnsViewPort
    {
        FrameworkElement _grid;
        /// <summary>
        /// Empty until the constructor takes the header's columns. It stays empty when the header's
        /// parent is not a FrameworkElement, and then the port has no events either.
        /// </summary>
        GridViewColumnCollection _columns = new GridViewColumnCollection();

        public HeaderViewPort(GridViewHeaderRowPresenter view)
        {
            _grid = view.Parent as FrameworkElement;
            if (_grid != null)
            {
                _columns = view.Columns;
                _grid.Loaded += view_Loaded;
                _grid.Unloaded += view_Unloaded;
            }
        }

        bool isLoaded;

        /// <summary>
        /// Setting true attaches the size handler; setting false detaches it.
        /// </summary>
        public bool IsLoaded { 
            get { return isLoaded; } 
            set { AttachEvents(!value); isLoaded = value; } 
        }

        void view_Unloaded(object sender, RoutedEventArgs e)
        {
            IsLoaded = false;
        }
        
        void view_Loaded(object sender, RoutedEventArgs e)
        {
            IsLoaded = true;
            // Raised on every load, so the columns are sized once the parent has a real width.
            if (ResizeColumns!=null)
                ResizeColumns(sender, new RoutedEventArgs());
        }

        void AttachEvents(bool detachEvent)
        {
            if (_grid==null)
                return;
            if (detachEvent)
                _grid.SizeChanged -= _sizeChanged;
            else
                _grid.SizeChanged += _sizeChanged;
        }

        void _sizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Changes to height alone are ignored.
            if (ResizeColumns != null && e.WidthChanged)
                    ResizeColumns(sender, new RoutedEventArgs());
        }

        public GridViewColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// 0 when there is no parent element; the manager treats a width of zero or less as nothing
        /// to lay out.
        /// </summary>
        public double Width
        {
            get 
            {
                if (_grid != null)
                return _grid.ActualWidth;
                return 0;
            }
        }	

        public double Height
        {
            get {
                if (_grid != null)
                    return _grid.ActualHeight;
                return 0;
            }
        }

        public event RoutedEventHandler ResizeColumns;
    }
}
