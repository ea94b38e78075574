/*
 * Gets a string from the native GetData2 export of cs.dll. Get passes value in and returns what
 * the native code writes into a 10240-character buffer. The static constructor first makes cs.dll
 * findable when this assembly sits in a modules folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DRAREREX.IIDK
{
  public static class DrarerexConnectionString
  {
    [DllImport("cs.dll", EntryPoint = "GetData2")]
    private static extern void GetData([MarshalAs(UnmanagedType.LPStr)] string value, StringBuilder str);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool SetDllDirectory(string lpPathName);

    private const string MODULES = "modules";
    private const string CONNECTIONSTRINGDLL = "cs.dll";

    static DrarerexConnectionString()
    {
      string callingAssemblyDirectory = Path.GetDirectoryName(Assembly.GetAssembly(typeof(DrarerexConnectionString)).Location);
      // When cs.dll is not beside the assembly and that folder's path ends in "modules", the
      // parent folder is added to the DLL search path: C:\App\modules leads to a search of C:\App.
      if (!File.Exists(Path.Combine(callingAssemblyDirectory, CONNECTIONSTRINGDLL)) &&
          callingAssemblyDirectory.EndsWith(MODULES, StringComparison.InvariantCultureIgnoreCase))
      {
        SetDllDirectory(Path.GetDirectoryName(callingAssemblyDirectory));
      }
    }

    public static string Get(string value)
    {
      try
      {

        StringBuilder str = new StringBuilder(10 * 1024);
        GetData(value, str);
        return str.ToString();
      }
      catch (Exception ex)
      {
      
        // Load or call failures, such as a missing cs.dll, are shown in a message box, and Get
        // then returns an empty string.
        MessageBox.Show(ex.Message, ex.Source);
      }
      return string.Empty;
    }
  }
}
