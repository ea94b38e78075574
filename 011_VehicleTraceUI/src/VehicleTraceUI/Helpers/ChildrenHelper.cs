/*
 * Recursive searches of the WPF visual tree below a given element, matching by type; the starting
 * element itself is never tested.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace VehicleTraceUI.Helpers
{
    public static class ChildrenHelper
    {
        /// <summary>
        /// Depth-first: each child is tested, then its whole subtree, before the next sibling, so
        /// the first match in that order is returned; null when nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject obj) where T : class
        {
            int count = VisualTreeHelper.GetChildrenCount(obj);

            for (int i = 0; i < count; ++i)
            {
                DependencyObject childObject = VisualTreeHelper.GetChild(obj, i);
                T child = childObject as T;

                if (child == null)
                    child = FindChild<T>(childObject);

                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Appends every match, including matches nested inside other matches, in the same
        /// depth-first order; a null list does nothing.
        /// </summary>
        public static void FindChildren<T>(DependencyObject obj, List<T> list) where T : class
        {
            if (list != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < count; ++i)
                {
                    DependencyObject childObject = VisualTreeHelper.GetChild(obj, i);
                    T child = childObject as T;
                    if (child != null)
                        list.Add(child);

                    FindChildren<T>(childObject, list);
                }
            }
        }
    }
}
