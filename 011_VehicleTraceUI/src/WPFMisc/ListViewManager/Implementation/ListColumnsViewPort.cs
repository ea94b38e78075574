/*
 * Column view port over a ListView. On load it finds the ScrollViewer inside the list, sets its
 * scroll bar visibility, takes the GridView's columns and raises ResizeColumns. After that it
 * raises ResizeColumns whenever the viewport width changes, and Width and Height read the scroll
 * viewer's viewport. Loaded attaches the ScrollChanged handler through IsLoaded and Unloaded
 * detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFMisc.ListViewManager.Interface;

namespace WPFMisc.ListViewManager.Implementation
{
    class ListColumnsViewPort : IColumnsViewPort
    {
        ScrollViewer _scrollViewer;
        
        /// <summary>
        /// Applied to the found scroll viewer on every load: the vertical bar shows when needed and
        /// the horizontal bar is hidden.
        /// </summary>
        ScrollBarVisibility verticalScrollBarVisibility = ScrollBarVisibility.Auto;
        ScrollBarVisibility horizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

        /// <summary>
        /// Stays empty unless the list's View is a GridView; in that case the manager finds no
        /// columns and does nothing.
        /// </summary>
        GridViewColumnCollection _columns = new GridViewColumnCollection();

        /// <summary>
        /// The scroll viewer exists only once the template has been applied, so every lookup waits
        /// for Loaded.
        /// </summary>
        public ListColumnsViewPort(ListView viewPort)
        {
            viewPort.Loaded += viewPort_Loaded;
            viewPort.Unloaded += viewPort_Unloaded;
        }

        void viewPort_Unloaded(object sender, RoutedEventArgs e)
        {
            IsLoaded = false;
        }

        void viewPort_Loaded(object sender, RoutedEventArgs e)
        {
            // A second Loaded with no Unloaded in between keeps the current scroll viewer and
            // handler.
            if (IsLoaded == true)
                return;
            ListView view = sender as ListView;
            // Looked up again on every load that follows an Unloaded.
            _scrollViewer = FindScrollView(view);
            if (_scrollViewer != null)
            {
                _scrollViewer.VerticalScrollBarVisibility = verticalScrollBarVisibility;
                _scrollViewer.HorizontalScrollBarVisibility = horizontalScrollBarVisibility;
            }
            if (view.View is GridView)
                _columns = (view.View as GridView).Columns;
            // _scrollViewer must be set before this, because AttachEvents does nothing while it is
            // null.
            IsLoaded = true;
            if (ResizeColumns != null)
                ResizeColumns(this, new RoutedEventArgs());
        }

        bool isLoaded;
        public bool IsLoaded { 
            get { return isLoaded; } 
            set { AttachEvents(!value); isLoaded = value; } 
        }

        void AttachEvents(bool detachEvent)
        {
            if (_scrollViewer == null)
                return;
            if (detachEvent)
                _scrollViewer.ScrollChanged -= _scrollViewer_ScrollChanged;
            else
                _scrollViewer.ScrollChanged += _scrollViewer_ScrollChanged;
        }

        void _scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only a change in viewport width resizes columns; vertical scrolling and height
            // changes do not.
            if (ResizeColumns != null && e.ViewportWidthChange != 0 && IsLoaded)
                ResizeColumns(sender, new RoutedEventArgs());
        }

        /// <summary>
        /// Depth-first search in pre-order: each child is checked and then searched below before
        /// its next sibling. It returns the first ScrollViewer found, or null.
        /// </summary>
        ScrollViewer FindScrollView(DependencyObject start)
        {
            ScrollViewer view = null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(start); i++)
            {
                Visual child = VisualTreeHelper.GetChild(start, i) as Visual;
                if (child is ScrollViewer)
                {
                    view = child as ScrollViewer;
                    break;
                }
                view = FindScrollView(child);
                if (view != null)
                    break;
            }

            return view;
        }

        public GridViewColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Throws ArgumentNullException before the first load or when no scroll viewer was found.
        /// The manager's first pass avoids this because Columns is still empty then.
        /// </summary>
        public double Width
        {
            get 
            {
                if (_scrollViewer == null)
                    throw new ArgumentNullException("_scrollViewer");
                return _scrollViewer.ViewportWidth;
            }
        }

        public double Height
        {
            get 
            {
                if (_scrollViewer == null)
                    throw new ArgumentNullException("_scrollViewer");
                return _scrollViewer.ViewportHeight;
            }
        }

        public event RoutedEventHandler ResizeColumns;
    }



}
