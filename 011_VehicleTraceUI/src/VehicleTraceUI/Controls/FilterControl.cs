/*
 * Base WPF control for one filter field. It builds a grid with a 15-unit title row and a bordered
 * content row. The FilterElement holding the filter state comes from the virtual
 * CreateFilterElement. Its three events are forwarded to virtual handlers that subclasses override
 * to rebuild their item list, display incoming values and report the current values. Subclasses
 * place their editors in the content row with AddContent. Brushes are taken from resources once
 * the control is loaded.
 */
namespace VehicleTraceUI.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;

  using DRAREREX.Misc;

  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  public class FilterControl : ContentControl
  {
    /// <summary>
    /// The change callback copies the new title into the header TextBlock.
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FilterControl), new PropertyMetadata( onTitleChanged ));
    protected const double MARGIN = 7;

    private FilterElement      _filterElement;
    private Grid               _grid;
    private TextBlock          _text;
    private Border             _border;

    public FilterControl()
    {
      _grid = new Grid();
      _grid.Margin = new Thickness( MARGIN );

      var rowHead = new RowDefinition();
      rowHead.Height = new GridLength( 15 );

      _grid.RowDefinitions.Add( rowHead );
      _grid.RowDefinitions.Add( new RowDefinition() );

      AddChild( _grid );

      _text = new TextBlock();
      _grid.Children.Add( _text );

      _border = new Border();
      Grid.SetRow( _border, 1 );
      _border.BorderThickness = new Thickness( 1 );
      _grid.Children.Add( _border );

      // This runs inside the base constructor, so an override executes before the subclass
      // constructor body, although subclass field initializers have already run. A null result
      // throws.
      _filterElement = CreateFilterElement();
      if( _filterElement == null ) throw new ArgumentNullException();
      _filterElement.OnFiltersChanged     += OnFiltersChanged;
      _filterElement.OnNewFilterValues    += OnNewFilterValues;
      _filterElement.OnFilterValuesNeeded += OnFilterValuesNeeded;

      Loaded += onLoaded;
    }

    private void onLoaded( object sender, RoutedEventArgs e )
    {
      // Brushes are looked up on Loaded so resources from the surrounding tree can be found. A
      // missing key leaves a null brush.
      _border.BorderBrush = TryFindResource( "NormalBorderBrush" ) as Brush;
      _border.Background  = TryFindResource( "SolidControlBrush" ) as Brush;
      _text.Foreground    = TryFindResource( "LightTextBrush" ) as Brush;
    }

    /// <summary>
    /// Values that are not UIElements are ignored. Every added child goes into row 1, so several
    /// children overlap.
    /// </summary>
    protected void AddContent( object value )
    {
      var child = value as UIElement;
      if( child != null )
      {
        Grid.SetRow( child, 1 );
        _grid.Children.Add( child );
      }
    }

    public FilterElement FilterElement { get { return _filterElement; } }
    protected virtual FilterElement CreateFilterElement()                              { return new FilterElement(); }
    protected virtual void          OnFiltersChanged    ( object sender, EventArgs e ) { }
    protected virtual void          OnNewFilterValues   ( object sender, ContainingEventArgs<object[]> e ) { }
    protected virtual void          OnFilterValuesNeeded( object sender, FilterElement.ValuesNeededEventArgs e ) { }

    /// <summary>
    /// Hidden keeps the element's layout space, unlike Collapsed.
    /// </summary>
    protected static Visibility Vis(bool visible) { return visible ? Visibility.Visible : Visibility.Hidden; }

    public string FieldName
    {
      get { return FilterElement.FieldName;  }
      set { FilterElement.FieldName = value; }
    }

    public object Title
    {
      get { return GetValue( TitleProperty ); }
      set { SetValue( TitleProperty, value ); }
    }

    private static void onTitleChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) { (d as FilterControl)._text.Text = e.NewValue as string; }
  }
}
