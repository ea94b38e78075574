/*
 * Turns a TabItem into path segments that trace its outline: up the left side, a 5-unit diagonal
 * top-left corner, across the top, a radius-5 arc at top-right, then down the right side. The
 * bottom edge is left unstroked. Any value other than a TabItem yields an empty collection.
 */
using System;

using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VehicleTraceUI {
    public class Control2PathConverter: IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var line = new PathSegmentCollection();
            TabItem tab = value as TabItem;
            if(tab != null) {
                var margin = tab.Margin;
                var x0 = margin.Left;
                // A selected tab is drawn one unit higher.
                var y0 = margin.Top - (tab.IsSelected ? 1 : 0);
                var height = Math.Max(tab.ActualHeight + margin.Top + margin.Bottom, 15);
                // Both sizes, margins included, are at least 15, and width is rounded to an
                // integer. Example: ActualWidth 60 with left and right margins of 2 gives 64, so
                // the top edge runs from x0+5 to x0+59.
                var width = System.Convert.ToInt32(Math.Max(tab.ActualWidth + margin.Left+ margin.Right, 15));
                line.Add(new LineSegment(new System.Windows.Point(x0, y0 + height), false));
                line.Add(new LineSegment(new System.Windows.Point(x0, y0 + 5), true));
                line.Add(new LineSegment(new System.Windows.Point(x0 + 5, y0), true));
                line.Add(new LineSegment(new System.Windows.Point(x0 + width - 5, y0), true));
                line.Add(new ArcSegment(new System.Windows.Point(x0 + width, y0 + 5), new System.Windows.Size(5, 5), 90, false, SweepDirection.Clockwise, true));
                line.Add(new LineSegment(new System.Windows.Point(x0 + width, y0 + height), true));
                line.Add(new LineSegment(new System.Windows.Point(x0, y0 + height), false));
            }
            return line;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
