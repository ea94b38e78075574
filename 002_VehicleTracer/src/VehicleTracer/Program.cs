namespace VehicleTracer
{
  using System;
  using System.Diagnostics;
  using System.Windows.Forms;
  using DRAREREX.Misc;

  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      // A second instance exits at once.
      if (SingleAppInstance.AlreadyExists)
        return;

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // The WPF windows need their application and dictionaries; where WPF is missing (Mono) the
      // tray program runs without them.
      try
      {
        localizeWpf();
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.Message);
      }
      Application.Run(new GUI.MainForm());
      try
      {
        disposeWpf();
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.Message);
      }
    }

    private static void localizeWpf()
    {
      VehicleTraceUI.Helpers.WPFLocalizer.LocalizeApplication();
    }

    private static void disposeWpf()
    {
      VehicleTraceUI.Helpers.WPFLocalizer.Dispose();
    }
  }
}
