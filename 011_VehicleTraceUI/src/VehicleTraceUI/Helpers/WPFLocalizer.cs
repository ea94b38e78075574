/*
 * Loads the localized string dictionary into the application resources, creating a WPF Application
 * first when the host has none. The dictionary is read first from the configured localization
 * folder and, if that fails, from the copy packed in this assembly. Dispose shuts down only an
 * Application this class created.
 */
using System;
using System.IO;
using System.Windows;
using DRAREREX.AppSetting;
using System.Diagnostics;

namespace VehicleTraceUI.Helpers
{
    public static class WPFLocalizer
    {
        // -------- public -------------

        public static void LocalizeApplication()
        {
            assureApplication();

            if (!trySetResources(new Uri(Path.Combine(IntellectSetting.Get().CurrentLocalizationPath, LOC_DICTIONARY))))
            {
                trySetResources(new Uri(string.Format(DEFAULT_URI, LOC_DICTIONARY)));
            }
        }

        public static void Dispose()
        {
            if (s_createdApp != null)
            {
                s_createdApp.Shutdown();
                s_createdApp = null;
            }
        }

        // -------- private -------------

        private const string LOC_DICTIONARY = "VehicleTracerUILocalize.xaml";
        private const string DEFAULT_URI = "pack://application:,,,/VehicleTraceUI;component/{0}";

        private static Application s_createdApp;

        private static void assureApplication()
        {
            if (Application.Current == null)
            {
                s_createdApp = new Application();
                // Explicit shutdown keeps the created Application alive when its windows close;
                // Dispose ends it.
                Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the dictionary cannot be loaded, after tracing
        /// the message; each success appends another merged dictionary.
        /// </summary>
        private static bool trySetResources(Uri uri)
        {
            try
            {
                ResourceDictionary rd = new ResourceDictionary();
                rd.Source = uri;
                Application.Current.Resources.MergedDictionaries.Add(rd);
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
            }

            return false;
        }
    }
}
