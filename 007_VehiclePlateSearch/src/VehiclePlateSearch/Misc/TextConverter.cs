/*
 * Converts ASCII digits to Arabic-Indic or Persian digit forms according to MySettings.IsArabic,
 * and maps the Arabic percent sign back to '%'.
 */
using System;
using VehicleTracerCommon;

namespace VehiclePlateSearch.Misc
{
    public static class TextConverter
    {
        public static char toArabic(char value)
        {
            char retValue = value;
            char[] charArray = null;
            // 1 selects Arabic-Indic digits and 2 selects Persian ones; any other value returns
            // the character unchanged.
            switch (MySettings.IsArabic)
            {
                case 1: // Arabian
                    charArray = new char[] { '٠', '١', '٢', '٣', '٤', '٥', '٦', '٧', '٨', '٩' };
                    break;
                case 2: // farsi
                    charArray = new char[] { '۰', '۱', '۲', '۳', '۴', '۵', '۶', '۷', '۸', '۹' };
                    break;
            }

            if (charArray != null && value >= '0' && value <= '9')
            {
                // The index is the digit's offset from '0' (code 48): '7' has code 55, giving
                // index 7.
                int charIndex = (byte)value - 48;
                retValue = charArray[charIndex];
            }

            return retValue;
        }

        public static string convertArabianSpecSymbol(string value)
        {
            // Only the percent sign is mapped; value must not be null.
            string ret = value.Replace('٪', '%');

            return ret;
        }
    }
}
