/*
 * Abstracts a top-level window so callers can move, size, title, show, hide and close it and
 * receive mouse, load and close notifications through Windows Forms mouse event types.
 */
using System;
using System.Drawing;
using Mouse = System.Windows.Forms.MouseEventHandler;

namespace DRAREREX.Misc.UICtrl {
  public interface IUIForm {
    bool MouseCapture { set; }
    Point Location { get; set; }
    Size Size { get; set; }
    string Title { get; set; }
    bool CannotClose { get; set; }

    void Show(object owner);
    void Hide();
    void Close();

    event Mouse MouseUp;
    event Mouse MouseDown;
    event Mouse MouseMove;
    event EventHandler OnClosed;
    event EventHandler OnLoaded;
  }
}
