/*
 * Small static helpers: turning an ANSI C string pointer into a string, copying bytes counted from
 * the end of a packet into ASCII text, and writing prefixed debug lines.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Diagnostics;

    class Utils
    {
        
        public static unsafe string ConvertToString(sbyte* buf)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new IntPtr(buf)); 
        }
        public static string GetString(byte[] packet, int index, int length)
        {
            byte[] buf = new byte[length];
            // index counts back from the end of the packet. For example, with a packet of length
            // 10, index 4 and length 2, bytes 6 and 7 are copied.
            Array.Copy(packet, packet.GetLength(0) - index, buf, 0, length);
            return Encoding.ASCII.GetString(buf);
        }

        
        public static void LogIt(string str)
        {
            // Debug.WriteLine is conditional on the DEBUG symbol, so release builds produce no
            // output here.
            Debug.WriteLine("ARENA_DETECTOR.DLL: " + str);
        }

        public static void logIt(string str)
        {
            string str1 = "Utils: " + str;
            Debug.WriteLine("ARENA_DETECTOR.DLL: " + str1);
        }
    }
