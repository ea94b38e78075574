/*
 * Entry point of the plate search: it loads the settings file named by the first argument into the
 * form's shared static settings and applies the database timeout. Only then does it run the main
 * form, so the settings are in place before the form exists.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Serialization;
using VehiclePlateSearch.Misc;
using VehicleTracerCommon;

namespace VehiclePlateSearch
{
    internal static class Program
    {
        /// <summary>
        /// The plate search, started by VehicleTracer with the path of its PlateSearchSettings file.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // If Deserialize returns null, the settings Form1 already holds are kept.
            if (args.Length > 0)
                Form1._settings = new XmlFileSerializer<PlateSearchSettings>(args[0]).Deserialize() ?? Form1._settings;
            if (Form1._settings.DatabaseTimeout > 0)
                DatabaseSettings.Instance.Timeout = Form1._settings.DatabaseTimeout;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
