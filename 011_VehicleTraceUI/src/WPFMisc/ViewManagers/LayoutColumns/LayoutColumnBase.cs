/*
 * Base for column layout helpers; it gives them a check for whether a GridViewColumn holds a local
 * value of a property's own type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WPFMisc.ViewManagers.LayoutColumns
{
    public abstract class LayoutColumnBase : DependencyObject
    {
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            // ReadLocalValue returns DependencyProperty.UnsetValue when nothing is set locally,
            // and an expression object for a binding. Neither has the property's type, so both
            // give false.
            object localvalue = column.ReadLocalValue(dp);
            
            if (localvalue != null && localvalue.GetType() == dp.PropertyType) {
                return true;
            }
            return false;
        }
    }
}
