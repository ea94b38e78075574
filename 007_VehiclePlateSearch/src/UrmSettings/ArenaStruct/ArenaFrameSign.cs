using System;
using System.Runtime.InteropServices;

namespace UrmSettings.ArenaStruct;

/// <summary>
/// The signature that an arena detector writes into its frames: the format code and the plate's
/// rectangle on the frame, then the detector's text fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public class ArenaFrameSign
{
    public UInt16 fcode;
    public UInt16 left;
    public UInt16 top;
    public UInt16 right;
    public UInt16 bottom;
    public Byte validity;
    public Byte direction;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public Char[] plate;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public Char[] detector;
}
