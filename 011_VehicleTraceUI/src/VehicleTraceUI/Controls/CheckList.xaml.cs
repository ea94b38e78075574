/*
 * A WPF list of arbitrary items, each paired with a checked flag. The control binds to itself
 * through DataContext. Neither the list nor its items raise change notifications, so every
 * mutating method rebinds DataContext to refresh the view.
 */
namespace VehicleTraceUI.Controls
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;

  public partial class CheckList : UserControl
  {
    /// <summary>
    /// Wraps any object with a checked state. ToString shows the item's text, or an empty string
    /// for a null item.
    /// </summary>
    public class CheckListItem
    {
      private object _item;
      private bool   _checked;

      public CheckListItem( object item, bool isChecked )
      {
        _item    = item;
        _checked = isChecked;
      }

      public override string ToString()
      {
        return _item != null ? _item.ToString() : string.Empty;
      }

      public bool   IsChecked { get { return _checked; }
                                set { _checked = value; }
                              }
      public object Item      { get { return _item; }
                              }
    }

    private List<CheckListItem> _items = new List<CheckListItem>();

    public CheckList()
    {
      InitializeComponent();
      DataContext = this;      
    }

    /// <summary>
    /// Returns the live list. Adding to it directly skips the refresh that Add performs.
    /// </summary>
    public List<CheckListItem> Items { get { return _items; } }

    public void Clear()
    {
      Items.Clear();
      itemsChanged();
    }

    private void itemsChanged()
    {
      // Setting null and then this again forces WPF to re-evaluate every binding. Reassigning the
      // same object alone would not raise a change.
      DataContext = null;
      DataContext = this;
    }

    public void Add( object item, bool isChecked )
    {
      Items.Add( new CheckListItem( item, isChecked ) );
      itemsChanged();
    }

    public void SetCheck( int index, bool isChecked )
    {
      // An index outside the list throws from List before any refresh happens.
      Items[index].IsChecked = isChecked;
      itemsChanged();
    }

    public void SetAll( bool isChecked )
    {
      foreach( var item in Items ) item.IsChecked = isChecked;
      itemsChanged();
    }

    public int Count       { get { return Items.Count; } }
    public int CheckedCount
    {
      get
      {
        var result = 0;
        foreach( var item in Items ) if( item.IsChecked ) result++;

        return result;
      }
    }
  }
}
