/*
 * Finds the install root by walking up from this assembly's file location until it reaches a
 * folder that holds product.config, and caches that folder. The first successful lookup also
 * registers the bitness-specific modules folder. It goes to the assembly resolver for managed
 * loads and is appended to this process's PATH for native loads. All other paths are built by
 * combining that root with fixed folder or file names.
 */
using System.IO;
using System.Reflection;
using DRAREREX.Misc;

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
				// When no product.config was found, _root stays empty, so every read repeats the
				// directory search.
				if (string.IsNullOrEmpty(_root))
				{
					InitRoot();
				}
				return _root;
			}
		}

		public static string ConfigFile => Path.Combine(Root, CONFIG_FILE_NAME);

		public static string Modules
		{
			get
			{
				// A pointer size of 8 means a 64-bit process, which uses Modules64.
				if (System.IntPtr.Size == 8)
				{
					return Path.Combine(Root, "Modules64");
				}
				return Path.Combine(Root, "Modules");
			}
		}

		public static string Modules32 => Path.Combine(Root, "Modules");

		public static void InitRoot()
		{
			if (string.IsNullOrEmpty(_root))
			{
				// The first check combines the DLL's own file path with the config name, which
				// never exists; the walk then continues with the DLL's folder.
				_root = findConfigDir(Assembly.GetExecutingAssembly().Location);
				if (!string.IsNullOrEmpty(_root))
				{
					// Runs once per process, because _root is non-empty afterwards.
					AssemblyResolver.AddAssemblyPath(Modules);
					addUnmanagedPath(Modules);
				}
			}
		}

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
			// GetDirectoryName returns null at a drive root, so the empty check above ends the
			// recursion there.
			return findConfigDir(Path.GetDirectoryName(startPath));
		}

		private static void addUnmanagedPath(string path)
		{
			string environmentVariable = System.Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
			// Only this process's environment changes, and the separator is added even when PATH
			// was empty.
			environmentVariable = environmentVariable + ";" + path;
			System.Environment.SetEnvironmentVariable("PATH", environmentVariable);
		}
	}
}
