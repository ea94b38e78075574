/*
 * Integer spinner with a text box Txt and up/down click handlers. The range defaults to 0..100 and
 * the starting value is 10. Typed text is parsed and clamped to the range.
 */
namespace VehicleTraceUI.Controls
{
  using System.Windows;
  using System.Windows.Controls;

  public partial class SpinCtrl : UserControl
  {
    public int Max { get; set;  }
    public int Min { get; set; }

    private int _value = 10;

    public void UpClick( object sender, RoutedEventArgs e )
    {
      // Steps only while the result stays within Max. The Value setter itself does not clamp, so
      // direct assignment can leave the range.
      if( Value <= Max && Value + 1 <= Max )
       Value++; 
    }

    public void DownClick( object sender, RoutedEventArgs e )
    {
      if( Value >= Min && Value - 1 >= Min )
      Value--;
    }

    public void OnTextChanged( object sender, TextChangedEventArgs e )
    {
      int resVal = 0;
      // Empty text leaves resVal at 0. Unparsable text such as "abc" restores the box to the
      // previous value.
      if( !string.IsNullOrEmpty( Txt.Text ) && !int.TryParse( Txt.Text, out resVal ) )
      {
        updateTxt();
        return;
      }

      if( resVal > Max )
      {
        _value = Max;
        updateTxt();
        return;
      }

      // Below Min, the value becomes Min but the text is not rewritten, so the box can show -5
      // while Value is 0.
      if( resVal < Min )
      {
        _value = Min;
        return;
      }

      _value   = resVal;
      updateTxt();
    }

    private void updateTxt()
    {
      Txt.Text = _value.ToString();      
    }

    public SpinCtrl()
    {
      InitializeComponent();
      Min = 0;
      Max = 100;
      updateTxt();
    }

    public int Value
    {
      get { return _value; }
      set { _value = value; updateTxt(); }
    }
  }
}
