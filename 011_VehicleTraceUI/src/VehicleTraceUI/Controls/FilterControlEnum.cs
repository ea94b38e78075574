/*
 * Combo filter whose value is the chosen item itself. An incoming value selects the first item
 * whose first value equals it; if none matches, the selector is reset.
 */
namespace VehicleTraceUI.Controls
{
  using System;

  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  using DRAREREX.Misc;

  public class FilterControlEnum : FilterControlCombo
  {
    public FilterControlEnum() : base()
    {
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorEnum();
    }

    protected override void OnNewFilterValues( object sender, ContainingEventArgs<object[]> e )
    {
      try
      {
        if( e.Data != null )
        {
          for( int i = 0; i < Selector.Items.Count; i++ )
          {
            if( Selector.Items[i] == null ) continue;
            // Object.Equals compares by value and tolerates nulls, so two boxed equal integers
            // match. Empty Data throws inside the try and changes nothing.
            if( Object.Equals( Selector.Items[i].Values[0], e.Data[0] ) )
            {
              Selector.SelectedIndex = i;
              return;
            }
          }

          Selector.Reset();
        }
      }
      catch { }
    }

    protected override void OnFilterValuesNeeded( object sender, FilterElement.ValuesNeededEventArgs e )
    {
      // Reports the selected item's values unchanged.
      if( !Selector.FilterEmpty ) e.Values = Selector.SelectedFilter.Values;
    }
  }
}
