/*
 * Attached GridLength property that marks a GridViewColumn for proportional sizing, with helpers
 * the list view manager uses to detect and read it.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFMisc.ViewManagers.LayoutColumns
{
    public sealed class ProportionalColumn : LayoutColumnBase
    {
        /// <summary>
        /// Private constructor; the class is used only through its static members.
        /// </summary>
        ProportionalColumn() { }

        public static readonly DependencyProperty ColumnWidthProperty = DependencyProperty.RegisterAttached("ProportionColumnWidth", typeof(GridLength), typeof(ProportionalColumn));
        public static GridLength GetProportionColumnWidth(DependencyObject obj)
        {
            return (GridLength)obj.GetValue(ColumnWidthProperty);
        }
        public static void SetProportionColumnWidth(DependencyObject obj, GridLength gridLenght)
        {
            obj.SetValue(ColumnWidthProperty, gridLenght);
        }

        /// <summary>
        /// True only when the column holds a local GridLength value for the attached property.
        /// </summary>
        public static bool IsProportionalWidthColumn(GridViewColumn column)
        {
            if (column == null)
                return false;

            return HasPropertyValue(column, ColumnWidthProperty);
        }

        /// <summary>
        /// Never null, since it wraps the non-nullable attached value.
        /// </summary>
        public static GridLength? GetProportionalWidth(GridViewColumn column)
        {
            return GetProportionColumnWidth(column);
        }

        public static GridViewColumn ApplyWidth(GridViewColumn gridViewColumn, double width)
        {
            return gridViewColumn;
        }
    }
}
