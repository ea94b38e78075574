// Example host of the module-panel plug-ins, standing in for the host program, which these machines
// lack: it loads a plug-in assembly, makes each IMdlPlugin it holds, calls OnPanelLoad with the
// settings message given and prints what OnPanelSave returns.
//
//   ExampleHost.exe PLUGIN.dll "SETTINGS MESSAGE"
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MdlContracts;

namespace ExampleHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ExampleHost.exe PLUGIN.dll [SETTINGS MESSAGE]");
                return 2;
            }
            var assembly = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            foreach (var type in assembly.GetTypes().Where(t => typeof(IMdlPlugin).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var plugin = (IMdlPlugin)Activator.CreateInstance(type);
                Console.WriteLine("[host] " + type.FullName + ": OnPanelLoad");
                plugin.OnPanelLoad(args.Length > 1 ? args[1] : string.Empty);
                Console.WriteLine("[host] OnPanelSave: " + (plugin.OnPanelSave() ?? "(null)"));
                (plugin as IDisposable)?.Dispose();
            }
            return 0;
        }
    }
}
