/*
 * Turns a database row describing a plate detection into files on disk. The main frame is written
 * as a JPEG with a ZIP archive appended, and the archive holds a text sign record and any extra
 * frames. The sign record is built lazily and cached: row values are converted to char arrays,
 * then enabled title settings decoded from the detector's XML settings override them, then each
 * field is cut to its marshalled size. Pack picks an unused file name, writes the main and
 * secondary images the same way, and in one debug mode also writes the archive alone. Nothing is
 * written when the row has no main frame.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using DRAREREX.Misc;
using Ionic.Zip;
using UrmSettings;
using UrmSettings.Parameters;

namespace VehiclePlateSearch.Details
{
  internal class FotoVideoMessage : DBMessage
  {
    public const string LEFT_FIELD = "plate_numbers.plate_left";
    public const string TOP_FIELD = "plate_numbers.plate_top";
    public const string RIGHT_FIELD = "plate_numbers.plate_right";
    public const string BOTTOM_FIELD = "plate_numbers.plate_bottom";
    public const string SETTINGS_FIELD = "detector_settings.settings";
    /// <summary>
    /// The placeholders are, in order, external id, detector, date, time, plate and country; Pack
    /// then strips spaces from the result.
    /// </summary>
    public const string FILE_NAME_FORMAT = "{0}_{1}_{2}_{3}_{4}_{5}";
    /// <summary>
    /// Default entry name for an untagged extra frame: index 3 gives "03" and index 12 gives "12".
    /// </summary>
    public const string FILE_BINARY_FORMAT = "{0:D2}";
    public const string IMAGE_EXT = ".jpg";
    public const string SECONDARY = "_secondary";
    public const string SIGN_FILE_NAME = "PHOTO001.ZPR";
    /// <summary>
    /// Byte value of the space character; Pack decodes it with Encoding.Default and removes it from
    /// file names.
    /// </summary>
    public const byte SPACE_BAR = 32;

    public const string TITLE_SETTINGS_TAG = "title_settings";

    public const string ZIP_EXT = "zip";
    public const string CODE_PAGE = "1251";
    public const string SUBSYSTEM_NAME = "ФВФ";
    public const string OPERATION_CODE = "3";

    /// <summary>
    /// Maps the row's event type to the two-character Reason field. One-digit codes keep a trailing
    /// space so every value is two characters long, and unmapped types get CORRECT_REASON_DEFAULT.
    /// </summary>
    private readonly Dictionary<int, string> _correctReason = new Dictionary<int, string>
    {
      { 1, "3 " },
      { 2, "8 " },
      { 3, "2 " },
      { 4, "4 " },
      { 5, "5 " },
      { 6, "12" },
      { 7, "7 " },
      { 8, "11" }
    };

    private const string CORRECT_REASON_DEFAULT = "1 ";

    /// <summary>
    /// Cached result of Sign; it is built on first access and never rebuilt, so every later use
    /// sees the values read at that time.
    /// </summary>
    private FotoVideoStruct.FotoVideoSign _sign;

    public FotoVideoMessage( DataRow r )
        : base( r )
    {
    }

    public byte[] Image
    {
      get
      {
        return getParam<byte[]>( FRAME_FIELD );
      }
    }

    public byte[] SecondaryImage
    {
      get
      {
        return getParam<byte[]>( FRAME_SECONDARY_FIELD );
      }
    }

    public FotoVideoStruct.FotoVideoSign Sign
    {
      get
      {
        if( _sign == null )
        {
          _sign = new FotoVideoStruct.FotoVideoSign();

          _sign.CodePage = CODE_PAGE.ToCharArray();
          _sign.SubsystemName = SUBSYSTEM_NAME.ToCharArray();
          _sign.RequestCode = OPERATION_CODE.ToCharArray().FirstOrDefault();

          _sign.Direction = getDirection();
          _sign.Date = getDate( DATE_FIELD );
          _sign.Time = getTime( DATE_FIELD );

          _sign.PlateValidity = getValue<int>( VALIDITY_FIELD );

          _sign.Left = getValue<int>( LEFT_FIELD );
          _sign.Top = getValue<int>( TOP_FIELD );
          _sign.Right = getValue<int>( RIGHT_FIELD );
          _sign.Bottom = getValue<int>( BOTTOM_FIELD );

          _sign.Plate = getValue<string>( PLATE_FIELD );
          _sign.Detector = getValue<string>( DETECTOR_FIELD );
          _sign.Country = getValue<string>( COUNTRY_FIELD );
          _sign.ExternalId = getValue<string>( DETECTOR_EXTERNAL_ID_FIELD );

          // Speed and limit are stored only when positive, so a zero or negative value in the row
          // leaves the field at its default.
          if( getParam<int>( SPEED_FIELD ) > 0 )
            _sign.VehicleSpeed = getValue<int>( SPEED_FIELD );

          if( getParam<int>( SPEED_LIMIT_FIELD ) > 0 )
            _sign.LimitSpeed = getValue<int>( SPEED_LIMIT_FIELD );

          _sign.Reason = getReason();
          _sign.SeekGMT = new char[] { '0' };

          XmlDocument doc = new XmlDocument();
          // With no resolver, the parser does not fetch external DTDs or entities that the
          // settings text refers to.
          doc.XmlResolver = null;
          string settings = getParam<string>( SETTINGS_FIELD );
          // LoadXml throws if the settings text is missing or is not well-formed XML, and the
          // exception propagates to whoever reads Sign.
          doc.LoadXml( settings );

          // Only the first title_settings element is used; ParametersToXmlBase64 decodes its inner
          // text into named parameters.
          XmlNodeList nodes = doc.GetElementsByTagName( TITLE_SETTINGS_TAG );
          if( nodes.Count > 0 )
          {
            Dictionary<string, ParameterValue> parameters = new ParametersToXmlBase64( string.Empty ).Decode( nodes[ 0 ].InnerText );
            if( parameters != null )
            {
              // These overrides run after all row-derived values are set, so an enabled parameter
              // whose name matches a public field replaces that field's value.
              foreach( var value in parameters.Values )
                store( value );
            }
          }

          // Truncation runs last, so both row values and overrides fit the fixed sizes declared in
          // MarshalAs.
          foreach( var f in typeof( FotoVideoStruct.FotoVideoSign ).GetFields() )
            correctValue( f );
        }

        return _sign;
      }
    }

    /// <summary>
    /// Parameters that have no name or are disabled are ignored. GetField returns null for a name
    /// that matches no public field, and the overload below skips it.
    /// </summary>
    private void store( ParameterValue v )
    {
      if( !string.IsNullOrEmpty( v.Name ) && v.Enabled )
        store( typeof( FotoVideoStruct.FotoVideoSign ).GetField( v.Name ), v.Value );
    }

    /// <summary>
    /// Every value is written as a char array, so SetValue throws for a field of any other type;
    /// the exception is traced and the field keeps its value.
    /// </summary>
    private void store( FieldInfo f, string value )
    {
      if( f != null && !string.IsNullOrEmpty( value ) )
      {
        try
        {
          f.SetValue( _sign, value.ToCharArray() );
        }
        catch( Exception ex )
        {
          Trace.WriteLine( ex.Message );
        }
      }
    }

    /// <summary>
    /// Cuts a char[] field down to its MarshalAs SizeConst. With SizeConst 10, a 12-character plate
    /// keeps its first 10 characters, while shorter arrays are copied unchanged. Null fields and
    /// fields without MarshalAs are skipped.
    /// </summary>
    private void correctValue( FieldInfo f )
    {
      if( f != null && f.FieldType == typeof( char[] ) )
      {
        var attribute = Attribute.GetCustomAttribute( f, typeof( MarshalAsAttribute ) ) as MarshalAsAttribute;
        if( attribute != null )
        {
          var arr = f.GetValue( _sign ) as char[];

          if( arr != null )
          {
            var correctedArr = new char[ Math.Min( arr.Length, attribute.SizeConst ) ];
            Array.Copy( arr, correctedArr, correctedArr.Length );
            f.SetValue( _sign, correctedArr );
          }
        }
      }
    }

    /// <summary>
    /// Returns null when the row value is DateTime's default, which leaves Date or Time unset.
    /// </summary>
    private char[] getDateTime( string field, string dateTimeFormat )
    {
      var dateTime = getParam<DateTime>( field );
      if( dateTime != default( DateTime ) )
      {
        var strData = dateTime.ToString( dateTimeFormat );
        return strData.ToCharArray();
      }

      return null;
    }

    private char[] getDate( string field )
    {
      return getDateTime( field, "yyyy-MM-dd" );
    }

    private char[] getTime( string field )
    {
      // Example: 14:05:09.042 becomes "14-05-09-042", which contains no colons when Pack puts it
      // into a file name.
      return getDateTime( field, "HH-mm-ss-fff" );
    }

    private char[] getReason()
    {
      var eventType = getParam<int>( EVENT_TYPE_FIELD );

      string result;
      // Example: event type 6 gives "12", and event type 0 or 9 gives "1 ".
      if( !_correctReason.TryGetValue( eventType, out result ) )
      {
        result = CORRECT_REASON_DEFAULT;
      }

      return result.ToCharArray();
    }

    private char getDirection()
    {
      var direction = getParam<int>( DIRECTION_FIELD );
      // Only the first character of the decimal text is kept: direction 1 gives '1', 12 gives '1'
      // and -1 gives '-'.
      return direction.ToString().FirstOrDefault();
    }

    private char[] getValue<T>( string fieldName )
    {
      return getValue<T>( fieldName, string.Empty );
    }

    /// <summary>
    /// If the row value is null, ToString throws, the empty catch swallows it and the method
    /// returns null; format errors end the same way.
    /// </summary>
    private char[] getValue<T>( string fieldName, string format )
    {
      T value = getParam<T>( fieldName );
      try
      {
        return string.IsNullOrEmpty( format ) ?
                value.ToString().ToCharArray() :
                string.Format( format, value ).ToCharArray();
      }
      catch
      {
      }

      return null;
    }

    /// <summary>
    /// A string becomes Encoding.Default bytes. Any other value is marshalled into unmanaged memory
    /// and copied out, sized by the declared type T rather than the runtime type.
    /// </summary>
    private byte[] getBytes<T>( T value )
    {
      if( value == null ) return null;

      Type type = value.GetType();

      if( type == typeof( string ) )
      {
        string str = Convert.ToString( value );
        return Encoding.Default.GetBytes( str );
      }

      int size = Marshal.SizeOf( typeof( T ) );
      var bytes = new byte[size];

      IntPtr ptr = Marshal.AllocHGlobal( size );
      Marshal.StructureToPtr( value, ptr, true );
      Marshal.Copy( ptr, bytes, 0, size );
      Marshal.FreeHGlobal( ptr );

      return bytes;
    }


    /// <summary>
    /// Writes the main frame plus its archive into path, and also the secondary frame with the same
    /// archive when one is present. binaryInfo supplies extra frames for the archive and may be
    /// null.
    /// </summary>
    public void Pack(
      string path,
      List<FotoVideoMessageData> binaryInfo )
    {
      if( !IsEmpty() )
      {
        // new string on a null char array gives an empty string, so a missing value leaves an
        // empty segment between underscores.
        var baseFileName =
          string.Format
          (
            FILE_NAME_FORMAT,
            new string( Sign.ExternalId ),
            new string( Sign.Detector ),
            new string( Sign.Date ),
            new string( Sign.Time ),
            new string( Sign.Plate ),
            new string( Sign.Country ) );

        baseFileName = baseFileName.Replace( Encoding.Default.GetString( new byte[] { SPACE_BAR } ), string.Empty );

        string mainFile; string secondaryFile;
        long index = 0;

        // The first pass uses the base name. Later passes append a counter starting at 2 because
        // index is incremented before it is formatted: "A" becomes "A(2).", which ChangeExtension
        // turns into "A(2).jpg". The secondary name puts _secondary before the extension of the
        // chosen main name, giving "A(2)_secondary.jpg".
        do
        {
          var fileName = index++ == 0 ? baseFileName : string.Format( "{0}({1}).", baseFileName, index );
          mainFile = Path.ChangeExtension( Path.Combine( path, fileName ), IMAGE_EXT );
          secondaryFile = mainFile.Insert( mainFile.Length - IMAGE_EXT.Length, SECONDARY );
        }
        while( File.Exists( mainFile ) );

        // The archive is written right after the image bytes in the same stream, so both end up in
        // one file.
        using( BinaryWriter writer = new BinaryWriter( File.Open( mainFile, FileMode.Create ) ) )
        {
          writer.Write( Image );
          saveZipFile( writer.BaseStream, binaryInfo );
        }

        if( SecondaryImage != null )
        {
          using( BinaryWriter writer = new BinaryWriter( File.Open( secondaryFile, FileMode.Create ) ) )
          {
            writer.Write( SecondaryImage );
            saveZipFile( writer.BaseStream, binaryInfo );
          }
        }

        // In this debug mode the archive is also saved on its own next to the main file, so
        // "A.jpg" gets a sibling "A.zip".
        if( IntellectConstants.DebugModeValue == "4" )
        {
          using( BinaryWriter writer = new BinaryWriter( File.Open( Path.ChangeExtension( mainFile, ZIP_EXT ), FileMode.Create ) ) )
          {
            saveZipFile( writer.BaseStream, binaryInfo );
          }
        }
      }
    }

    /// <summary>
    /// Builds the archive in memory and copies it to stream. The entry PHOTO001.ZPR holds
    /// Sign.ToString() in Encoding.Default, and each extra frame becomes an entry named by its Tag,
    /// or by its two-digit index, plus .jpg; the fourth untagged frame is "03.jpg".
    /// </summary>
    private void saveZipFile( Stream stream, List<FotoVideoMessageData> binaryInfo )
    {
      using( ZipFile zip = new ZipFile() )
      {
        using( var ms = new MemoryStream() )
        {
          zip.AddEntry( SIGN_FILE_NAME, getBytes( Sign.ToString() ) );

          if( binaryInfo != null )
          {
            for( int i = 0; i < binaryInfo.Count; i++ )
            {
              string name = string.Format( FILE_BINARY_FORMAT, i );

              var tag = binaryInfo[ i ].Tag;
              if( !string.IsNullOrEmpty( tag ) )
              {
                name = tag;
              }

              name += IMAGE_EXT;
              zip.AddEntry( name, (byte[]) binaryInfo[ i ].Frame );
            }
          }

          zip.Save( ms );
          if( ms.Length > 0L )
          {
            var buff = ms.ToArray();
            stream.Write( buff, 0, buff.Length );
          }
        }
      }
    }

    /// <summary>
    /// A row without a main frame counts as empty, and Pack writes nothing for it.
    /// </summary>
    public bool IsEmpty()
    {
      return Image == null;
    }
  }
}
