/*
 * Copies a marshalable structure to and from its raw unmanaged byte layout through a temporary
 * HGlobal buffer. Both methods log any exception with Trace.TraceError and return null instead of
 * throwing.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace UrmSettings.ArenaStruct {
    class RawSerializer {
        public static byte[] Serialize(object o) {
            try {
                var size = Marshal.SizeOf(o);
                var data = new byte[size];
                var handle = Marshal.AllocHGlobal(size);
                // false, because the freshly allocated buffer holds no earlier structure to
                // release.
                Marshal.StructureToPtr(o, handle, false);
                Marshal.Copy(handle, data, 0, size);
                Marshal.FreeHGlobal(handle);
                return data;
            }
            catch (Exception e) {
                Error(e);
            }
            return null;
        }

        public static object Deserialize(byte[] data, Type type) {
            try {
                var size = Marshal.SizeOf(type);
                // The input must hold at least SizeOf(type) bytes, and extra bytes are ignored: 10
                // bytes for an 8-byte type reads the first 8. Shorter input returns null without
                // logging.
                if (size <= data.Length) {
                    var handle = Marshal.AllocHGlobal(size);
                    Marshal.Copy(data, 0, handle, size);
                    var result = Marshal.PtrToStructure(handle, type);
                    Marshal.FreeHGlobal(handle);
                    return result;
                }
            }
            catch (Exception e) {
                Error(e);
            }
            return null;
        }

        private static void Error(Exception e) {
            Trace.TraceError(e.Message);
        }
    }
}
