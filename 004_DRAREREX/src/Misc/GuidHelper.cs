using System;
using System.Runtime.InteropServices;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Utility methods related to Guids.
    /// </summary>
    public class GuidHelper
    {			
        #region Rpc API

        // lets you generate UUIds e.g. guids

        // native function exists in rpc[n][a|s].dll

        [DllImport("rpcrt4.dll",SetLastError=true)]
        private static extern int UuidCreateSequential(out Guid guid);
			
        /// <summary>
        /// Status codes returned by UuidCreateSequential.
        /// </summary>
        private enum RpcUuidCodes : int
        {
            RPC_S_OK = 0,
            RPC_S_UUID_LOCAL_ONLY = 1824,
            RPC_S_UUID_NO_ADDRESS = 1739
        }
			
        #endregion
	

        #region Constructors

        /// <summary>
        /// Creates a new <see cref="GuidHelper"/> instance.
        /// </summary>
        public GuidHelper()
        {
           
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generate a "sequential" guid following the UUID standard
        /// </summary>
        /// <returns>A new Guid object.</returns>
        public static Guid CreateSequentialGUID()
        {
            #region threadsafe generation

            // calling the API function "UuidCreateSequential"

            Guid guid;
            // RPC_S_UUID_LOCAL_ONLY still yields a GUID, unique only on this machine, so only the
            // no-address code fails.
            int err = UuidCreateSequential ( out guid );
			
            if ( err == (int) RpcUuidCodes.RPC_S_UUID_NO_ADDRESS )
            {
                throw new Exception("SequentialGuid:NewGuid failed - UuidCreateSequential returned RPC_S_UUID_NO_ADDRESS");
            }
			
            // conversion to .NET storage layout

            // the following bytes-fields have to be filled by taking bytes from
            // the original buffer:    
            // thru_clock_seq 8, node 48bit
			
            // get the parts of the original buffer	

            byte[] b = guid.ToByteArray();

            // now re-arranging the buffer

            // byte0 byte1 byte2 byte3	swap 3 with 0 and 2 with 1
            // byte4 byte5	swap 5 with 4
            // byte7 byte6	swap 7 with 6
			
            byte[] nb = new byte[16];
					
            // Guid.ToByteArray stores the first three fields little-endian; reversing bytes 0–3,
            // 4–5 and 6–7 puts them in big-endian order, so byte-wise comparison follows the
            // sequential order.
            nb[0] = b[3];
            nb[1] = b[2];
            nb[2] = b[1];
            nb[3] = b[0];

            nb[4] = b[5];
            nb[5] = b[4];

            nb[6] = b[7];
            nb[7] = b[6];

            // this field stays as it is for self-storage..

            nb[8] = b[8];
            // Bytes 8–15 (clock sequence and node) are already in network order and copied
            // unchanged.
            nb[9] = b[9];

            nb[10] = b[10];
            nb[11] = b[11];
            nb[12] = b[12];
            nb[13] = b[13];
            nb[14] = b[14];
            nb[15] = b[15];
					
            // generate new guid

            Guid g = new Guid(nb);

            #endregion

            return g;
        }

        #endregion
    }
}
