/*
 * Wraps a database row holding a raw frame and reads an ArenaFrameSign structure from a fixed
 * place near the frame's end, with 123 bytes following it. A wrong signature code is reported in a
 * message box, but the structure is still returned. Read errors are shown and give null.
 * ViewableObject turns the structure into an object for display and gives null on any failure.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using UrmSettings;
using ArenaStruct = UrmSettings.ArenaStruct;

namespace VehiclePlateSearch.Details
{
  class ImgSignMessage : DBMessage
  {
    private const int FRAME_SIGN_CODE = 38565;

    public ImgSignMessage( DataRow r ) :
    base( r )
    { }

    public byte[] Bytes
    {
      get
      {
        return getParam<byte[]>( FRAME_FIELD );
      }
    }

    public ArenaStruct.ArenaFrameSign ImgSign
    {
      get
      {
        try
        {
          byte[] frameData = Bytes;
          int structSize = Marshal.SizeOf( typeof( ArenaStruct.ArenaFrameSign ) );
          // A missing frame, or one too short to hold the structure and the trailing bytes, gives
          // null without a message.
          if( frameData != null && frameData.Length >= structSize + 123 )
          {
            IntPtr structAddr = Marshal.AllocHGlobal( structSize );
            // Example: with a 200-byte structure and a 10,000-byte frame, bytes 9,677 to 9,876 are
            // copied, and 123 bytes follow them.
            Marshal.Copy( frameData, frameData.Length - structSize - 123, structAddr, structSize );
            ArenaStruct.ArenaFrameSign arenaFrameSign = Marshal.PtrToStructure( structAddr, typeof( ArenaStruct.ArenaFrameSign ) ) as ArenaStruct.ArenaFrameSign;
            Marshal.FreeHGlobal( structAddr );
            if( arenaFrameSign.fcode != FRAME_SIGN_CODE )
              MessageBox.Show( string.Format( Resource1.BadFormatCode, arenaFrameSign.fcode, FRAME_SIGN_CODE ) );

            return arenaFrameSign;
          }
        }
        catch( Exception ex )
        {
          MessageBox.Show( ex.Message );
        }
        return null;
      }
    }

    public object ViewableObject
    {
      get
      {
        try
        {
          return new ArenaStructWrapperCreator().GetViewableObject( ImgSign );
        }
        catch
        { }

        return null;
      }
    }
  }
}
