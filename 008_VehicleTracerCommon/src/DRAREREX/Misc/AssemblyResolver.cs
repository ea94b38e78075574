/*
 * Lets the runtime load assemblies from extra folders. The first added path hooks
 * AppDomain.AssemblyResolve. After that, each failed bind tries Name.dll in every registered
 * folder in the order added, and returns the first one that loads.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System;

namespace DRAREREX.Misc
{
	internal static class AssemblyResolver
	{
		private static List<string> _pathes;

		public static void AddAssemblyPath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException();
			}
			pathes.Add(path);
		}

		private static List<string> pathes
		{
			get
			{
				if (_pathes == null)
				{
					_pathes = new List<string>();
					// Hooked only once, when the list is first created.
					AppDomain.CurrentDomain.AssemblyResolve += onAssemblyResolve;
				}
				return _pathes;
			}
		}

		private static Assembly onAssemblyResolve(object sender, ResolveEventArgs e)
		{
			AssemblyName assemblyName = new AssemblyName(e.Name);
			string path = assemblyName.Name + ".dll";
			foreach (string path2 in pathes)
			{
				assemblyName.CodeBase = Path.Combine(path2, path);
				Assembly assembly = tryResolve(assemblyName);
				if (assembly != null)
				{
					return assembly;
				}
			}
			return null;
		}

		private static Assembly tryResolve(AssemblyName name)
		{
			Assembly assembly = null;
			try
			{
				if (File.Exists(name.CodeBase))
				{
					assembly = Assembly.LoadFrom(name.CodeBase);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
			if (assembly == null)
			{
				// This is also logged when the file is simply absent from this folder, so a miss
				// in an early folder logs an error even if a later folder succeeds.
				Trace.TraceError("Failed to load assembly " + name.FullName);
			}
			return assembly;
		}
	}
}
