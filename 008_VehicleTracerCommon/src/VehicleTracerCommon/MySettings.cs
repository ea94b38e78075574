/*
 * Holds process-wide settings: four string dictionaries, and display flags read from the registry.
 * Serialize and Deserialize turn a dictionary into a single key=value string and back. Three of
 * the flags are read once and cached for the life of the process; IsArabic is read again on every
 * access.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using System.Security.Principal;
using System.Data.Common;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace VehicleTracerCommon
{
    /// <summary>
    /// Display options live as string values under one HKLM key, with WOW6432Node inserted after
    /// SOFTWARE. When a value is missing, the getter writes its default back where the process may
    /// write that key.
    /// </summary>
    public static class MySettings
    {
        /// <summary>
        /// Not a cache: IsArabic overwrites it on each read.
        /// </summary>
        private static int _isArabic = 0;
        /// <summary>
        /// Null until the first read; after that the value stays until the process ends.
        /// </summary>
        private static bool? _isPersianCalendar;
        private static bool? _isRightToLeft;
        private static bool? _isShowDataFile;
        /// <summary>
        /// Writes each pair through DbConnectionStringBuilder, which quotes values that contain
        /// separators: the pairs a=1 and b=x;y come out as a=1 and b="x;y", joined by a semicolon.
        /// Null input gives null.
        /// </summary>
        public static string Serialize(StringDictionary data)
        {
            if (data == null)
                return null;

            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            foreach (var key in data.Keys)
            {
                builder[(string)key] = data[(string)key];
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Merges into dst without clearing it, so keys already in dst that are absent from data
        /// survive. Null data leaves dst untouched, and malformed text makes the builder throw.
        /// </summary>
        public static void Deserialize(string data, ref StringDictionary dst)
        {
            if (data == null)
                return;

            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = data;
            foreach (var key in builder.Keys)
            {
                dst[(string)key] = Convert.ToString(builder[(string)key]);
            }
        }

        /// <summary>
        /// StringDictionary stores its keys in lower case, so lookups ignore case.
        /// </summary>
        public static StringDictionary Values = new StringDictionary();
        public static StringDictionary RestIps = new StringDictionary();
        public static StringDictionary RestPorts = new StringDictionary();
        public static StringDictionary ComputerNames = new StringDictionary();

        /// <summary>
        /// Cached flags are not reset here, so a registry change shows only in a new process.
        /// </summary>
        public static void Clear()
        {
            ComputerNames.Clear();
            Values.Clear();
            RestIps.Clear();
            RestPorts.Clear();
        }

        public static int IsArabic
        {
            get
            {
                _isArabic = 0;
                // A missing key and a missing value both read as null, since null is the default
                // passed in.
                object isArabic = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") + @"\URMLPR", "VehiclePlateSearch.Arabic", null);
                if (isArabic == null)
                {
                    // When the value is missing, the getter writes 0 and returns 0.
                    writeDefault("VehiclePlateSearch.Arabic", "0");
                }
                else
                {
                    // A string or a DWORD is read as its text. Non-numeric text parses as 0.
                    int.TryParse(Convert.ToString(isArabic), out _isArabic);
                }
                return _isArabic;
            }
        }

        public static bool IsPersianCalendar
        {
            get
            {
                // Stays false until a value parses; a value that does not parse keeps false and
                // writes nothing.
                if (!_isPersianCalendar.HasValue)
                {
                    _isPersianCalendar = false;
                    object isPersianCalendar = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") + @"\URMLPR", "VehiclePlateSearch.PersianCalendar", null);
                    if (isPersianCalendar == null)
                    {
                        writeDefault("VehiclePlateSearch.PersianCalendar", "0");
                    }
                    else
                    {
                        int isPersian;
                        if (int.TryParse(Convert.ToString(isPersianCalendar), out isPersian))
                            _isPersianCalendar = isPersian != 0;
                    }

                }
                return _isPersianCalendar == true;
            }
        }

        public static bool IsRightToLeft
        {
            get
            {
                if (!_isRightToLeft.HasValue)
                {
                    // Right-to-left is on by default, and text that does not parse keeps it on; a
                    // missing value writes 1.
                    _isRightToLeft = true;
                    object isRightToLeft = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") + @"\URMLPR", "VehiclePlateSearch.RightToLeft", null);
                    if (isRightToLeft == null)
                    {
                        writeDefault("VehiclePlateSearch.RightToLeft", "1");
                    }
                    else
                    {
                        int isRight;
                        if (int.TryParse(Convert.ToString(isRightToLeft), out isRight))
                            _isRightToLeft = isRight != 0;
                    }
                }
                return _isRightToLeft == true;
            }
        }

        public static bool IsShowDataFile
        {
            get
            {
                if (!_isShowDataFile.HasValue)
                {
                    // Off by default, as with the Persian calendar setting.
                    _isShowDataFile = false;
                    object isShowDataFile = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") + @"\URMLPR", "VehicleTracer.ShowDataFile", null);
                    if (isShowDataFile == null)
                    {
                        writeDefault("VehicleTracer.ShowDataFile", "0");
                    }
                    else
                    {
                        int isShow;
                        if (int.TryParse(Convert.ToString(isShowDataFile), out isShow))
                            _isShowDataFile = isShow != 0;
                    }
                }
                return _isShowDataFile == true;
            }
        }

        /// <summary>
        /// Writes a missing value's default; a user who may not write the key keeps it unwritten.
        /// </summary>
        private static void writeDefault(string name, string value)
        {
            // SetValue creates the key if needed; only denied access is ignored, and other
            // failures propagate to the getter.
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + @"SOFTWARE\NorviVio\PSIM".Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") + @"\URMLPR", name, value);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
        }
    }
}
