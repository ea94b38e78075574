/*
 * Turns incoming Msg parameters into the tracer's objects: detected-number alarms, detector,
 * camera and radar settings, database lookups and error records. The settings factories catch any
 * exception, trace its message and return null. The database and error builders return null when
 * an input is null or nothing applies. CreateTracerMessage classifies an event by its event_type
 * code and picks a sound from the client settings. For a code that matches no known violation, it
 * treats the event as a database match, and the access rights decide whether it becomes a database
 * alarm.
 */
using System;
using System.Linq;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.Intellect
{
    internal static class TracerMessageFactory
    {
        public static ITracerMessage CreateTracerMessage(this Msg msg, TracerClient client)
        {
            // A null message, client or settings gives null instead of a message.
            if(msg == null || client == null || client.Settings == null)return null;
            var settings = client.Settings;

            var variantProperties = new AlarmCreateParams();
            variantProperties.AlarmCode = MsgHelper.GetIntParam(msg, "event_type");

            // The checks run in order and the first match wins; only the speed alarm also sets the
            // exceeding flag and units, and the crossroad alarm reuses the red-light sound.
            if(AlarmFactory.CheckSpeedAlarm(variantProperties.AlarmCode))
            {
                variantProperties.SpeedExceeding = true;
                variantProperties.Sound = settings.SpeedSoundFile;
                variantProperties.SpeedUnitsMph = settings.SpeedUnitsMPH;
            }
            else
            if(AlarmFactory.CheckRedLightAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.RedLightSoundFile;
            }
            else
            if(AlarmFactory.CheckOncomingLaneAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.OncomingLaneSoundFile;
            }
            else
            if(AlarmFactory.CheckBehindStopLineAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.BehindStopLineSoundFile;
            }
            else
            if(AlarmFactory.CheckCrossroadAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.RedLightSoundFile;
            }
            else
            if(AlarmFactory.CheckBehindCrosswalkAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.BehindCrosswalkSoundFile;
            }
            else
            if(AlarmFactory.CheckParkingAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.ParkingAlarmSoundFile;
            }
            else
            if(AlarmFactory.CheckVialoationMarkupAlarm(variantProperties.AlarmCode))
            {
                variantProperties.Sound = settings.ViolationMarkupAlarmSoundFile;
            }
            else
            {
                // A code that matches no violation is looked up as a database hit through base_id;
                // if no base is found, or the rights check below fails, the message keeps the
                // original event_type code and no sound.
                var defBase = CreateDB(msg, client);
                if(defBase != null)
                {
                    var rights = new string[] {  };
                    // xml_result holds a Base64-encoded serialized DataSet, and the rights column
                    // of its first row is a ';'-separated list of right ids.
                    var table = new XmlStringSerializer<System.Data.DataSet>(StringEncoder.DecodeBase64(MsgHelper.GetParam(msg, "xml_result"))).Deserialize();
                    if(table != null && table.Tables.Count>0 && table.Tables[0].Rows.Count>0 && table.Tables[0].Columns.Contains("rights") && !table.Tables[0].Rows[0].IsNull("rights"))
                    {
                        var rs = table.Tables[0].Rows[0]["rights"].ToString();
                        if(!string.IsNullOrEmpty(rs))
                        {
                            rights = rs.Split(';');
                        }
                        if(rights == null)rights = new string[] {  };
                    }
                    var person = client.Settings.Persons.Values.FirstOrDefault(o=>o.Name == client.Settings.UserName);
                    // The database alarm is raised when the current user has no matching person
                    // entry, the rights list is empty, or the list holds the person's right id;
                    // for example, rights "1;3" match a RightId of "3" but not a RightId of "2".
                    if(person == null || rights.Any() == false || rights.Contains(person.RightId))
                    {
                        variantProperties.AlarmCode = AlarmFactory.CreateDBAlarm().ToInt();
                        variantProperties.Sound = defBase.SoundFile;
                        // The raw, still-encoded xml_result is passed on, not the decoded DataSet.
                        variantProperties.DBInfo = new DatabaseInfo(defBase.Id, defBase.Name, MsgHelper.GetParam(msg, "xml_result"), true)
                        {
                            IsActive = defBase.IsActive
                        };
                    }
                }
            }
            

            // A message is returned for every non-null input, whatever the classification found.
            return new TracerMessage(msg, client.EventManager, variantProperties);
        }
        public static IDetector CreateDetector(this Msg msg)
        {
            try
            {
            var detector = new Detector();
            detector.Id = MsgHelper.GetParam(msg,"id");
            detector.Name = MsgHelper.GetParam(msg,"name");
            detector.Slave = MsgHelper.GetParam(msg,"parent_id");
            detector.Ip = MsgHelper.GetParam(msg,"core_ip_address");

            detector.RadarId = MsgHelper.GetParam(msg,"radar_id");

            detector.CameraId = MsgHelper.GetParam(msg,"cam");
            detector.SecondaryCameraId = MsgHelper.GetParam(msg,"cam_teplovisor");
            var detList = MsgHelper.GetParam(msg, "intlab_slave_cams");
            // A missing intlab_slave_cams reads as an empty string, which Split turns into one
            // empty entry rather than none.
            detector.IntlabSlaveCamsId.AddRange(detList.Split(';'));
            return detector;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Reads the AccessPoint member of a JSON object; invalid JSON, a missing key or a value
        /// that cannot be assigned to a string all give an empty string.
        /// </summary>
        private static string getSafeAccessPoint(string value)
        {
            var accessPoint = string.Empty;
            try
            {
                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                dynamic result = serializer.DeserializeObject(value);
                accessPoint = result["AccessPoint"];
            }
            catch
            {
            }
            return accessPoint;
        }

        public static ICamSetting CreateCam(this Msg msg)
        {
            try
            {
                var iIntellectBaseObject = new CamSettingIntellectBaseObject(msg.GetParam("id"), msg.GetParam("name"), msg.GetParam("core_ip_address"))
                {
                    AccessPoint = getSafeAccessPoint(msg.GetParam("an"))
                };
                return iIntellectBaseObject;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return null;
        }

        public static IRadarSetting CreateRadar(this Msg msg)
        {
            try
            {
                var iIntellectBaseObject = new RadarSettingIntellectBaseObject(msg.GetParam("id"), msg.GetParam("name"), msg.GetParam("core_ip_address"))
                {
                    Address = MsgHelper.GetParam(msg, "radar_address"),
                    Serial = MsgHelper.GetParam(msg, "radar_identificator"),
                    Certificate = MsgHelper.GetParam(msg, "radar_certification"),
                    ValidationExpiring = msg.GetParamAsDate("radar_valid_thru")
                };
                return iIntellectBaseObject;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return null;
        }

        public static SearchDatabase CreateDB(this Msg msg,TracerClient client)
        {
            if(msg != null && client != null && client.Settings != null)
            {
                // The base is found through the client settings by the message's base_id; null
                // inputs give null.
                var identify = MsgHelper.GetParam(msg,"base_id");
                return client.Settings.GetBase(identify);
            }

            return null;
        }
        public static IErrorRecord CreateDBError(this Msg msg, TracerClient client)
        {
            var dbase = CreateDB(msg,client);
            if(dbase != null)
            {
                var message = MsgHelper.GetParam(msg,"message");
                var query = MsgHelper.GetParam(msg,"sql");
                // Database errors built here are Critical and carry the message's message and sql
                // parameters.
                return new DBError(dbase,message,query,ErrorStatus.Critical);
            }

            return null;
        }

        public static DetectorError CreateDetectorError(Msg msg, IDetector detector)
        {
            // Only a non-zero have_error makes an error; the null result is what lets
            // processOnStatus fall back to checking error_description alone.
            if(msg != null && MsgHelper.GetIntParam(msg,"have_error") !=0)
            {
                var error = MsgHelper.GetParam(msg,"error_description");
                var code = MsgHelper.GetIntParam(msg,"error_code");
                return new DetectorError(detector,error,code);
            }

            return null;
        }
    }
}
