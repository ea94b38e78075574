using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using DRAREREX.Serialization;
using DRAREREX.Misc;
using System.Globalization;

namespace DRAREREX.AppSetting
{
    [Serializable]
    public class IAppConfigItem
    {
        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("value")]
        public string Value;
    }

    [Serializable]
    [XmlRoot("appSettings")]
    public class IAppSettingConfig
    {
        [XmlElement("add")]
        public IAppConfigItem[] item;
    }

    internal class Helpers
    {
        public static IAppSettingConfig GetCurrentSetting(string config)
        {
            // Errors during reading are only traced; Deserialize then returns null.
            var ser = new XmlFileSerializer<IAppSettingConfig>(config);
            ser.OnError += onError;

            return ser.Deserialize();
        }

        private static void onError(object sender, ContainingEventArgs<Exception> e)
        {
            System.Diagnostics.Trace.TraceError(e.Data.Message);
        }
    }
    public class IntellectSetting
    {

        #region Const

        private const string TOOLS_FOLDER = "Tools";

        private const string LANGUAGE_DIRECTORY = "Languages";

        private const string LANGUAGE64_DIRECTORY = "Languages64";

        private const string CULTURE_KEY = "Culture";

        #endregion

        /// <summary>
        /// Built in the static initializer, so a bad or missing config surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static IntellectSetting _settings = new IntellectSetting();

        private Dictionary<string, string> AppConfig = new Dictionary<string, string>();

        public IntellectSetting()
        {
            // With no product.config found the settings stay empty.
            if (!string.IsNullOrEmpty(IntellectRoot.Root))
            {
                IAppSettingConfig config = Helpers.GetCurrentSetting(IntellectRoot.ConfigFile);

                if (config == null)
                {
                    throw new Exception("Something wrong with product.config");
                }

                // A config with no <add> elements leaves item null and adds no keys; duplicate
                // keys keep the last value.
                if (config.item != null)
                foreach (IAppConfigItem it in config.item)
                    this.AppConfig[it.Key] = it.Value;
            }
        }

         

        /// <summary>
        /// Путь к корневой папке
        /// </summary>
        public string IntellectPath => IntellectRoot.Root;

        /// <summary>
        /// путь к папке с файлами локализации 
        /// </summary>
        public string LocalizationPath
        {
            get
            {
                return Path.Combine(IntellectRoot.Root, IntPtr.Size == 8 ? LANGUAGE64_DIRECTORY : LANGUAGE_DIRECTORY); ;
            }
        }

        public string CurrentLocalizationPath => Path.Combine(LocalizationPath, Culture);

        /// <summary>
        /// Полный путь к папке с модулями.
        /// <remarks>Папка 'Modules64' для x64, папка 'Modules' для x86</remarks>
        /// </summary>
        public string ModulesPath => IntellectRoot.Modules;

        /// <summary>
        /// Полный путь к папке 32-битных модулей.
        /// </summary>
        public string ModulesPath32 => IntellectRoot.Modules32;

        /// <summary>
        /// путь к папке дополнительных утилит 
        /// </summary>
        public string ToolsPath => Path.Combine(IntellectRoot.Root, TOOLS_FOLDER);


        /// <summary>
        /// Missing keys give an empty string, never null.
        /// </summary>
        public string GetValue(string key)
        {
            if (!AppConfig.ContainsKey(key))
                return string.Empty;

            return AppConfig[key];
        }

        public string Culture => GetValue(CULTURE_KEY);

        /// <summary>
        /// With no "Culture" key this is the invariant culture, whose Name is empty, so the
        /// satellite path drops the culture folder.
        /// </summary>
        public CultureInfo IntellectCultureInfo => new CultureInfo(Culture);

        public Int32 LCID => IntellectCultureInfo.LCID;

        /// <summary>
        /// Adds 0x4 shifted into bits 8–11 of a neutral LCID; e.g. 0x0009 becomes 0x0409, while a
        /// specific LCID such as 0x0809 stays as it is.
        /// </summary>
        public Int32 LCIDForThread => (LCID & 0xFC00) == 0 ? LCID | (0x4 << 8) : LCID;

        public static IntellectSetting Get() => _settings;
    }
}
