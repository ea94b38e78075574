using System;
using Microsoft.Win32;

namespace Setup
{
    public enum OSPlatform
    {
        x86,
        x64
    }

    /// <summary>
    /// The platform of the operating system the installer runs on.
    /// </summary>
    public static class SetupOSInfo
    {
        public static OSPlatform GetOperationSystemPlatform()
        {
            return Environment.Is64BitOperatingSystem ? OSPlatform.x64 : OSPlatform.x86;
        }
    }

    /// <summary>
    /// The machine's registry, in the view of the platform given.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// Whether HKEY_LOCAL_MACHINE holds the key and, unless valueName is empty, that value.
        /// </summary>
        public static bool IsRegKeyExists(string subKey, string valueName, OSPlatform platform)
        {
            var view = platform == OSPlatform.x64 ? RegistryView.Registry64 : RegistryView.Registry32;
            using (var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (var key = root.OpenSubKey(subKey))
                return key != null && (string.IsNullOrEmpty(valueName) || key.GetValue(valueName) != null);
        }
    }
}
