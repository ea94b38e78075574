/*
 * Sizes proportional GridView columns to the width of a ListView or a header row. The constructor
 * wraps the visual in a matching view port, subscribes to its ResizeColumns event and runs one
 * pass at once. Each pass sets the width of every column marked by ProportionalColumn from the
 * view port's width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFMisc.ListViewManager.Interface;
using WPFMisc.ListViewManager.Implementation;
using WPFMisc.ViewManagers.LayoutColumns;

namespace WPFMisc.ViewManagers
{
    internal class ListViewManager
    {
        private readonly IColumnsViewPort _view;

        public ListViewManager(Visual view)
        {
            if (view == null)
                throw new ArgumentNullException("gvhrp");
            if (view is ListView)
            {
                _view = new ListColumnsViewPort(view as ListView);
            }
            else if (view is GridViewHeaderRowPresenter)
            {
                _view = new HeaderViewPort(view as GridViewHeaderRowPresenter);
            }
            _view.ResizeColumns += new RoutedEventHandler(ResizeColumns);
            // Before load the view port's column collection is empty, so this first pass returns
            // at once.
            DoResizeColumns();
        }

        bool resizing;

        void ResizeColumns(object sender, RoutedEventArgs e)
        {
            DoResizeColumns();
        }

        void DoResizeColumns()
        {
            // A call that arrives while a pass is running returns at once, so setting column
            // widths cannot start a nested pass.
            if (resizing)
                return;

            resizing = true;
            try
            {
                ResizeColumns();
            }
            catch
            {
                throw;
            }
            finally { resizing = false; }
        }

        void ResizeColumns()
        {
            if (_view == null || _view.Columns.Count == 0)
                return;
            double newWith = double.PositiveInfinity;

            if (double.IsInfinity(newWith))
                newWith = _view.Width;

            // A width of zero or less, such as that of a header port with no parent, ends the pass
            // without touching any column.
            if (double.IsInfinity(newWith) || newWith <= 0)
                return;
            foreach (GridViewColumn column in _view.Columns)
            {
                if (!ProportionalColumn.IsProportionalWidthColumn(column))
                    continue;
                var width = ProportionalColumn.GetProportionalWidth(column).Value;
                double newColumnWidth = 0;
                // Star values are fractions of the whole width, not shares among the star columns.
                // For example, with a width of 400, 0.25* gives 100 and 1* gives 400 to each such
                // column; absolute 120 gives 120. Any other kind, such as Auto, throws.
                if (width.IsStar)
                    newColumnWidth = width.Value * newWith;
                else if (width.IsAbsolute)
                    newColumnWidth = width.Value;
                else
                    throw new NotSupportedException("Value of grid length not supportedWidth");
                column.Width = newColumnWidth;
            }
        }
    }
}
