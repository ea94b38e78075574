/*
 * Wraps one tracer event Msg as an ITracerMessage and reads most fields from its parameters on
 * each property access. Frames are kept in a shared IFrameCache keyed by the message Id. SetCache
 * stores the frame there, either decoded from the message or cloned from the parent's, and Frame
 * and PlatePlace then read it. The parent event, found through the event manager by plate_guid,
 * supplies Validity and Direction when this message lacks them. Change applies operator updates
 * addressed to this message.
 */
namespace VehicleTracer.Intellect
{
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;
  using DRAREREX.Misc;
  using VehicleTracerCommon;
  using VehicleTracerCommon.Interfaces;
  using VehicleTracerCommon.GUI;

  class TracerMessage : ITracerMessage
  {
    Msg _msg;
    string _comment = string.Empty;
    IFrameCache _cache;
    IEventManager _eventManager;
    IOption _alarm;
    IImageHolder _platePlace;

    /// <summary>
    /// alarmParams.Msg is set to this message before AlarmFactory.CreateAlarm runs, so the factory
    /// can read it. IncomingTime records the local arrival time, which ReceivedTime falls back to.
    /// </summary>
    public TracerMessage(Msg msg, IEventManager eventManager, AlarmCreateParams alarmParams)
    {
      _msg = ParameterHelper.CheckNull(msg);
      ParameterHelper.CheckNull(alarmParams);

      _eventManager = eventManager;
      alarmParams.Msg = this;
      _alarm = AlarmFactory.CreateAlarm(alarmParams);
      IncomingTime = DateTime.Now;
    }

    #region ITracerMessage implement

    /// <summary>
    /// Keeps the given cache even when it is null and returns true only if a frame was added under
    /// this Id. An embedded Base64 image takes priority and is cleared from the Msg after it is
    /// read. Otherwise the parent's cached frame is cloned, so this entry holds its own copy.
    /// </summary>
    public bool SetCache(IFrameCache cache)
    {
      _cache = cache;
      if (_cache != null)
      {
        IImageHolder img = null;
        string imgBase64 = MsgHelper.GetParam(_msg, "image");
        if (!string.IsNullOrEmpty(imgBase64))
        {
          _msg.SetParam("image", (string)null);
          img = decodeFrame(imgBase64);
        }
        else
        {
          img = _cache.GetFrame(ParentId);
          if (img != null)
            img = img.Clone();
        }

        if (img != null)
        {
          _cache.AddFrame(Id, img);
          return true;
        }
      }
      return false;
    }

    #region Fields
    public string Id { get { return MsgHelper.GetParam(_msg, "source_guid"); } }
    public string ParentId { get { return MsgHelper.GetParam(_msg, "plate_guid"); } }
    public string Plate
    {
      get
      {
        // Decoded from Base64 and upper-cased with the invariant culture; a null or empty value is
        // returned unchanged.
        string plate = _msg.GetParamFromBase64("unicode_plate");
        if (!string.IsNullOrEmpty(plate))
          return plate.ToUpperInvariant();
        return plate;
      }
    }
    public string Country { get { return MsgHelper.GetParam(_msg, "country_code"); } }
    public string Region { get { return MsgHelper.GetParam(_msg, "country_region_code"); } }
    public bool WithoutPlate { get { return MsgHelper.GetIntParam(_msg, "without_plate") == 1; } }
    public string PlateRegion
    {
      get
      {
        string value = MsgHelper.GetParam(_msg, "plate_region_code");
        if (string.IsNullOrEmpty(value))
          value = TracerMessageHelper.GetRegion(this);
        return value;
      }
    }
    public string PlateRegionText { get { return MsgHelper.GetParam(_msg, "region_text"); } }
    public int Speed { get { return MsgHelper.GetIntParam(_msg, "speed"); } }
    public int SpeedLimit { get { return MsgHelper.GetIntParam(_msg, "limit_speed"); } }
    /// <summary>
    /// Speed 72 with limit 60 gives 12; below the limit the result is negative.
    /// </summary>
    public int SpeedExceeding { get { return Speed - SpeedLimit; } }
    public int Validity
    {
      get
      {
        // Uses this message's own confidence if it has one. Otherwise it takes the parent's
        // Validity, which can in turn consult that parent's parent. Without a parent it returns 0.
        if (_msg.ContainsParam("confidence"))
          return _msg.GetParamAsInt32("confidence");

        var parent = parentMessage;
        if (parent != null)
          return parent.Validity;
        return 0;
      }
    }
    public IOption Direction
    {
      get
      {
        // Same fallback order as Validity, ending in an empty direction rather than null.
        if (_msg.ContainsParam("direction"))
          return DirectionFactory.CreateDirection(_msg.GetParamAsInt32("direction"));

        var parent = parentMessage;
        if (parent != null)
          return parent.Direction;
        return DirectionFactory.CreateEmptyDirection();
      }
    }
    public int IntDirection { get { return Direction.ToInt(); } }
    public string DetectorId
    {
      get
      {
        // An explicit detector_id wins. Otherwise a NUMBER_DETECTED message from a ULPR source
        // uses its source id, and any other message gives an empty string.
        if (_msg.ContainsParam("detector_id"))
          return _msg.GetParam("detector_id");
        if (_msg.SourceType == "ULPR" && _msg.Action == "NUMBER_DETECTED")
          return _msg.SourceId;
        return string.Empty;
      }
    }
    public IDetector Detector
    {
      get
      {
        string detectorId = DetectorId;
        if (!string.IsNullOrEmpty(detectorId))
          return new Detector(detectorId, null);
        return null;
      }
    }
    public DateTime ReceivedTime
    {
      get
      {
        try
        {
          // A datetime that fails to parse is traced and, like a missing one, falls back to
          // IncomingTime.
          if (_msg.ContainsParam("datetime"))
            return DateTime.Parse(_msg.GetParam("datetime"));
        }
        catch (Exception ex)
        {
          Trace.WriteLine(ex.Message);
        }
        return IncomingTime;
      }
    }
    public DateTime AcceptedTime { get; private set; }
    public DateTime IncomingTime { get; private set; }
    public string Comments { get { return _comment; } }
    /// <summary>
    /// AcceptedTime keeps its DateTime.MinValue default until Change applies ProcessiongClosing;
    /// IsChanging and IsErrorChanging test their times the same way.
    /// </summary>
    public bool IsAccepted { get { return AcceptedTime != DateTime.MinValue; } }
    public IOption Alarm { get { return _alarm; } set { _alarm = value; } }
    public int IntAlarmType { get { return Alarm.ToInt(); } }
    /// <summary>
    /// Never null: with no cache, or no frame cached for Id, an empty ImageHolder is returned.
    /// </summary>
    public IImageHolder Frame
    {
      get
      {
        IImageHolder img = null;
        var cache = _cache;
        if (cache != null)
          img = cache.GetFrame(Id);

        if (img != null)
          return img;
        else return new ImageHolder();
      }
    }
    /// <summary>
    /// Reads the same cache entry as Frame, keyed by Id.
    /// </summary>
    public IImageHolder SecondaryFrame
    {
      get
      {

        IImageHolder img = null;
        var cache = _cache;
        if (cache != null)
          img = cache.GetFrame(Id);

        if (img != null)
          return img;

        return new ImageHolder();
      }
    }
    public int RedLightTimeInterval { get; protected set; }
    public DateTime RedLightTimestamp { get; protected set; }
    public int? PlateColor { get { return MsgHelper.GetNullableIntParam(_msg, "color"); } }
    public int? PlateBgColor { get { return MsgHelper.GetNullableIntParam(_msg, "bkcolor"); } }
    /// <summary>
    /// Computed once and kept in _platePlace even when empty, so a frame cached after the first
    /// read is not used. Without a frame image the holder stays empty.
    /// </summary>
    public IImageHolder PlatePlace
    {
      get
      {
        if (_platePlace == null)
        {
          _platePlace = new ImageHolder();
          if (Frame.Image != null)
          {
            if (!_msg.IsExists("plate_image"))
            {
              int xMin = _msg.GetParamAsInt32("plate_left");
              int xMax = _msg.GetParamAsInt32("plate_right");
              int yMin = _msg.GetParamAsInt32("plate_top");
              int yMax = _msg.GetParamAsInt32("plate_bottom");
              // Left 100, right 260, top 40 and bottom 90 give a rectangle at x 100, y 40 that is
              // 160 wide and 50 high; an all-zero rectangle is skipped.
              var rect = new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
              if (!rect.IsEmpty)
              {
                try
                {
                  // Copies the frame into a new Bitmap, crops it and saves the crop as BMP. Any
                  // exception is traced and leaves the holder empty.
                  var cloned = new Bitmap(Frame.Image).Clone(rect, Frame.Image.PixelFormat);
                  var stream = new MemoryStream();
                  cloned.Save(stream, ImageFormat.Bmp);
                  _platePlace = new ImageHolder(stream);
                }
                catch (Exception ex)
                {
                  Trace.TraceError(ex.Message);
                }
              }
            }
            else
            {
              try
              {
                // A supplied plate_image is Base64 image data that is used directly; invalid
                // Base64 is traced and leaves the holder empty.
                byte[] ar = Convert.FromBase64String(_msg.GetParam("plate_image"));
                var stream = new MemoryStream();
                stream.Write(ar, 0, ar.Length);
                _platePlace = new ImageHolder(stream);
              }
              catch (Exception ex)
              {
                Trace.TraceError(ex.Message);
              }
            }
          }
        }
        return _platePlace;
      }
    }
    public string Category { get { return MsgHelper.GetParam(_msg, "category"); } }
    public string CategoryAdrClass { get { return MsgHelper.GetParam(_msg, "category_adr_class"); } }
    public string CategoryAdrMeanteng { get { return MsgHelper.GetParam(_msg, "category_adr_meaning"); } }
    public string HazardClass { get { return MsgHelper.GetParam(_msg, "hazard_class"); } }
    public string GoodMeaning { get { return MsgHelper.GetParam(_msg, "good_meaning"); } }
    public string DataFile { get { return MsgHelper.GetParam(_msg, "datafile"); } }
    public string CameraName { get { return MsgHelper.GetParam(_msg, "cam_name"); } }
    public string CameraId { get { return MsgHelper.GetParam(_msg, "cam_id"); } }


    public double FluidLevel
    {
      get { return MsgHelper.GetDoubleParam(_msg, "fluid_level"); }
    }

    public string VehicleBrand
    {
      get { return MsgHelper.GetParam(_msg, "vehicle_brand"); }
    }

    public string VehicleModel
    {
      get { return MsgHelper.GetParam(_msg, "vehicle_model"); }
    }

    public string VehicleColor
    {
      get { return MsgHelper.GetParam(_msg, "vehicle_color"); }
    }

    public string VehicleType
    {
      get { return MsgHelper.GetParam(_msg, "vehicle_type"); }
    }

    #endregion

    public void Change(MessageChangesInfo info)
    {
      // Changes for other messages are ignored. Each matching change replaces the comment, and
      // then the change's timestamp goes to AcceptedTime, ChangingTime or ErrorChangingTime.
      // ManualClosing creates a manual alarm only when the current alarm is empty.
      if (info.MessageId != Id)
        return;

      _comment = info.NewComments;
      if (info.Change == MessageChange.ProcessiongClosing)
      {
        AcceptedTime = info.TimeStamp;
      }
      else if (info.Change == MessageChange.ProcessingPending)
      {
        ChangingTime = info.TimeStamp;
      }
      else if (info.Change == MessageChange.ProcessingError)
      {
        ErrorChangingTime = info.TimeStamp;
      }
      else if (info.Change == MessageChange.ManualClosing)
      {
        if (_alarm.IsEmpty)
          _alarm = AlarmFactory.CreateManualAlarm(this, info.OperatorName);
      }
    }

    #region Changing
    public DateTime ChangingTime { get; private set; }
    public bool IsChanging { get { return ChangingTime != DateTime.MinValue; } }
    public DateTime ErrorChangingTime { get; private set; }
    public bool IsErrorChanging { get { return ErrorChangingTime != DateTime.MinValue; } }
    #endregion

    public string GPS { get { return MsgHelper.GetParam(_msg, "gps"); } }
    public string ExtDbComment { get; private set; }

    #endregion

    /// <summary>
    /// Looks up the parent by ParentId through the event manager's indexer; returns null when no
    /// manager was given.
    /// </summary>
    private ITracerMessage parentMessage
    {
      get
      {
        var eventManager = _eventManager;
        if (eventManager == null)
          return null;
        return eventManager[ParentId];
      }
    }

    /// <summary>
    /// Returns null instead of throwing when the Base64 or image data is invalid, which SetCache
    /// treats as having no frame.
    /// </summary>
    static IImageHolder decodeFrame(string base64)
    {
      try
      {
        return new ImageHolder(new MemoryStream(Convert.FromBase64String(base64)));
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.Message);
        return null;
      }
    }
  }
}
