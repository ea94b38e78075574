/*
 * Filter editor that lists the filter items as check boxes. The first values of the checked items
 * become the filter. When every item is checked, no values are reported at all.
 */
namespace VehicleTraceUI.Controls
{
  using System;
  using System.Collections.Generic;
  using VehicleTracerCommon.Entities;
  
  using DRAREREX.Misc;
  
  public class FilterControlCheck : FilterControl
  {
    private CheckList _checks;

    public FilterControlCheck() : base()
    {
      _checks = new CheckList();
      AddContent( _checks );
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorCheck();
    }

    protected override void OnFiltersChanged( object sender, EventArgs e )
    {
      _checks.Clear();

      // Every item starts checked, which means no restriction.
      foreach( FilterItem item in FilterElement.Items )
      {
        _checks.Add( item, true );
      }
    }

    protected override void OnNewFilterValues( object sender, ContainingEventArgs<object[]> e )
    {
      try
      {
        _checks.SetAll( false );

        // Incoming values are matched as strings against each item's first value. For example,
        // Data {"A"} with items A and B leaves only A checked. A non-string element throws inside
        // the try, leaving the checks partly updated.
        foreach( string itemValue in e.Data )
        {
          for( int i = 0; i < _checks.Items.Count; i++ )
          {
            if( ( _checks.Items[i].Item as FilterItem ).Values[0].ToString() == itemValue )
            {
              _checks.SetCheck( i, true );
            }
          }
        }
      }
      catch{}
    }

    protected override void OnFilterValuesNeeded( object sender, FilterElement.ValuesNeededEventArgs e )
    {
      try
      {
        // When all items are checked, including an empty list where 0 equals 0, e.Values is left
        // untouched.
        if( _checks.Items.Count != _checks.CheckedCount )
        {
          var values = new List<object>();
          for( int i = 0; i < _checks.Items.Count; i++ )
          {
            if( _checks.Items[i].IsChecked ) values.Add( ( _checks.Items[i].Item as FilterItem ).Values[0] );
          }
        
          e.Values = values.ToArray();
        }
      }
      catch{}
    }
  }
}
