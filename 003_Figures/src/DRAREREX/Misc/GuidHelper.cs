/*
 * Creates a sequential GUID through the Windows UuidCreateSequential call and reorders its bytes
 * before returning it.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.Misc
{
  /// <summary>
  /// Помощник для работы с Guid
  /// </summary>
  public class GuidHelper
  {
    #region Nested type: RpcUuidCodes

    private enum RpcUuidCodes
    {
      RPC_S_OK = 0,
      RPC_S_UUID_LOCAL_ONLY = 1824,
      RPC_S_UUID_NO_ADDRESS = 1739
    }

    #endregion

    [DllImport("rpcrt4.dll", SetLastError = true)]
    private static extern int UuidCreateSequential(out Guid guid);

    /// <summary>
    /// Создать новый Guid
    /// </summary>
    /// <returns>Созданный Guid</returns>
    public static Guid CreateSequentialGUID()
    {
      Guid result;
      // call native function
      int hr = UuidCreateSequential(out result);
      // Only RPC_S_UUID_NO_ADDRESS counts as failure; a local-only result is still returned.
      if (hr == (int)RpcUuidCodes.RPC_S_UUID_NO_ADDRESS)
      {
        throw new Exception(
          "SequentialGuid:NewGuid failed - UuidCreateSequential returned RPC_S_UUID_NO_ADDRESS");
      }
      // declare array for sorting GUID by bytes
      var slice = result.ToByteArray();
      // The first three groups (4, 2 and 2 bytes, stored little-endian by ToByteArray) are
      // byte-reversed and the last 8 bytes are kept. A value printing as
      // 00112233-4455-6677-8899-aabbccddeeff comes back as 33221100-5544-7766-8899-aabbccddeeff.
      return new Guid(new[] { slice[3], slice[2], slice[1], slice[0],
                                        slice[5], slice[4], slice[7], slice[6],
                                        slice[8], slice[9], slice[10], slice[11],
                                        slice[12], slice[13], slice[14], slice[15]});
    }
  
  }
}
