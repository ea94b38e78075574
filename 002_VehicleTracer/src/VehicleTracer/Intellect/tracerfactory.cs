/*
 * Converts between Msg parameter sets and the tracer's settings and change records.
 * CreateTracerClientSettings reads a settings message into a TracerClientSettings and fills its
 * keyed collections through createDictionary, which takes one row reader per entity kind
 * (createBase, createRight, createPerson, createDetector). CreateMsg writes part of those settings
 * back through saveDictionary and saveBase. CreateChangedMessage and CreateChangesInfo map
 * MessageChangesInfo to and from event-change messages by translating MessageChange values into
 * action names. The collection readers and writers share one layout: a count per collection name,
 * plus fields addressed by collection name, row index and field name.
 */
namespace VehicleTracer.Intellect
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using DRAREREX.Misc;
  using DRAREREX.Serialization;
  using VehicleTracerCommon;
  
  static class TracerFactory
  {
    public static TracerClientSettings CreateTracerClientSettings(this Msg msg)
    {
      var ret = new TracerClientSettings
      {
        UISettings = IntellectFactory.CreateUIClientSettings(msg),
        MonitorUISettings = IntellectFactory.CreateUIClientSettings(msg, "monitor_"),
        AlarmUISettings = IntellectFactory.CreateUIClientSettings(msg, "alarms_"),

        StoreCount = MsgHelper.GetIntParam(msg, "StoreCount"),
        SpeedSoundFile = MsgHelper.GetParam(msg, "SpeedSound"),
        RedLightSoundFile = MsgHelper.GetParam(msg, "red_light_sound"),
        OncomingLaneSoundFile = MsgHelper.GetParam(msg, "oncoming_lane_sound"),
        BehindStopLineSoundFile = MsgHelper.GetParam(msg, "behind_stop_line_sound"),
        BehindCrosswalkSoundFile = MsgHelper.GetParam(msg, "behind_stop_crosswalk"),
        ParkingAlarmSoundFile = MsgHelper.GetParam(msg, "parking_alarm"),
        ViolationMarkupAlarmSoundFile = MsgHelper.GetParam(msg, "violation_markup_alarm"),

        UserId = MsgHelper.GetParam(msg, "operator_guid"),
        UserName = MsgHelper.GetParam(msg, "operator_name"),
        AddDays = MsgHelper.GetIntParam(msg, "add_days"),

        SpeedUnitsMPH = MsgHelper.GetIntParam(msg, "speed_units") > 0,
        UIDisabled = MsgHelper.GetIntParam(msg, "rightsNoControl") > 0,
        NoFrames = MsgHelper.GetIntParam(msg, "no_frames") > 0,
        NoAlarms = MsgHelper.GetIntParam(msg, "no_alarms") > 0,
        SingleAdditionalWindow = MsgHelper.GetIntParam(msg, "single_window") > 0,
        NoRegion = MsgHelper.GetIntParam(msg, "no_region") > 0,
        FieldsExDB = MsgHelper.GetIntParam(msg, "fields_ex_db") > 0,
        AlarmNotDetected = MsgHelper.GetIntParam(msg, "alarm_not_detected") > 0
      };

      // monitorctrl_id holds a type and an id separated by '|': "CAM|3" gives Type "CAM" and Id
      // "3", while a value with no '|' leaves ControlMonitor unset.
      var values = MsgHelper.GetParam(msg, "monitorctrl_id").Split('|');
      if (values.Length > 1)
        ret.ControlMonitor = new TracerClientSettings.ControlMonitorType { Type = values[0], Id = values[1] };

      // A zero or negative add_days value falls back to 7 days.
      if (ret.AddDays <= 0)
        ret.AddDays = 7;

      ret.DetectorIds = createStringIds(msg, "DETECTORS", "id");
      ret.Bases = createDictionary(msg, "BASES", createBase);
      ret.EditableBases = createDictionary(msg, "EDITABLE_BASES", createBase);
      ret.DefaultBackground = MsgHelper.GetIntParam(msg, "default_plate_bg");

      // Both dictionaries are keyed by Id, or by Guid when Id is empty, so a base is active only
      // when some editable entry's key equals this base's Guid.
      foreach (var db in ret.Bases.Values)
        db.IsActive = ret.EditableBases.ContainsKey(db.Guid);

      // selected_bases is Base64-encoded XML of a string list, the same form CreateMsg writes; a
      // null deserialization result becomes an empty list.
      var serializer = new XmlStringSerializer<List<string>>(StringEncoder.DecodeBase64(MsgHelper.GetParam(msg, "selected_bases")));
      var sbArray = serializer.Deserialize();
      ret.SelectedBases = sbArray ?? new List<string>();

      // Detector rows set no Id, so createDictionary keys them by Guid.
      ret.AllDetectors = createDictionary(msg, "ULPR", createDetector);

      ret.IsDeleteAlarmWithNumber = MsgHelper.GetIntParam(msg, "delete_alarm_with_number") != 0;

      string plateStyle = MsgHelper.GetParam(msg, "plate_font_style");
      if (!string.IsNullOrEmpty(plateStyle))
      {
        // The text follows FontStyle's flag format: "Bold, Italic" loses its comma, splits into
        // "Bold" and "Italic", and ORs to Bold|Italic. Enum.Parse is case-sensitive and throws on
        // an unknown name, and that exception leaves this method.
        plateStyle = plateStyle.Replace(",", "");
        string[] ar = plateStyle.Split(' ');
        foreach (var item in ar)
        {
          var style = (FontStyle)Enum.Parse(typeof(FontStyle), item);
          ret.PlateFontStyle |= style;
        }
      }

      ret.SizeNumber = MsgHelper.GetDoubleParam(msg, "size_number");
      ret.FontNumber = MsgHelper.GetParam(msg, "font_number");
      ret.DatabaseTimeout = MsgHelper.GetIntParam(msg, "database_timeout");
      ret.Rights = createDictionary(msg, "RIGHTS", createRight);
      ret.Persons = createDictionary(msg, "PERSON", createPerson);

      return ret;
    }

    /// <summary>
    /// Collects the named field from each indexed row under param and drops null or empty values,
    /// so the array can be shorter than the row count.
    /// </summary>
    static string[] createStringIds(Msg msg, string param, string name)
    {
      var list = new List<string>();
      int count = MsgHelper.GetCount(msg, param);
      for (int i = 0; i < count; i++)
      {
        string item = MsgHelper.GetParam(msg, param, i, name);
        if (!string.IsNullOrEmpty(item))
          list.Add(item);
      }
      return list.ToArray();
    }

    /// <summary>
    /// Writes settings into a fresh Msg under the parameter names CreateTracerClientSettings reads.
    /// The UI settings, operator, detectors, editable bases, rights, persons, font style and
    /// control monitor are not written. A null settings gives an empty Msg.
    /// </summary>
    public static Msg CreateMsg(TracerClientSettings settings)
    {
      var msg = new Msg("");
      if (settings != null)
      {
        msg.SetParam("StoreCount", settings.StoreCount);
        msg.SetParam("SpeedSound", settings.SpeedSoundFile);
        msg.SetParam("red_light_sound", settings.RedLightSoundFile);
        msg.SetParam("oncoming_lane_sound", settings.OncomingLaneSoundFile);
        msg.SetParam("behind_stop_line_sound", settings.BehindStopLineSoundFile);
        msg.SetParam("behind_stop_crosswalk", settings.BehindCrosswalkSoundFile);
        msg.SetParam("parking_alarm", settings.ParkingAlarmSoundFile);
        msg.SetParam("violation_markup_alarm", settings.ViolationMarkupAlarmSoundFile);

        msg.SetParam("speed_units", settings.SpeedUnitsMPH);
        msg.SetParam("no_frames", settings.NoFrames);
        msg.SetParam("no_alarms", settings.NoAlarms);
        msg.SetParam("single_window", settings.SingleAdditionalWindow);
        msg.SetParam("no_region", settings.NoRegion);
        msg.SetParam("fields_ex_db", settings.FieldsExDB);
        msg.SetParam("default_plate_bg", settings.DefaultBackground);

        msg.SetParam("alarm_not_detected", settings.AlarmNotDetected);

        saveDictionary<SearchDatabase>(msg, settings.Bases, "BASES", saveBase);

        msg.SetParam("selected_bases", StringEncoder.EncodeBase64(settings.SelectedBases.ToXml()));

        msg.SetParam("delete_alarm_with_number", settings.IsDeleteAlarmWithNumber);

        msg.SetParam("font_number", settings.FontNumber);
        msg.SetParam("size_number", settings.SizeNumber);
        msg.SetParamInt("database_timeout", settings.DatabaseTimeout);
        msg.SetParamInt("add_days", settings.AddDays);
      }
      return msg;
    }

    /// <summary>
    /// Builds a VEHICLE_TRACER message for clientId that describes an operator change; null info
    /// returns null. ManualClosing and ProcessiongClosing get their own actions, and every other
    /// change, including ProcessingPending and ProcessingError, is sent as SET_EVENT_COMMENT.
    /// </summary>
    public static Msg CreateChangedMessage(this MessageChangesInfo info, string clientId)
    {
      if (info == null)
        return null;
      string action;
      switch (info.Change)
      {
        case MessageChange.ManualClosing:
          action = "MANUAL_EVENT";
          break;
        case MessageChange.ProcessiongClosing:
          action = "PROCESS_EVENT";
          break;
        default:
          action = "SET_EVENT_COMMENT";
          break;
      }
      var msg = new Msg("VEHICLE_TRACER", clientId, action);
      msg.SetParam("event_id", info.MessageId);
      msg.SetParam("plate_guid", info.ParentId);
      msg.SetParam("processing_time", info.TimeStamp);
      // The comment is Base64-encoded, which matches GetParamFromBase64 in CreateChangesInfo.
      msg.SetParamToBase64("comment", info.NewComments);
      msg.SetParam("operator_guid", info.OperatorId);
      msg.SetParam("operator_name", info.OperatorName);
      msg.SetParam("is_alarm", info.IsAlarm);
      msg.SetParam("detector_name", info.DetectorName);
      return msg;
    }

    /// <summary>
    /// Reads an incoming change notice. It reads no plate_guid, is_alarm or detector_name, and its
    /// actions end in _CHANGED, _PREPARE or _ERROR. Any unrecognised action counts as a comment
    /// change.
    /// </summary>
    public static MessageChangesInfo CreateChangesInfo(this Msg msg)
    {
      var ret = new MessageChangesInfo();
      ret.MessageId = MsgHelper.GetParam(msg, "event_id");
      ret.TimeStamp = msg.GetParamAsDate("processing_time");
      ret.NewComments = msg.GetParamFromBase64("comment");
      ret.OperatorId = MsgHelper.GetParam(msg, "operator_guid");
      ret.OperatorName = MsgHelper.GetParam(msg, "operator_name");

      switch (msg.Action)
      {
        case "PROCESS_EVENT_CHANGED":
          ret.Change = MessageChange.ProcessiongClosing;
          break;
        case "MANUAL_EVENT_CHANGED":
          ret.Change = MessageChange.ManualClosing;
          break;
        case "PROCESS_EVENT_PREPARE":
          ret.Change = MessageChange.ProcessingPending;
          break;
        case "PROCESS_EVENT_ERROR":
          ret.Change = MessageChange.ProcessingError;
          break;
        default:
          ret.Change = MessageChange.CommentChanging;
          break;
      }
      return ret;
    }

    /// <summary>
    /// Reads count rows of the named collection through del and keys each row by Id, or by Guid
    /// when Id is empty, writing that Guid into entity.Id. Rows with neither are dropped, and when
    /// a key repeats, the last row read is kept.
    /// </summary>
    static Dictionary<string, T> createDictionary<T>(Msg msg, string name, Func<Msg, string, int, T> del) where T : TracerEntity
    {
      var dict = new Dictionary<string, T>();
      int count = MsgHelper.GetCount(msg, name);
      for (int i = 0; i < count; i++)
      {
        var entity = del(msg, name, i);
        if (string.IsNullOrEmpty(entity.Id))
          entity.Id = entity.Guid;
        if (!string.IsNullOrEmpty(entity.Id))
          dict[entity.Id] = entity;
      }
      return dict;
    }

    static SearchDatabase createBase(Msg msg, string name, int i)
    {
      int bgcolor;
      // A missing or non-numeric bgcolor defaults to the ARGB value of red.
      if (!int.TryParse(MsgHelper.GetParam(msg, name, i, "bgcolor"), out bgcolor))
        bgcolor = Color.Red.ToArgb();

      var sdb = new SearchDatabase();
      sdb.Id = MsgHelper.GetParam(msg, name, i, "id");
      sdb.Guid = MsgHelper.GetParam(msg, name, i, "guid");
      sdb.Name = MsgHelper.GetParam(msg, name, i, "name");
      sdb.SoundFile = MsgHelper.GetParam(msg, name, i, "sound");
      sdb.ConnectionString = MsgHelper.GetParam(msg, name, i, "connection_string");
      sdb.BackgrounColor = bgcolor;
      sdb.Table = MsgHelper.GetParam(msg, name, i, "table");
      sdb.IpAddress = MsgHelper.GetParam(msg, name, i, "ip_address");
      int allRights;
      // IsAllRights is true only when all_rights parses as an integer greater than zero.
      sdb.IsAllRights = int.TryParse(MsgHelper.GetParam(msg, name, i, "all_rights"), out allRights) && allRights > 0;

      return sdb;
    }

    static Right createRight(Msg msg, string name, int i)
    {
      var entity = new Right();
      entity.Id = MsgHelper.GetParam(msg, name, i, "id");
      entity.Guid = MsgHelper.GetParam(msg, name, i, "guid");
      entity.Name = MsgHelper.GetParam(msg, name, i, "name");
      return entity;
    }

    static Person createPerson(Msg msg, string name, int i)
    {
      var entity = new Person();
      entity.Id = MsgHelper.GetParam(msg, name, i, "id");
      entity.Guid = MsgHelper.GetParam(msg, name, i, "guid");
      entity.Name = MsgHelper.GetParam(msg, name, i, "name");
      entity.RightId = MsgHelper.GetParam(msg, name, i, "right_id");
      return entity;
    }

    static DetectorData createDetector(Msg msg, string name, int i)
    {
      var entity = new DetectorData();
      entity.Guid = MsgHelper.GetParam(msg, name, i, "guid");
      entity.Name = MsgHelper.GetParam(msg, name, i, "name");
      entity.ComputerName = MsgHelper.GetParam(msg, name, i, "computer_name");
      entity.ConnectionString = MsgHelper.GetParam(msg, name, i, "connection_string");
      entity.RestIp = MsgHelper.GetParam(msg, name, i, "rest_ip");
      // int.Parse throws on a missing or non-numeric rest_port, and the exception propagates out
      // of CreateTracerClientSettings.
      entity.RestPort = int.Parse(MsgHelper.GetParam(msg, name, i, "rest_port"));
      return entity;
    }

    /// <summary>
    /// Writes the count under MsgHelper.CountName(name), then each value at indices 0 to Count-1 in
    /// the dictionary's enumeration order. A null dictionary writes nothing, not even a count.
    /// </summary>
    static void saveDictionary<T>(Msg msg, Dictionary<string, T> dict, string name, Action<Msg, T, string, int> del)
    {
      if (dict != null)
      {
        msg.SetParam(MsgHelper.CountName(name), dict.Count);
        int i = 0;
        foreach (var item in dict.Values)
          del(msg, item, name, i++);
      }
    }

    /// <summary>
    /// Writes only id, guid, name, sound, connection_string and bgcolor; the table, ip_address and
    /// all_rights fields that createBase reads are not written.
    /// </summary>
    static void saveBase(Msg msg, SearchDatabase entity, string name, int i)
    {
      MsgHelper.SetParam(msg, name, i, "id", entity.Id);
      MsgHelper.SetParam(msg, name, i, "guid", entity.Guid);
      MsgHelper.SetParam(msg, name, i, "name", entity.Name);
      MsgHelper.SetParam(msg, name, i, "sound", entity.SoundFile);
      MsgHelper.SetParam(msg, name, i, "connection_string", entity.ConnectionString);
      MsgHelper.SetParam(msg, name, i, "bgcolor", entity.BackgrounColor);
    }
  }
}
