/*
 * Numeric filter that adds a label, spinner, label, spinner row to the right of the operation
 * combo. With no operation chosen, all four are hidden. A single-value operation shows only the
 * first spinner, while BETWEEN shows both spinners and the labels. Filter values are read from and
 * written to the spinners as integers. The upper bound is checked against the lower one when it is
 * set.
 */
namespace VehicleTraceUI.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;
  
  using DRAREREX.Misc;
  using Controls;

  public class FilterControlInt : FilterControlCombo
  {
    /// <summary>
    /// Text for the labels in front of the first and second spinner.
    /// </summary>
    public static readonly DependencyProperty TitleFromProperty = DependencyProperty.Register("TitleFrom", typeof(string), typeof(FilterControlInt), new PropertyMetadata( onTitleFromChanged ));
    public static readonly DependencyProperty TitleToProperty   = DependencyProperty.Register("TitleTo"  , typeof(string), typeof(FilterControlInt), new PropertyMetadata( onTitleToChanged   ));

    /// <summary>
    /// The star weights 0.1 + 0.4 + 0.1 + 0.4 sum to 1, so each label gets a tenth and each spinner
    /// 40% of the right half.
    /// </summary>
    private const double TXT_WIDTH = 0.1;
    private const double SPIN_WIDTH = 0.4;

    private SpinCtrl    _spin0 = new SpinCtrl();
    private SpinCtrl    _spin1 = new SpinCtrl();
    private TextBlock   _label0 = new TextBlock();
    private TextBlock   _label1 = new TextBlock();

    public FilterControlInt()
    {
      // All four start visible until OnSelectedChanged first runs.
      _spin0.Visibility = _spin1.Visibility = _label0.Visibility = _label1.Visibility = Visibility.Visible;

      var grid = new Grid();

      var columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( TXT_WIDTH, GridUnitType.Star );
      grid.ColumnDefinitions.Add( columnDef );

      columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( SPIN_WIDTH, GridUnitType.Star );
      grid.ColumnDefinitions.Add( columnDef );

      columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( TXT_WIDTH, GridUnitType.Star );
      grid.ColumnDefinitions.Add( columnDef );

      columnDef = new ColumnDefinition();
      columnDef.Width = new GridLength( SPIN_WIDTH, GridUnitType.Star );
      grid.ColumnDefinitions.Add( columnDef );

      Grid.SetColumn( _label0, 0 );
      Grid.SetColumn( _spin0 , 1 );
      Grid.SetColumn( _label1, 2 );
      Grid.SetColumn( _spin1, 3 );

      _label0.HorizontalAlignment = 
      _label1.HorizontalAlignment = HorizontalAlignment.Center;

      _label0.VerticalAlignment =
      _label1.VerticalAlignment = VerticalAlignment.Center;

      grid.Children.Add( _label0);
      grid.Children.Add( _label1);

      _spin0.Margin = 
      _spin1.Margin = new Thickness( MARGIN );

      grid.Children.Add( _spin0);
      grid.Children.Add( _spin1);
      
      AddControls( grid );
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorInt();
    }

    protected override void OnSelectedChanged( object sender, EventArgs e )
    {
      base.OnSelectedChanged( sender, e );
      var visInterval = !Selector.FilterEmpty;
      // No operation hides everything, a non-BETWEEN operation shows only the first spinner, and
      // BETWEEN shows both spinners and their labels.
      showCtrls( visInterval, visInterval && Selector.Operation == FilterOperation.BETWEEN );
    }

    protected override void OnNewFilterValues( object sender, ContainingEventArgs<object[]> e )
    {
      try
      {
        if( e.Data != null && e.Data.Length > 0 )
        {
          // num0 must be set before num1 because num1's setter compares against the first spinner.
          // With Data {5, 3}, the first spinner gets 5, and since 3 < 5 the second gets its Max
          // (100 by default). A conversion failure on the second value keeps the first.
          num0 = Convert.ToInt32(e.Data[0]);
          if( e.Data.Length > 1 ) num1 = Convert.ToInt32( e.Data[1] );
        }
      }
      catch{}
    }

    protected override void OnFilterValuesNeeded( object sender, FilterElement.ValuesNeededEventArgs e )
    {
      // BETWEEN reports both bounds; any other operation reports only the first.
      if( !Selector.FilterEmpty ) e.Values = Selector.SelectedFilter.Operation == FilterOperation.BETWEEN ? new object[] { num0, num1 } : new object[] { num0 };
    }

    private void showCtrls( bool vis1, bool vis2 )
    {
      _spin0.Visibility = Vis( vis1 );
      _spin1.Visibility = Vis( vis2 );
      // The labels are shown only when both spinners are.
      _label0.Visibility =
      _label1.Visibility = Vis( vis1 && vis2 );
    }

    private int num0
    {
      get { return _spin0.Value; }
      set { _spin0.Value = value; }
    }

    private int num1
    {
      get { return _spin1.Value; }
      set
      {
        // An upper bound below the lower one is replaced by the spinner's maximum rather than
        // rejected.
        if( _spin0.Value <= value ) _spin1.Value = value;
        else _spin1.Value = _spin1.Max;
      }
    }

    /// <summary>
    /// Sets both spinners to the same maximum. The getter reads the second spinner, and Min is left
    /// at its default of 0.
    /// </summary>
    public int MaxValue
    {
      get { return _spin1.Max; }
      set
      {
        _spin1.Max = value;
        _spin0.Max = value;
      }
    }

    public object TitleFrom
    {
      get { return GetValue( TitleFromProperty ); }
      set { SetValue( TitleFromProperty, value ); }
    }

    private static void onTitleFromChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) { (d as FilterControlInt)._label0.Text = e.NewValue as string; }

    public object TitleTo
    {
      get { return GetValue( TitleToProperty ); }
      set { SetValue( TitleToProperty, value ); }
    }

    private static void onTitleToChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) { (d as FilterControlInt)._label1.Text = e.NewValue as string; }
  }
}
