/*
 * Loads the key/value pairs from product.config into one process-wide instance. It derives
 * install-relative folders and the UI culture from those pairs. The culture comes from the Culture
 * key, and the language folder is chosen by process bitness.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DRAREREX.AppSetting
{
	public class IntellectSetting
	{
		/// <summary>
		/// Built during type initialization, so an exception from the constructor surfaces as a
		/// TypeInitializationException the first time IntellectSetting is used.
		/// </summary>
		private static IntellectSetting _settings = new IntellectSetting();

		private Dictionary<string, string> AppConfig = new Dictionary<string, string>();

		private const string TOOLS_FOLDER = "Tools";

		public string IntellectPath => IntellectRoot.Root;

		public string LocalizationPath
		{
			get
			{
				if (System.IntPtr.Size == 8)
				{
					return Path.Combine(IntellectRoot.Root, "Languages64");
				}
				return Path.Combine(IntellectRoot.Root, "Languages");
			}
		}

		public string CurrentLocalizationPath => Path.Combine(LocalizationPath, Culture);

		public string ModulesPath => IntellectRoot.Modules;

		public string ModulesPath32 => IntellectRoot.Modules32;

		public string ToolsPath => Path.Combine(IntellectRoot.Root, TOOLS_FOLDER);

		public string Culture => GetValue("Culture");

		/// <summary>
		/// With no Culture key this is new CultureInfo(""), the invariant culture.
		/// </summary>
		public CultureInfo IntellectCultureInfo => new CultureInfo(Culture);

		public int LCID => IntellectCultureInfo.LCID;

		/// <summary>
		/// Example: LCID 0x19 gives 0x419, and LCID 0x409 or 0x809 stays as it is.
		/// </summary>
		public int LCIDForThread => (LCID & 0xFC00) == 0 ? LCID | 0x400 : LCID;

		public IntellectSetting()
		{
			// Without an install root the dictionary stays empty, and every GetValue returns an
			// empty string.
			if (string.IsNullOrEmpty(IntellectRoot.Root))
			{
				return;
			}
			IAppSettingConfig currentSetting = Helpers.GetCurrentSetting(IntellectRoot.ConfigFile);
			if (currentSetting == null)
			{
				throw new System.Exception("Something wrong with product.config");
			}
			// An appSettings element with no add children deserializes with item possibly null, so
			// it is treated as empty.
			IAppConfigItem[] item = currentSetting.item ?? new IAppConfigItem[0];
			foreach (IAppConfigItem iAppConfigItem in item)
			{
				// Indexer assignment means a later duplicate key overwrites an earlier one.
				AppConfig[iAppConfigItem.Key] = iAppConfigItem.Value;
			}
		}

		public string GetValue(string key)
		{
			// A missing key gives an empty string, never null or an exception.
			if (!AppConfig.ContainsKey(key))
			{
				return string.Empty;
			}
			return AppConfig[key];
		}

		public static IntellectSetting Get()
		{
			return _settings;
		}
	}
}
