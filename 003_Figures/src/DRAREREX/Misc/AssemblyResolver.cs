/*
 * Keeps a list of extra folders and, once the first is added, answers the AppDomain's
 * AssemblyResolve event. It tries <simple name>.dll in each folder, in the order added, and
 * returns the first assembly that loads. Version, culture and public key in the requested name are
 * not compared, so whichever file is found is loaded.
 */
using System.Reflection;
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

namespace DRAREREX.Misc
{
  internal static class AssemblyResolver
  {
    public static void AddAssemblyPath(string path)
    {
      if (path == null)
      {
        throw new ArgumentNullException();
      }

      pathes.Add(path);
    }

    private static List<string> _pathes;
    private static List<string> pathes
    {
      get
      {
        if (_pathes == null)
        {
          _pathes = new List<string>();
          // The handler is attached only here, on first access, so it is hooked once no matter how
          // many paths are added.
          AppDomain.CurrentDomain.AssemblyResolve += onAssemblyResolve;
        }
        return _pathes;
      }
    }

    private static Assembly onAssemblyResolve(object sender, ResolveEventArgs e)
    {
      var name = new AssemblyName(e.Name);
      var dllName = name.Name + ".dll";
      foreach (string p in pathes)
      {
        name.CodeBase = Path.Combine(p, dllName);
        var ass = tryResolve(name);
        if (ass != null)
        {
          return ass;
        }
      }

      return null;
    }

    private static Assembly tryResolve(AssemblyName name)
    {
      Assembly ret = null;
      try
      {
        if (File.Exists(name.CodeBase))
        {
          ret = Assembly.LoadFrom(name.CodeBase);
        }
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.Message);
      }

      if (ret == null)
      {
        Trace.TraceError("Failed to load assembly " + name.FullName);
      }

      return ret;
    }
  }
}
