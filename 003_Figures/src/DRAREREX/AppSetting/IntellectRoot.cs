/*
 * Finds the product root: the nearest folder, walking up from this assembly's location, that holds
 * product.config. Config and module folder paths are derived from that root. The first read of
 * Root runs InitRoot, which also registers the module folder with AssemblyResolver and appends it
 * to the process PATH. While no folder qualifies, _root stays empty and every Root read searches
 * again.
 */
using System;
using System.IO;
using System.Reflection;

namespace DRAREREX.AppSetting
{
  public static class IntellectRoot
  {
    private const string CONFIG_FILE_NAME = "product.config";

    private static string _root = string.Empty;

    public static string Root
    {
      get
      {
        if (string.IsNullOrEmpty(_root))
        {
          InitRoot();
        }
        return _root;
      }
    }

    public static string ConfigFile
    {
      get
      {
        return Path.Combine(Root, CONFIG_FILE_NAME);
      }
    }

    public static string Modules
    {
      get
      {
        // IntPtr.Size is 8 only in a 64-bit process, which selects Modules64; Modules32 always
        // names the plain Modules folder.
        if (IntPtr.Size == 8)
        {
          return Path.Combine(Root, "Modules64");
        }
        else
        {
          return Path.Combine(Root, "Modules");
        }
      }
    }

    public static string Modules32
    {
      get
      {
        return Path.Combine(Root, "Modules");
      }
    }


    public static void InitRoot()
    {
      if (string.IsNullOrEmpty(_root))
      {
        _root = findConfigDir(Assembly.GetExecutingAssembly().Location);
        if (!string.IsNullOrEmpty(_root))
        {
          DRAREREX.Misc.AssemblyResolver.AddAssemblyPath(Modules);

          // пытаемся добавить пути в handle path
          addUnmanagedPath(Modules);
        }
      }
    }

    /// <summary>
    /// Checks startPath itself, then each parent in turn. The first call gets the assembly file
    /// path, whose combination with the config name normally names no file, so the search
    /// effectively starts at its folder. GetDirectoryName yields null above a root, which ends the
    /// recursion with an empty result.
    /// </summary>
    private static string findConfigDir(string startPath)
    {
      if (string.IsNullOrEmpty(startPath))
      {
        return string.Empty;
      }
      
      if (File.Exists(Path.Combine(startPath, CONFIG_FILE_NAME)))
      {
        return startPath;
      }
      
      return findConfigDir(Path.GetDirectoryName(startPath));
    }

    private static void addUnmanagedPath(string path)
    {
      var p = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
      p += ";" + path;
      Environment.SetEnvironmentVariable("PATH", p);
    }
  }
}
