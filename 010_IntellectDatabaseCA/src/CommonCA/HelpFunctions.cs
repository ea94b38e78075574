using System.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;

namespace CommonCA
{
    /// <summary>
    /// What the custom actions share: their log, and the tools they run.
    /// </summary>
    public static class HelpFunctions
    {
        /// <summary>
        /// Traces the message; with logit it also goes to the installer's log.
        /// </summary>
        public static void Log(Session session, string message, bool logit)
        {
            Trace.WriteLine(message);
            if (logit && session != null)
                session.Log(message);
        }

        /// <summary>
        /// Runs the tool with its arguments; with wait, true only when it ends with exit code 0.
        /// False when it cannot be started.
        /// </summary>
        public static bool StartInstallationProcess(string exePath, string args, bool wait)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(exePath, args) { UseShellExecute = false }))
                {
                    if (!wait)
                        return true;
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
