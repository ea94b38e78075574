using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Asking another program to close, and bringing it to the front.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Asks the program to close its main window, and ends it when it has not exited after five
        /// seconds.
        /// </summary>
        public static void ShutdownApplication(this Process process)
        {
            if (process.HasExited)
                return;
            if (!process.CloseMainWindow() || !process.WaitForExit(5000))
            {
                if (!process.HasExited)
                    process.Kill();
            }
        }

        /// <summary>
        /// Brings the program's main window to the front; a program without one is left as it is.
        /// </summary>
        public static void ActivateApplicaton(this Process process)
        {
            if (process.HasExited || process.MainWindowHandle == IntPtr.Zero)
                return;
            try
            {
                SetForegroundWindow(process.MainWindowHandle);
            }
            catch (DllNotFoundException ex)
            {
                ExceptionHelper.Trace(ex);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr window);
    }
}
