using System;
using System.Runtime.InteropServices;

namespace tv_module.Win32Api
{
    /// <summary>
    /// user32 calls that let the borderless window be dragged: the mouse capture is released and a
    /// move by the caption is asked of the window.
    /// </summary>
    internal static class UnsafeNativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
    }
}
