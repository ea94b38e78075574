/*
 * Translates a four-character code into a two-character region string through one fixed lookup
 * table. ToRegion turns the caller's char array into a string and looks it up as a whole in the
 * static dictionary. A hit returns the paired value and a miss returns the fallback constant. The
 * table is built once, when the class is first used, and nothing here changes it afterwards, so
 * every call sees the same mapping and the order of calls does not matter.
 */
using System;
using System.Collections.Generic;

namespace VehiclePlateSearch.Misc
{
    /// <summary>
    /// Has no instance state, and its only public member is static, so it is used without creating
    /// an object. It has no access modifier, which makes it internal to its assembly.
    /// </summary>
    class CodeToRegionConverter
    {
        /// <summary>
        /// Fallback for any code not found in the table. It is two characters long like every value
        /// in the table, so ToRegion always returns a two-character string whatever it is given.
        /// </summary>
        private const string DEFAULT_REGION = "00";

        #region Implementation
        /// <summary>
        /// Keys are four-character codes, all beginning with "11", and values are two-character
        /// strings. Lookups use the default string comparer, so a match is exact and ordinal, with
        /// no trimming or padding. Keys must stay unique: the collection initializer calls Add for
        /// each pair, and a repeated key would throw while this static field is initialised, so the
        /// first use of the class would fail with a type initialisation error. This code does not
        /// require values to be unique, and the order of the entries has no effect on lookups.
        /// </summary>
        private static readonly Dictionary<String, String> CodeToRegion = new Dictionary<string, string>
                                                                              {
                                                                                  {"1101", "22"},
                                                                                  {"1103", "23"},
                                                                                  {"1104", "24"},
                                                                                  {"1105", "25"},
                                                                                  {"1107", "26"},
                                                                                  {"1108", "27"},
                                                                                  {"1110", "28"},
                                                                                  {"1111", "29"},
                                                                                  {"1112", "30"},
                                                                                  {"1114", "31"},
                                                                                  {"1115", "32"},
                                                                                  {"1117", "33"},
                                                                                  {"1118", "34"},
                                                                                  {"1119", "35"},
                                                                                  {"1120", "36"},
                                                                                  {"1122", "52"},
                                                                                  {"1124", "37"},
                                                                                  {"1125", "38"},
                                                                                  {"1127", "39"},
                                                                                  {"1128", "69"},
                                                                                  {"1129", "40"},
                                                                                  {"1130", "41"},
                                                                                  {"1132", "42"},
                                                                                  {"1133", "43"},
                                                                                  {"1134", "44"},
                                                                                  {"1136", "63"},
                                                                                  {"1137", "45"},
                                                                                  {"1138", "46"},
                                                                                  {"1139", "80"},
                                                                                  {"1140", "78"},
                                                                                  {"1141", "47"},
                                                                                  {"1142", "48"},
                                                                                  {"1143", "81"},
                                                                                  {"1144", "49"},
                                                                                  {"1145", "77"},
                                                                                  {"1146", "50"},
                                                                                  {"1147", "51"},
                                                                                  {"1148", "82"},
                                                                                  {"1149", "53"},
                                                                                  {"1150", "54"},
                                                                                  {"1151", "83"},
                                                                                  {"1152", "55"},
                                                                                  {"1153", "56"},
                                                                                  {"1154", "57"},
                                                                                  {"1155", "84"},
                                                                                  {"1156", "58"},
                                                                                  {"1157", "59"},
                                                                                  {"1158", "60"},
                                                                                  {"1159", "85"},
                                                                                  {"1160", "61"},
                                                                                  {"1161", "62"},
                                                                                  {"1162", "86"},
                                                                                  {"1163", "64"},
                                                                                  {"1164", "65"},
                                                                                  {"1165", "66"},
                                                                                  {"1166", "67"},
                                                                                  {"1167", "88"},
                                                                                  {"1168", "68"},
                                                                                  {"1169", "70"},
                                                                                  {"1170", "71"},
                                                                                  {"1171", "72"},
                                                                                  {"1172", "89"},
                                                                                  {"1173", "73"},
                                                                                  {"1174", "06"},
                                                                                  {"1175", "74"},
                                                                                  {"1176", "75"},
                                                                                  {"1177", "87"},
                                                                                  {"1178", "76"},
                                                                                  {"1179", "01"},
                                                                                  {"1180", "02"},
                                                                                  {"1181", "03"},
                                                                                  {"1182", "05"},
                                                                                  {"1183", "07"},
                                                                                  {"1184", "04"},
                                                                                  {"1185", "08"},
                                                                                  {"1186", "10"},
                                                                                  {"1187", "11"},
                                                                                  {"1188", "12"},
                                                                                  {"1189", "13"},
                                                                                  {"1190", "15"},
                                                                                  {"1191", "09"},
                                                                                  {"1192", "16"},
                                                                                  {"1193", "17"},
                                                                                  {"1194", "18"},
                                                                                  {"1195", "19"},
                                                                                  {"1196", "95"},
                                                                                  {"1197", "21"},
                                                                                  {"1198", "14"},
                                                                                  {"1199", "79"}
        };

        #endregion

        /// <summary>
        /// Worked example: the array {'1','1','0','1'} becomes "1101", which is in the table, so
        /// "22" is returned. The array {'9','9','9','9'} becomes "9999", which is absent, so "00"
        /// is returned.
        /// </summary>
        public static string ToRegion(char[] value)
        {
            // Every character of the array is used. An array longer or shorter than four
            // characters, or one carrying a trailing space or terminator character, produces a
            // string that matches no key and so falls through to the default. A null array gives
            // String.Empty here rather than an exception, and that also ends in the default.
            var strCode = new string(value);
            string region;

            // TryGetValue avoids the KeyNotFoundException that the indexer would throw on a miss.
            // A failed call sets region to null, so the assignment below is what keeps null from
            // being returned.
            if (!CodeToRegion.TryGetValue(strCode, out region))
                region = DEFAULT_REGION;

            return region;
        }




    }
}
