/*
 * Abstraction over a window: position, size, title and a close-blocking flag; show, hide and close
 * calls; write-only mouse capture; mouse events; and closed and loaded notifications.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Misc.UICtrl;

public interface IUIForm
{
    bool MouseCapture { set; }
    System.Drawing.Point Location { get; set; }
    System.Drawing.Size Size { get; set; }
    string Title { get; set; }
    bool CannotClose { get; set; }

    void Show(object owner);
    void Hide();
    void Close();

    event MouseEventHandler MouseUp;
    event MouseEventHandler MouseDown;
    event MouseEventHandler MouseMove;

    event EventHandler OnClosed;
    event EventHandler OnLoaded;
}
