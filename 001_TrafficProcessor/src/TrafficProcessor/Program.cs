/*
 * Starts the Windows Forms application with MainForm unless SingleAppInstance reports another
 * instance, first raising the thread pool's minimum thread counts.
 */
#region Using directives

using System;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc;

#endregion

namespace TrafficProcessor
{
	internal static class Program
	{
        [STAThread]
        private static void Main()
        {
            if (SingleAppInstance.AlreadyExists)
            {
                return;
            }

            // Sets both the worker and I/O minimums to 500, so the pool can add threads up to that
            // count on demand without throttling.
            ThreadPool.SetMinThreads(500, 500);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
	}
}
