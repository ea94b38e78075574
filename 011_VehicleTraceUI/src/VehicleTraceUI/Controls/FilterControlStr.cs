/*
 * Text filter with a text box to the right of the operation combo. The box is shown only while an
 * operation is selected, and its text is the single filter value.
 */
namespace VehicleTraceUI.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  using DRAREREX.Misc;

  public class FilterControlStr : FilterControlCombo
  {
    private TextBox   _text;

    public FilterControlStr() : base()
    {
      _text = new TextBox();
      // Hidden until an operation is chosen.
      _text.Visibility = Visibility.Hidden;
      _text.Margin = new Thickness( MARGIN );

      AddControls( _text );
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorStr();
    }

    protected override void OnSelectedChanged( object sender, EventArgs e )
    {
      base.OnSelectedChanged( sender, e );
      _text.Visibility = Vis( !Selector.FilterEmpty );
    }

    protected override void OnNewFilterValues( object sender, ContainingEventArgs<object[]> e )
    {
      try
      {
        // Only the first element is used. An empty array or a null element throws inside the try
        // and leaves the text unchanged.
        if( e.Data != null ) _text.Text = e.Data[0].ToString();
      }
      catch{}
    }

    protected override void OnFilterValuesNeeded( object sender, FilterElement.ValuesNeededEventArgs e )
    {
      // The text is sent as typed, even when empty.
      if( !Selector.FilterEmpty ) e.Values = new object[] { _text.Text };
    }
  }
}
