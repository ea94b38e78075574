/*
 * Hands out one localizer per calling assembly, cached in a static dictionary. Its satellite
 * resources are named after that assembly's file and looked up under the localization folder from
 * IntellectSetting, using the culture configured there at each call. If building the localizer
 * fails, _localize stays null and every member does nothing or returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DRAREREX.AppSetting;
using System.Resources;
using System.Globalization;
using System.IO;

namespace DRAREREX.LocalizationForm
{
  public class UILocalizer
  {
    /// <summary>
    /// localizer для сборок
    /// </summary>
    private AssemblyLocalizer _localize;
    private static Dictionary<Assembly, UILocalizer> _localizers = new Dictionary<Assembly, UILocalizer>();

    public static UILocalizer Get()
    {
      // GetCallingAssembly is the assembly of the method that called Get, so each module gets its
      // own cached instance.
      var callingAssembly = Assembly.GetCallingAssembly();
      if (!_localizers.ContainsKey(callingAssembly))
      {
        // Example: a caller loaded from Plugin.dll gets a localizer reading
        // <culture>/Plugin.resources.dll.
        _localizers[callingAssembly] = new UILocalizer(Path.GetFileNameWithoutExtension(callingAssembly.Location));
      }
      return _localizers[callingAssembly];
    }

    private CultureInfo currentCulture { get { return IntellectSetting.Get().IntellectCultureInfo; } }

    private UILocalizer(string moduleName)
    {
      try
      {
        _localize = new AssemblyLocalizer(moduleName, IntellectSetting.Get().LocalizationPath);
      }
      catch
      {
        // скушать исключение
      }
    }

    public void Localize(ContainerControl ctrl)
    {
      if (_localize != null)
      {
        _localize.LocalizeForm(ctrl, currentCulture);
      }
    }

    public void LocalizeResource(Type resType)
    {
      if (_localize != null)
      {
        _localize.LocalizeResource(resType, currentCulture);
      }
    }

    public ResourceManager GetResourceManager(Type resourceType)
    {
      if (_localize == null)
      {
        return null;
      }
      return _localize.GetResourceManager(resourceType, currentCulture);
    }

  }
}
