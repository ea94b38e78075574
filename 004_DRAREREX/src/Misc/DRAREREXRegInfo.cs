using Microsoft.Win32;
using OEM;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Reads the product's settings from HKEY_LOCAL_MACHINE under OemInfo.SOFTWARE_DRAREREX_INTELLECT.
    /// </summary>
    public static class DRAREREXRegInfo
    {
        public static string GetValue(string name, string defaultValue)
        {
            return GetValue(null, name, defaultValue);
        }

        /// <summary>
        /// section is a subkey of the product key (null or empty for the key itself); an absent key
        /// or value, or one that cannot be read, gives defaultValue.
        /// </summary>
        public static string GetValue(string section, string name, string defaultValue)
        {
            string path = string.IsNullOrEmpty(section)
                ? OemInfo.SOFTWARE_DRAREREX_INTELLECT
                : OemInfo.SOFTWARE_DRAREREX_INTELLECT + @"\" + section;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                {
                    object value = key == null ? null : key.GetValue(name);
                    return value == null ? defaultValue : value.ToString();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelper.Trace(ex);
                return defaultValue;
            }
        }
    }
}
