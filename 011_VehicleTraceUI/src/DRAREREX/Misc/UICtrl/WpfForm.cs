/*
 * Adapts a WPF Window to the IUIForm contract. The constructor hooks the window's closing, closed,
 * loaded, mouse-move and left-button events. Private handlers turn these into the interface's
 * events and convert WPF mouse data into Windows Forms MouseEventArgs. Closing is vetoed while
 * CannotClose is set, except when Close itself is called, which clears the flag first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using WFMouseEventHandler = System.Windows.Forms.MouseEventHandler;
using WFMouseEventArgs = System.Windows.Forms.MouseEventArgs;
using WFMouseButtons = System.Windows.Forms.MouseButtons;

namespace DRAREREX.Misc.UICtrl {
  public class WpfForm : IUIForm {
    private Window _window;
    private bool _cannotClose;

    public WpfForm(Window window) {
      if (window == null) throw new ArgumentNullException();
      _window = window;

      _window.Closed += onClosed;
      _window.Closing += onClosing;

      _window.MouseMove += mouseMoveEvent;

      _window.MouseLeftButtonDown += mouseButtonEvent;
      _window.MouseLeftButtonUp += mouseButtonEvent;

      _window.Loaded += onLoaded;
    }
    #region Public

    public bool MouseCapture {
      set {
        if (value)
          _window.CaptureMouse();
        else
          _window.ReleaseMouseCapture();
      }
    }
    public Point Location {
      // Convert.ToInt32 rounds the double coordinates to the nearest integer, with halves going to
      // the even value, so a Left of 10.5 reads back as 10 and 11.5 as 12.
      get { return new Point(Convert.ToInt32(_window.Left), Convert.ToInt32(_window.Top)); }
      set {
        _window.Left = value.X;
        _window.Top = value.Y;
      }
    }
    public Size Size {
      // The getter reports the rendered ActualWidth and ActualHeight, but the setter writes the
      // requested Width and Height, so a size read right after setting it may differ until layout
      // runs.
      get { return new Size(Convert.ToInt32(_window.ActualWidth), Convert.ToInt32(_window.ActualHeight)); }
      set {
        _window.Width = value.Width;
        _window.Height = value.Height;
      }
    }
    public string Title {
      get { return _window.Title; }
      set { _window.Title = value; }
    }
    public bool CannotClose {
      get { return _cannotClose; }
      set { _cannotClose = value; }
    }
    /// <summary>
    /// The owner argument is ignored here.
    /// </summary>
    public void Show(object owner) {
      _window.Show();
    }
    public void Hide() {
      _window.Hide();
    }
    public void Close() {
      // Cleared first so onClosing does not cancel this explicit close.
      CannotClose = false;
      _window.Close();
    }
    public event WFMouseEventHandler MouseUp;
    public event WFMouseEventHandler MouseDown;
    public event WFMouseEventHandler MouseMove;
    public event EventHandler OnClosed;
    public event EventHandler OnLoaded;
    #endregion

    #region Window events

    private void onLoaded(object sender, RoutedEventArgs e) {
      CSU.Call(this, OnLoaded);
    }
    private void onClosed(object sender, System.EventArgs e) {
      CSU.Call(this, OnClosed);
    }
    private void mouseMoveEvent(object sender, MouseEventArgs e) {
      if (MouseMove != null)
        MouseMove(this, getMouseArgs(e));
    }
    /// <summary>
    /// Handles both left-button down and up; ButtonState tells which one fired.
    /// </summary>
    private void mouseButtonEvent(object sender, MouseButtonEventArgs e) {
      if (e.ButtonState == MouseButtonState.Pressed) {
        if (MouseDown != null)
          MouseDown(this, getMouseArgs(e));
      }
      else if (MouseUp != null)
        MouseUp(this, getMouseArgs(e));
    }
    private WFMouseEventArgs getMouseArgs(MouseEventArgs e) {
      var pos = e.GetPosition(null);
      // The button is always reported as Left, with zero clicks and zero wheel delta, since only
      // left-button events are hooked.
      return new WFMouseEventArgs(
        WFMouseButtons.Left, 0, Convert.ToInt32(pos.X), Convert.ToInt32(pos.Y), 0
      );
    }

    private void onClosing(object sender, CancelEventArgs e) {
      if (CannotClose)
        e.Cancel = true;
    }
    #endregion
  }
}
