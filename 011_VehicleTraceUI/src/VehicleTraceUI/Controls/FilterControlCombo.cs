/*
 * Base for filters that pick an operation from a combo box. The combo fills the left half of an
 * inner grid, and AddControls puts subclass editors in the right half. Combo index 0 is a blank
 * entry, so the combo index always equals the selector index plus one, and the two stay in step in
 * both directions.
 */
namespace VehicleTraceUI.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using DRAREREX.Misc;

  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  public class FilterControlCombo : FilterControl
  {
    private Grid          _grid  = new Grid();
    protected ComboBox    Combo  = new ComboBox();

    public FilterControlCombo() : base()
    {
      var columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( 0.5, GridUnitType.Star );
      _grid.ColumnDefinitions.Add( columnDef );

      columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( 0.5, GridUnitType.Star );
      _grid.ColumnDefinitions.Add( columnDef );

      Combo.SelectionChanged += selectionChanged;
      Combo.Margin = new Thickness( MARGIN );

      Grid.SetColumn( Combo, 0 );
      _grid.Children.Add( Combo );

      AddContent( _grid );

      // Overrides of CreateFilterElement must return a FilterOperationSelector; otherwise Selector
      // is null here.
      Selector.OnSelectedChanged += OnSelectedChanged;
    }

    protected void AddControls( object value )
    {
      var child = value as UIElement;
      if( child != null )
      {
        Grid.SetColumn( child, 1 );
        _grid.Children.Add( child );
      }
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelector();
    }

    protected FilterOperationSelector Selector { get { return FilterElement as FilterOperationSelector; } }
    public   FilterOperation[]        AvailableFilters
    {
      get { return Selector.AvailableFilters; }
      set { Selector.AvailableFilters = value; }
    }

    protected virtual void OnSelectedChanged( object sender, EventArgs e )
    {
      // A selector index of -1 (nothing chosen) selects the blank entry at combo index 0. Selector
      // index 2 selects combo index 3.
      Combo.SelectedIndex = Selector.SelectedIndex + 1;      
    }

    protected override void OnFiltersChanged( object sender, EventArgs e )
    {
      Combo.Items.Clear();
      // The blank placeholder at index 0 stands for no filter.
      Combo.Items.Add( new FilterItem());
      foreach(FilterItem item in Selector.Items)
      Combo.Items.Add(item);
    }

    private void selectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Combo index 0, the blank entry, maps to selector index -1.
      Selector.SelectedIndex = Combo.SelectedIndex - 1;
    }
  }
}
