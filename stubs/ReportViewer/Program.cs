// Stand-in for the host's report viewer, ReportViewer.exe, which renders a report template (.rst)
// over an XML data file. Not the viewer: it renders nothing. It takes the same arguments
// (template, data file, culture) and writes out the report data it was given, with the template and
// culture, to <temp>/ReportViewer/<data file name>.txt, and prints that path.
using System;
using System.IO;

namespace ReportViewer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ReportViewer.exe TEMPLATE DATAFILE [CULTURE]");
                return 2;
            }
            string folder = Path.Combine(Path.GetTempPath(), "ReportViewer");
            Directory.CreateDirectory(folder);
            string report = Path.Combine(folder, Path.GetFileName(args[1]) + ".txt");
            File.WriteAllText(report, "template: " + args[0] + Environment.NewLine
                + "culture: " + (args.Length > 2 ? args[2] : string.Empty) + Environment.NewLine
                + File.ReadAllText(args[1]));
            Console.WriteLine(report);
            return 0;
        }
    }
}
