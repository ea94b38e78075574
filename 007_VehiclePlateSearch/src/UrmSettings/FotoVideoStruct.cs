/*
 * Builds the fixed-width text line of a photo-video record. The nested FotoVideoSign holds each
 * field as a char or a char array whose width comes from its MarshalAs SizeConst, and ToString
 * reads the fields by reflection and joins them, each padded with spaces. When every array is
 * within its size, the line is 114 characters long.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace UrmSettings;

/// <summary>
/// The photo-video record that goes with an exported frame (PHOTO001.ZPR).
/// </summary>
public static class FotoVideoStruct
{
    /// <summary>
    /// Fixed-width text fields; ToString gives the record, each field padded with spaces to its
    /// size, in field order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class FotoVideoSign
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public char[] CodePage;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public char[] SubsystemName;
        public char RequestCode;
        public char Direction;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public char[] Date;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public char[] Time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public char[] PlateValidity;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public char[] Left;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public char[] Top;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public char[] Right;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public char[] Bottom;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public char[] Plate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public char[] Detector;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public char[] Country;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public char[] ExternalId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public char[] VehicleSpeed;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public char[] LimitSpeed;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public char[] Reason;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)] public char[] SeekGMT;

        public override string ToString()
        {
            var record = new StringBuilder();
            foreach (FieldInfo field in GetType().GetFields())
            {
                object value = field.GetValue(this);
                if (field.FieldType == typeof(char))
                {
                    // An unset single char ('\0') is written as a space so the record keeps its
                    // width; NUL characters inside an array field are not replaced.
                    record.Append((char)value == '\0' ? ' ' : (char)value);
                    continue;
                }
                // Every array field here carries MarshalAs, so index 0 finds it; its SizeConst is
                // the field's width in the record.
                int size = ((MarshalAsAttribute)field.GetCustomAttributes(typeof(MarshalAsAttribute), false)[0]).SizeConst;
                // A null array counts as empty and becomes all spaces; a Plate of "AB123" becomes
                // "AB123" followed by 7 spaces to fill 12.
                record.Append(new string((char[])value ?? new char[0]).PadRight(size));
            }
            return record.ToString();
        }
    }
}
