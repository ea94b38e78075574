/*
 * Hands out one UILocalizer per calling assembly, named after that assembly's file. Each request
 * is forwarded to an AssemblyLocalizer rooted at the settings' localization folder, using the
 * culture from IntellectSetting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Reflection;
using DRAREREX.AppSetting;
using System.Resources;

namespace DRAREREX.LocalizationForm
{
    public class UILocalizer
    {
        private AssemblyLocalizer _localize;

        private static Dictionary<Assembly, UILocalizer> _localizers = new Dictionary<Assembly, UILocalizer>();

        public static UILocalizer Get()
        {
            // The calling assembly's file name without extension becomes the satellite DLL's base
            // name, for example Viewer for Viewer.dll.
            Assembly asm = Assembly.GetCallingAssembly();
            if (!_localizers.ContainsKey(asm))
                _localizers[asm] = new UILocalizer(Path.GetFileNameWithoutExtension(asm.Location));
            return _localizers[asm];
        }

        #region private

        private CultureInfo currentCulture
        {
            // Read on every call, so each request uses whatever culture the settings hold at that
            // moment.
            get { return IntellectSetting.Get().IntellectCultureInfo; }
        }

        private UILocalizer(string moduleName)
        {
           // Construction can fail, for example when IntellectSetting cannot load product.config.
           // In that case _localize stays null, and every public method then does nothing or
           // returns null.
           try
           {
            _localize = new AssemblyLocalizer(moduleName, IntellectSetting.Get().LocalizationPath);
           }
           catch {}
        }

        #endregion

        #region public

        public void Localize(ContainerControl ctrl)
        {
            if (_localize != null) _localize.LocalizeForm(ctrl, currentCulture);
        }

        public void LocalizeResource(Type resType)
        {
            if (_localize != null) _localize.LocalizeResource(resType, currentCulture);
        }

        public ResourceManager GetResourceManager(Type resourceType)
        {
            if (_localize == null)
            {
                return null;
            }
            return _localize.GetResourceManager(resourceType, currentCulture);
        }

        #endregion

    }
}
