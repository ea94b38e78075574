/*
 * Shows the latest record from a message source while the control is visible; each message becomes
 * the DataContext, or null when hidden. Replacing the source, or unloading the control, detaches
 * and disposes the previous source, so the control owns whatever source is assigned to it.
 */
namespace VehicleTraceUI.Controls
{
 using System;
 using System.Windows;
 using System.Windows.Controls;
 using VehicleTracerCommon.GUI;

 public partial class DetectorControl : UserControl
 {
  private         IGuiMessageSource _messageSource;

  public DetectorControl()
  {
   InitializeComponent();
   Unloaded        += onUnloaded;
   IsVisibleChanged+= onVisibilityChanged;
  }

  public string Title
  {
   get { return TitleText.Text; }
   set { TitleText.Text = value; }
  }

  public IGuiMessageSource MessageSource
  {
   get { return _messageSource; }
   set
   {
    if (_messageSource != value)
    {
     if (_messageSource != null)
     {
      _messageSource.OnMessage -= onMessage;
      ((IDisposable)_messageSource).Dispose();
     }

     _messageSource = value;

     if (_messageSource != null) _messageSource.OnMessage += onMessage;
    }
   }
  }

  private void onMessage(object sender, DRAREREX.Misc.ContainingEventArgs<TracerGuiRecordAdapter> e)
  {
   DataContext = IsVisible ? e.Data : null;
  }

  private void onUnloaded(object sender, RoutedEventArgs e)
  {
   MessageSource = null;
  }

  private void onVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
  {
    // Any visibility change clears the display, and the next message fills it again.
    DataContext = null;
  }

  public void SetHeight( double fontSize )
  {
    if( fontSize > 0 )
    {
      // The row height is 1.2 times the font size, with a minimum of 40. Font 20 gives 24, raised
      // to 40; font 50 gives 60. DCGrid must have at least three rows.
      DCGrid.RowDefinitions[2].Height = new GridLength( (fontSize * 1.2  < 40) ? 40 : fontSize * 1.2 );
    }
  }
 }
}
