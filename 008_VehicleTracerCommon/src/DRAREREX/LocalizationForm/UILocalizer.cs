/*
 * Gives each calling assembly one cached localizer, which looks up satellites by that assembly's
 * file name in the configured localization folder. Each call uses the culture from
 * IntellectSetting. If the localizer could not be built, every method does nothing or returns
 * null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DRAREREX.AppSetting;

namespace DRAREREX.LocalizationForm
{
	public class UILocalizer
	{
		private AssemblyLocalizer _localize;

		private static Dictionary<Assembly, UILocalizer> _localizers = new Dictionary<Assembly, UILocalizer>();

		public static UILocalizer Get()
		{
			// The cache key is the assembly whose code called Get, and the resource name is its
			// file name without extension, e.g. Tracer.dll gives Tracer.
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			if (!_localizers.ContainsKey(callingAssembly))
			{
				_localizers[callingAssembly] = new UILocalizer(Path.GetFileNameWithoutExtension(callingAssembly.Location));
			}
			return _localizers[callingAssembly];
		}

		/// <summary>
		/// Builds a new CultureInfo from the Culture setting on every call.
		/// </summary>
		private CultureInfo currentCulture => IntellectSetting.Get().IntellectCultureInfo;

		private UILocalizer(string moduleName)
		{
			// Any exception, including a failed IntellectSetting initialization, leaves _localize
			// null.
			try
			{
				_localize = new AssemblyLocalizer(moduleName, IntellectSetting.Get().LocalizationPath);
			}
			catch
			{
			}
		}

		public void Localize(ContainerControl ctrl)
		{
			if (_localize != null)
			{
				_localize.LocalizeForm(ctrl, currentCulture);
			}
		}

		public void LocalizeResource(System.Type resType)
		{
			if (_localize != null)
			{
				_localize.LocalizeResource(resType, currentCulture);
			}
		}

		public ResourceManager GetResourceManager(System.Type resourceType)
		{
			if (_localize == null)
			{
				return null;
			}
			return _localize.GetResourceManager(resourceType, currentCulture);
		}
	}
}
