/*
 * Exposes a grid view's column collection, its width, height and load state, and a ResizeColumns
 * routed event.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFMisc.ListViewManager.Interface {
  internal interface IColumnsViewPort {
    bool IsLoaded { get; }
    GridViewColumnCollection Columns { get; }
    double Width { get; }
    double Height { get; }

    event RoutedEventHandler ResizeColumns;
  }
}
