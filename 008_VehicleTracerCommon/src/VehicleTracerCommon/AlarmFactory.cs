/*
 * Maps integer alarm codes to alarm option objects. The code is cast to EAlarmType and looked up
 * in a table of creator lambdas, and each lambda builds the matching subclass from the
 * AlarmCreateParams fields it needs. Codes with no entry fall back to the NONE creator, which
 * builds a plain Alarm. The Create* helpers pass only a code, so they yield default instances for
 * option lists, while the Check* helpers compare a raw code with one enum value.
 */
using System;
using System.Collections.Generic;

namespace VehicleTracerCommon
{
    public static class AlarmFactory
    {
        /// <summary>
        /// Numeric values are the stored alarm codes; CreateAlarm casts the int straight to this
        /// enum, so renumbering changes which class a stored code produces.
        /// </summary>
        public enum EAlarmType
        {
            NONE = 0,
            SPEED = 1,
            BASE = 2,
            MANUAL = 3,
            RED_LIGHT = 4,
            ONCOMING_LANE = 5,
            BEHIND_STOP_LINE = 6,
            BEHIND_CROSSWALK = 7,
            BEHIND_CROSSROAD = 8,
            PARKING_ALARM_DETECTED = 9,
            VIOLATION_MARKUP = 10,
            NOT_DETECTED = 11
        }

        /// <summary>
        /// One creator per enum value. A missing Msg is tolerated: speed becomes 0, and the
        /// red-light creator substitutes defaults. Sound and DBInfo are passed through unchanged,
        /// and AlarmDB replaces a null DBInfo with an empty one when it is first read.
        /// </summary>
        private static Dictionary<EAlarmType, Func<AlarmCreateParams, IOption>> _alarms = new Dictionary<EAlarmType, Func<AlarmCreateParams,IOption>>
        {
            {EAlarmType.NONE,                          (p) => new Alarm(p.AlarmCode)},
            {EAlarmType.SPEED,                         (p) => new AlarmSpeed(p.AlarmCode, (p.Msg == null) ? 0 : p.Msg.Speed, p.SpeedUnitsMph, p.Sound)},
            {EAlarmType.BASE,                          (p) => new AlarmDB(p.AlarmCode, p.DBInfo, p.Sound)},
            {EAlarmType.MANUAL,                        (p) => new AlarmManual(p.AlarmCode, p.OperatorName)},
            {EAlarmType.RED_LIGHT,                     (p) => createRedLightAlarm(p)},
            {EAlarmType.ONCOMING_LANE,                 (p) => new AlarmOncomingLane(p.AlarmCode, p.Sound)},
            {EAlarmType.BEHIND_STOP_LINE,              (p) => new AlarmBehindStopLine(p.AlarmCode, p.Sound)},
            {EAlarmType.BEHIND_CROSSWALK,              (p) => new AlarmBehindCrosswalk(p.AlarmCode, p.Sound)},
            {EAlarmType.BEHIND_CROSSROAD,              (p) => new AlarmBehindCrossroad(p.AlarmCode, p.Sound)},
            {EAlarmType.PARKING_ALARM_DETECTED,        (p) => new AlarmParking(p.AlarmCode, p.Sound)},
            {EAlarmType.VIOLATION_MARKUP,              (p) => new AlarmViolationMarkup(p.AlarmCode, p.Sound)},
            {EAlarmType.NOT_DETECTED,                  (p) => new AlarmNotDetected(p.AlarmCode, p.Sound)}
        };
        
        /// <summary>
        /// Builds a new array on every read with ten default alarms for selection lists. NONE and
        /// NOT_DETECTED are not included, and the manual entry has no operator name.
        /// </summary>
        public static IOption[] Alarms
        {
            get { return new IOption[] { CreateManualAlarm(null, null),
                                         CreateSpeedAlarm(),
                                         CreateDBAlarm(),
                                         CreateRedLightAlarm(),
                                         CreateOncomingLaneAlarm(),
                                         CreateBehindStopLineAlarm(),
                                         CreateBehindCrosswalkAlarm(),
                                         CreateBehindCrossroadAlarm(),
                                         CreateParkingAlarm(),
                                         CreateVialoationMarkupAlarm()}; }
        }

        /// <summary>
        /// Returns the creator for a type, or the NONE creator when the table has no entry for it.
        /// </summary>
        private static Func<AlarmCreateParams, IOption> fromAlarmType(EAlarmType type)
        {
            Func<AlarmCreateParams, IOption> ret;
            if (!_alarms.TryGetValue(type, out ret))
            {
                ret = _alarms[EAlarmType.NONE];
            }
            return ret;
        }

        /// <summary>
        /// Chooses a creator from p.AlarmCode and invokes it with p. Example: code 4 gives an
        /// AlarmRedLight. Code 42 has no entry, so a plain Alarm with code 42 is returned, and its
        /// IsEmpty is false because only 0 counts as empty.
        /// </summary>
        public static IOption CreateAlarm(AlarmCreateParams p)
        {
            // Starts with the NONE creator, so a null p keeps that choice.
            Func<AlarmCreateParams, IOption> creator = fromAlarmType(EAlarmType.NONE);
            try
            {
                if (p != null)
                {
                    creator = fromAlarmType((EAlarmType)p.AlarmCode);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return creator.Invoke(p);
        }

        /// <summary>
        /// The operator name ends up in the manual alarm's reason text.
        /// </summary>
        public static IOption CreateManualAlarm(ITracerMessage msg, string operatorName)
        {
            return CreateAlarm(new AlarmCreateParams{ AlarmCode = (int)EAlarmType.MANUAL, Msg = msg, OperatorName = operatorName });
        }

        /// <summary>
        /// Builds a plain Alarm with code 0 directly, without going through the creator table.
        /// </summary>
        public static IOption EmptyAlarm()
        {
            return new Alarm((int)EAlarmType.NONE);
        }

        /// <summary>
        /// Without a message, the speed alarm gets speed 0, SpeedUnitsMph false and no sound.
        /// </summary>
        public static IOption CreateSpeedAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.SPEED});
        }

        /// <summary>
        /// DBInfo is null here, so the resulting AlarmDB creates an empty DatabaseInfo when first
        /// read.
        /// </summary>
        public static IOption CreateDBAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.BASE });
        }
        public static IOption CreateRedLightAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.RED_LIGHT });
        }

        public static IOption CreateOncomingLaneAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.ONCOMING_LANE });
        }

        public static IOption CreateBehindStopLineAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.BEHIND_STOP_LINE });
        }

        public static IOption CreateBehindCrosswalkAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.BEHIND_CROSSWALK });
        }

        public static IOption CreateBehindCrossroadAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.BEHIND_CROSSROAD });
        }

        public static IOption CreateParkingAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.PARKING_ALARM_DETECTED });
        }

        public static IOption CreateVialoationMarkupAlarm()
        {
            return CreateAlarm(new AlarmCreateParams { AlarmCode = (int)EAlarmType.VIOLATION_MARKUP });
        }

        /// <summary>
        /// Compares the raw integer with the enum value, so a code outside the enum matches no
        /// Check method.
        /// </summary>
        private static bool checkAlarm(int alarmCode, EAlarmType alarmType)
        {
            return alarmCode == (int)alarmType;
        }

        public static bool CheckEmptyAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.NONE);
        }
        
        public static bool CheckManualAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.MANUAL);
        }

        public static bool CheckDBAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.BASE);
        }

        public static bool CheckSpeedAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.SPEED);
        }

        public static bool CheckRedLightAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.RED_LIGHT);
        }

        public static bool CheckOncomingLaneAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.ONCOMING_LANE);
        }

        public static bool CheckBehindStopLineAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.BEHIND_STOP_LINE);
        }

        public static bool CheckCrossroadAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.BEHIND_CROSSROAD);
        }
        public static bool CheckBehindCrosswalkAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.BEHIND_CROSSWALK);
        }

        public static bool CheckParkingAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.PARKING_ALARM_DETECTED);
        }

        public static bool CheckVialoationMarkupAlarm(int alarmCode)
        {
            return checkAlarm(alarmCode, EAlarmType.VIOLATION_MARKUP);
        }


        /// <summary>
        /// A null Msg yields DateTime.MinValue as the timestamp and -1 as the interval in place of
        /// message data.
        /// </summary>
        private static IOption createRedLightAlarm(AlarmCreateParams p)
        {
            return new AlarmRedLight(p.AlarmCode, (p.Msg == null ? DateTime.MinValue : p.Msg.RedLightTimestamp), (p.Msg == null ? -1 : p.Msg.RedLightTimeInterval), p.Sound);
        }
    }
}
