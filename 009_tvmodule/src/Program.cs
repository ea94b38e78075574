/*
 * Entry point of the module: it sets up the application root, a rolling file logger named after
 * the slave id and the localized resources, then runs MainForm.
 */
using System;
using System.Windows.Forms;
using DRAREREX.LocalizationForm;
using DRAREREX.AppSetting;
using DRAREREX.Framework.Utility.Logging;

namespace tv_module
{
    static class Program
    {
        internal static Log4NetRollingFile Logger;

        static void initModules()
        {
            // Errors from root setup or logger creation are ignored, and localization still runs
            // afterwards.
            try
            {
                DRAREREX.AppSetting.IntellectRoot.InitRoot();
                Logger = new Log4NetRollingFile("TV_module" + MainForm.GetIdOfSlave());
            }
            catch (Exception) { }

            UILocalizer.Get().LocalizeResource(typeof(StringResource));
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            initModules();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
