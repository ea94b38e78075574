/*
 * Loads product.config from the root found by IntellectRoot into a key/value dictionary once, in
 * the static _settings initializer, and exposes it through Get(). Paths and culture data derived
 * from the root and the Culture key are exposed alongside it. Helpers deserializes the file,
 * tracing any read or parse error and returning null, which the constructor turns into an
 * exception. Thrown during static initialization, that exception surfaces as a
 * TypeInitializationException on first use of the class.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using System.IO;
using DRAREREX.Misc;
using DRAREREX.Serialization;

namespace DRAREREX.AppSetting
{
  class Helpers
  {
    public static IAppSettingConfig GetCurrentSetting(string config)
    { 
      var xs = new XmlFileSerializer<IAppSettingConfig>(config);
      xs.OnError += onError;
      return xs.Deserialize();
    }
    
    private static void onError(object sender, ContainingEventArgs<Exception> e)
    {
      System.Diagnostics.Trace.TraceError(e.Data.Message);
    }

  }

  public class IntellectSetting
  {
    private const string TOOLS_FOLDER = "Tools"; 

    public IntellectSetting()
    {
      // With no product.config found the settings stay empty.
      if (!string.IsNullOrEmpty(IntellectRoot.Root))
      {
        IAppSettingConfig currentSetting = Helpers.GetCurrentSetting(IntellectRoot.ConfigFile);
        if (currentSetting == null)
        {
          throw new Exception("Something wrong with product.config");
        }

        // A section with no <add> elements leaves item null and adds no keys.
        if (currentSetting.item != null)
        foreach (IAppConfigItem item in currentSetting.item)
        {
          // Later entries with the same key overwrite earlier ones. Each <add> needs a key
          // attribute, because the dictionary indexer rejects a null key.
          AppConfig[item.Key] = item.Value;
        }
      }
    }

    public string IntellectPath
    {
      get
      {
        return IntellectRoot.Root;
      }
    }

    public string LocalizationPath
    {
      get
      {
        // A 64-bit process reads localized resources from Languages64, a 32-bit one from
        // Languages.
        if (IntPtr.Size == 8)
        {
          return Path.Combine(IntellectRoot.Root, "Languages64");
        }
        else
        {
          return Path.Combine(IntellectRoot.Root, "Languages");
        }
      }
    }

    public string CurrentLocalizationPath
    {
      // For Culture "de-DE" this is LocalizationPath combined with de-DE.
      get { return Path.Combine(LocalizationPath, Culture); }
    }

    public string ModulesPath
    {
      get
      {
        return IntellectRoot.Modules;
      }
    }

    public string ModulesPath32
    {
      get
      {
        return IntellectRoot.Modules32;
      }
    }

    public string ToolsPath
    {
      get
      {
        return Path.Combine(IntellectRoot.Root, TOOLS_FOLDER);
      }
    }

    /// <summary>
    /// A missing key yields string.Empty instead of a KeyNotFoundException.
    /// </summary>
    public string GetValue(string key)
    {
      if (!AppConfig.ContainsKey(key))
        return string.Empty;

      return AppConfig[key];
    }

    private Dictionary<string, string> AppConfig = new Dictionary<string, string>();

    #region Settings fields

    public string Culture
    {
      get { return GetValue("Culture"); }
    }

    public System.Globalization.CultureInfo IntellectCultureInfo
    {
      get
      {
        // Builds a new CultureInfo on every read; a culture name the platform doesn't know makes
        // the constructor throw.
        return new System.Globalization.CultureInfo(Culture);
      }
    }

    public int LCID
    {
      get
      {
        return IntellectCultureInfo.LCID;
      }
    }

    public int LCIDForThread
    {
      get
      {
        int lcid = LCID;
        // The mask 0xFC00 covers the sublanguage bits of a Windows LANGID, which a neutral culture
        // leaves at zero, so the default sublanguage 0x400 is ORed in. For example, 0x0019 becomes
        // 0x0419, while 0x0419 already has those bits set and is returned unchanged.
        return (lcid & 0xFC00) == 0 ? lcid | 0x400 : lcid;
      }
    }

    #endregion

    private static IntellectSetting _settings = new IntellectSetting();

    public static IntellectSetting Get()
    {
      return _settings;
    }

  }

}
