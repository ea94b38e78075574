/*
 * Wraps one DataRow from an event search result as an ITracerMessage. It copies nothing at
 * construction: every property reads the row again on each access. Columns are addressed by the
 * table-qualified names in the constants below. Every read goes through getParam<T>, which turns a
 * missing column, a DBNull cell or a failed cast into default(T), so callers get 0, Guid.Empty,
 * DateTime.MinValue or null instead of an exception. The constructor stores the row first and then
 * builds the alarm option from the event type and database columns through AlarmFactory. Image
 * properties wrap the stored bytes in an ImageHolder and fall back to an empty holder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VehicleTracerCommon;
using System.IO;
using Debug = System.Diagnostics.Trace;
using DRAREREX.Serialization;
using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;
using ImageHolder = VehicleTracerCommon.GUI.ImageHolder;

namespace VehiclePlateSearch.Details
{
    /// <summary>
    /// Сообщение, полученное из БД
    /// </summary>
    internal class DBMessage : ITracerMessage
    {
        /// <summary>
        /// Column names as they appear in the DataRow, in table.column form such as
        /// detection_events.id; getParam checks them with Columns.Contains, so a name absent from
        /// the row's table just yields the default value.
        /// </summary>
        public const string PGUID_FIELD = "plate_numbers.id";
        public const string EGUID_FIELD = "detection_events.id";
        public const string DATE_FIELD = "frames.time";
        public const string SPEED_FIELD = "plate_numbers.speed";
        public const string PLATE_FIELD = "numbers.text";
        public const string REGION_FIELD = "numbers.region";
        public const string REGION_TEXT_FIELD = "numbers.region_text";
        public const string COUNTRY_FIELD = "countries.alpha_3_code";
        public const string DETECTOR_ID_FIELD = "detectors.detector_id";
        public const string DETECTOR_EXTERNAL_ID_FIELD = "detectors.detector_external_id";
        public const string DETECTOR_FIELD = "detectors.name";
        public const string ADDRESS_FIELD = "detectors.address";
        public const string DIRECTION_FIELD = "plate_numbers.plate_direction";
        public const string SPEED_LIMIT_FIELD = "detection_events.valid_speed";
        public const string FRAME_FIELD = "frames.frame";
        public const string FRAME_SECONDARY_FIELD = "framessecondary.frame";
        public const string PREVIEW_FRAME_FIELD = "frames.preview_frame";
        public const string PROCESSED_FIELD = "detection_events.is_processed";
        public const string ACCEPT_TIME_FIELD = "detection_events.processing_time";
        public const string COMMENTS_FIELD = "comments.comment";
        public const string DB_NAME_FIELD = "ext_dbs.db_name";
        public const string DB_INFO_FIELD = "detection_events.db_info";
        public const string OPERATOR_FIELD = "detection_events_operator.user_name";
        public const string MARKED_OPERATOR_FIELD = "detection_events_marked_operator.user_name";
        public const string EVENT_TYPE_FIELD = "event_types.event_type_id";
        public const string VALIDITY_FIELD = "plate_numbers.validity";
        public const string TAG_FIELD = "tags";
        public const string RED_LIGHT_INTERVAL = "detection_events.red_light_on_period";
        public const string RED_LIGHT_TIMESTAMP = "detection_events.red_light_on_time";
        public const string PLATE_PLACE_FIELD = "plate_numbers.plate_image";
        public const string NUMBER_TYPE_FIELD = "numbers.number_type";
        public const string CAMERA_NAME_FIELD = "cameras.camera_name";
        public const string CAMERA_ID_FIELD = "cameras.camera_external_id";
        public const string CAMERA_PRIMARY_ID_FIELD = "cameras.camera_id";
        public const string CATEGORY_ADR_CLASS = "plate_numbers.category_adr_class";
        public const string CATEGORY_ADR_MEANING = "plate_numbers.category_adr_meaning";
        public const string VEHICLE_TYPE_FIELD = "plate_numbers.vehicle_type";
        public const string VEHICLE_COLOR_FIELD = "plate_numbers.vehicle_color";
        public const string VEHICLE_BRAND_FIELD = "plate_numbers.vehicle_brand";
        public const string VEHICLE_MODEL_FIELD = "plate_numbers.vehicle_model";
        /// <summary>
        /// Maps an earlier column name to the current one; its only entry maps to the value of
        /// DIRECTION_FIELD.
        /// </summary>
        public static readonly Dictionary<string, string> OldFields = new Dictionary<string, string>
        { 
            { "plate_numbers.direction", "plate_numbers.plate_direction" } 
        };

        /// <summary>
        /// Column names gathered into one array, using the same qualified strings as the constants
        /// above.
        /// </summary>
        public static readonly string[] ALL_FIELDS = new[]
        {
            DATE_FIELD,
            SPEED_FIELD,
            PLATE_FIELD,
            REGION_FIELD,
            COUNTRY_FIELD,
            DETECTOR_ID_FIELD,
            DETECTOR_EXTERNAL_ID_FIELD,
            DETECTOR_FIELD,
            ADDRESS_FIELD,
            DIRECTION_FIELD,
            SPEED_LIMIT_FIELD,
            FRAME_FIELD,
            FRAME_SECONDARY_FIELD,
            PREVIEW_FRAME_FIELD,
            PROCESSED_FIELD,
            ACCEPT_TIME_FIELD,
            COMMENTS_FIELD,
            DB_NAME_FIELD,
            DB_INFO_FIELD,
            OPERATOR_FIELD,
            MARKED_OPERATOR_FIELD,
            EVENT_TYPE_FIELD,
            VALIDITY_FIELD,
            RED_LIGHT_INTERVAL,
            RED_LIGHT_TIMESTAMP,
            PLATE_PLACE_FIELD,
            NUMBER_TYPE_FIELD,
            CAMERA_NAME_FIELD,
            CATEGORY_ADR_CLASS,
            CATEGORY_ADR_MEANING,
            VEHICLE_TYPE_FIELD,
            VEHICLE_COLOR_FIELD,
            VEHICLE_BRAND_FIELD,
            VEHICLE_MODEL_FIELD
        };

        // Данные о записи
        DataRow _row = null;

        /// <summary>
        /// Событие
        /// </summary>
        IOption _alarm;

        /// <summary>
        /// Last comment found by ExtDbComment; it persists between calls and stays null until one
        /// parse succeeds.
        /// </summary>
        string _extDBComment = null;

        /// <summary>
        /// Сообщение, полученное из БД
        /// </summary>
        /// <param name="r">Данные</param>
        public DBMessage(DataRow r)
        {
            // A null row is rejected at once because every property reads through _row.
            if (r == null)
                throw new ArgumentNullException();

            AlarmCreateParams p = new AlarmCreateParams();
            // _row must be set before the getParam calls below, since getParam reads _row.Table;
            // with the order swapped, each read would throw inside getParam and quietly fall back
            // to its default.
            _row = r;
            // A missing or non-int event type column gives alarm code 0.
            p.AlarmCode = getParam<int>(EVENT_TYPE_FIELD);
            // Database name and info go through the string overload, so missing columns arrive as
            // empty strings, not null.
            p.DBInfo = new DatabaseInfo(null, getParam(DB_NAME_FIELD), getParam(DB_INFO_FIELD), false);
            // The alarm receives a reference back to this message.
            p.Msg = this;
            _alarm = AlarmFactory.CreateAlarm(p);
        }

        /// <summary>
        /// Casts the boxed cell straight to T and returns default(T) when the column is absent, the
        /// cell is DBNull or the cast throws; the exception is only traced. For a value type the
        /// cast is an unboxing, so the stored type must match exactly: a cell holding a long read
        /// as getParam&lt;int&gt; throws InvalidCastException and yields 0.
        /// </summary>
        protected T getParam<T>(string name)
        {
            try
            {
                object value = _row.Table.Columns.Contains(name) ? _row[name] : null;
                if (value != null && value != DBNull.Value)
                    return (T)value;
            }
            catch (Exception ex)
            {
                Debug.TraceError(ex.Message);
            }
            return default(T);
        }

        /// <summary>
        /// String overload that maps null to String.Empty, so callers such as Plate can call string
        /// methods without a null check; properties that call the generic form directly can still
        /// return null.
        /// </summary>
        private string getParam(string name)
        {
            string value = getParam<string>(name);
            return value == null ? String.Empty : value;
        }

        public string Id
        {
            get
            {
                // A missing or unreadable id gives Guid.Empty, which is reported as an empty
                // string rather than the all-zero Guid text.
                Guid result = getParam<Guid>(EGUID_FIELD);
                return result == Guid.Empty ? String.Empty : result.ToString();
            }
        }

        public string ParentId
        {
            get
            {
                // Same rule as Id, but read from the plate row id instead of the event id.
                Guid result = getParam<Guid>(PGUID_FIELD);
                return result == Guid.Empty ? String.Empty : result.ToString();
            }
        }
        public string Plate
        {
            // Every U+FFFF character is removed from the plate text; a missing plate gives an
            // empty string.
            get { return getParam(PLATE_FIELD).Replace("\uFFFF",""); }
        }
        public string Country
        {
            get { return getParam(COUNTRY_FIELD); }
        }
        public string Region
        {
            get { return getParam(REGION_FIELD); }
        }
        /// <summary>
        /// Российский регион полного формата: 123, 150, 199
        /// </summary>
        public string PlateRegion
        {
            get
            {
                // Computed by TracerMessageHelper from this whole message rather than read from
                // one column.
                return TracerMessageHelper.GetRegion(this);
            }
        }
        /// <summary>
        /// Регион в META-OS формате: BEL, RUS1, RUS2, RUS3, RUS4, CONT
        /// </summary>
        public string PlateRegionText
        {
            get { return getParam(REGION_TEXT_FIELD); }
        }        
        public int Speed
        {
            get { return getParam<int>(SPEED_FIELD); }
        }

        public int SpeedLimit
        {
            // A missing limit reads as 0, which makes SpeedExceeding equal to Speed.
            get { return getParam<int>(SPEED_LIMIT_FIELD); }
        }
        public int SpeedExceeding
        {
            // Plain difference with no clamping: speed 72 with limit 60 gives 12, speed 50 gives
            // -10, and two missing columns give 0.
            get { return Speed - SpeedLimit; }
        }
        public int Validity
        {
            get { return getParam<int>(VALIDITY_FIELD); }
        }
        public IOption Direction
        {
            // A new option is built on every read; a missing direction column passes 0 to the
            // factory.
            get { return DirectionFactory.CreateDirection(getParam<int>(DIRECTION_FIELD)); }
        }

        public int IntDirection
        {
            // Goes through Direction, so each read also builds a new option before converting it
            // back to an int.
            get { return Direction.ToInt(); }
        }


        public IImageHolder Frame
        {
            get
            {
                try
                {
                    // Uses the full frame and falls back to the preview only when the full frame
                    // is null, that is, when it is missing, DBNull or not a byte array.
                    Byte[] bytes = getParam<Byte[]>(FRAME_FIELD) ?? getParam<Byte[]>(PREVIEW_FRAME_FIELD);
                    // The MemoryStream is handed to ImageHolder and is not disposed here.
                    if (bytes != null)
                        return new ImageHolder(new MemoryStream(bytes));
                }
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                // Reached when no bytes were found or ImageHolder construction threw; an empty
                // holder is returned instead of null.
                return new ImageHolder();
            }
        }

        public DateTime ReceivedTime
        {
            // A missing time gives DateTime.MinValue.
            get { return getParam<DateTime>(DATE_FIELD); }
        }

        public DateTime AcceptedTime
        {
            get { return getParam<DateTime>(ACCEPT_TIME_FIELD); }
        }

        public DateTime IncomingTime
        {
            get { throw new NotImplementedException(); }
        }

        public string DetectorId
        {
            get
            {
                Guid result = getParam<Guid>(DETECTOR_ID_FIELD);
                // An empty Guid becomes an empty string, as for Id.
                return result == Guid.Empty ? String.Empty : result.ToString();
            }
        }
        public IDetector Detector
        {
            // A new Detector is built on every read from the detector id and name columns.
            get { return new Detector(DetectorId, getParam(DETECTOR_FIELD)); }
        }
        public string Comments
        {
            get { return getParam(COMMENTS_FIELD); }
        }

        public IOption Alarm
        {
            get { return _alarm; }
            // Replaces the option built in the constructor; IntAlarmType then reports the new
            // value.
            set { _alarm = value; }
        }
        public int IntAlarmType
        {
            get { return _alarm.ToInt(); }
        }

        public bool IsAccepted
        {
            // A missing or non-bool column reads as false.
            get { return getParam<bool>(PROCESSED_FIELD); }
        }

        public string Tags
        {
            // Uses the generic getter, so a missing tags column gives null, not an empty string.
            get { return getParam<string>(TAG_FIELD); }
        }

        public void Change(MessageChangesInfo info)
        {
            throw new NotImplementedException();
        }

        public bool SetCache(IFrameCache cache)
        {
            throw new NotImplementedException();
        }

        public int RedLightTimeInterval
        {
            // 0 when the column is missing or not an int.
            get { return getParam<int>(RED_LIGHT_INTERVAL); }
        }

        public DateTime RedLightTimestamp
        {
            // DateTime.MinValue when the column is missing.
            get { return getParam<DateTime>(RED_LIGHT_TIMESTAMP); }
        }
        /// <summary>
        /// Цвет государственного номера
        /// </summary>
        public int? PlateColor
        {
            get { return null; }
        }

        /// <summary>
        /// Цвет фона государственного номера
        /// </summary>
        public int? PlateBgColor
        {
            get { return null; }
        }

        /// <summary>
        /// Изображение номера
        /// </summary>
        public IImageHolder PlatePlace
        {
            get
            {
                try
                {
                    // Same pattern as Frame, but with no fallback column.
                    Byte[] bytes = getParam<Byte[]>(PLATE_PLACE_FIELD);
                    if (bytes != null)
                        return new ImageHolder(new MemoryStream(bytes));
                }
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                return new ImageHolder();
            }
        }

        /// <summary>
        /// Дополнительное фото Адрес-К
        /// </summary>
        public IImageHolder SecondaryFrame
        {
            get
            {
                try
                {
                    // Same pattern as PlatePlace, reading the secondary frame column.
                    Byte[] bytes = getParam<Byte[]>(FRAME_SECONDARY_FIELD);
                    if (bytes != null)
                        return new ImageHolder(new MemoryStream(bytes));
                }
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                return new ImageHolder();
            }
        }
        /// <summary>
        /// Тип данных государственного номера (Например: СТАНДАРТ, ИП, ТАКСИ)
        /// </summary>
        public string Category
        {
            get 
            {
                try
                {
                    // A missing column yields null, which differs from "" and is passed on to the
                    // lookup; only an empty string skips it.
                    var num = getParam<string>(NUMBER_TYPE_FIELD);
                    if (num != "")
                    {
                        // Looks the type code up in the shared PlateCategories instance; a null
                        // result or any exception ends in an empty string.
                        var pl = PlateCategories.Instance.At(num);
                        if (pl != null)
                            return pl.Category;
                    }
                } 
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Класс опасности груза (Например: 3)
        /// </summary>
        public string HazardClass
        {
            get 
            {
                try
                {
                    var hazClass = string.Empty;
                    if (!string.IsNullOrEmpty(hazClass))
                    {
                        return hazClass;
                    }
                }
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Значение категории груза (Например: ОГНЕОПАСНО)
        /// </summary>
        public string GoodMeaning
        {
            get 
            {
                try
                {
                    var goodMean = string.Empty;
                    if (!string.IsNullOrEmpty(goodMean))
                    {
                        return goodMean;
                    }
                }
                catch (Exception ex)
                {
                    Debug.TraceError(ex.Message);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Уровень жидкости (мм)
        /// </summary>
        public double FluidLevel
        {
            get { return double.MinValue; }
        }

        /// <summary>
        /// Имя камеры (Например: "Камера №1")
        /// </summary>
        public string CameraName
        {
            // The generic getter is used here and in the camera id and vehicle properties below,
            // so each returns null, not an empty string, when its column is missing.
            get { return getParam<string>(CAMERA_NAME_FIELD); }
        }

        /// <summary>
        /// Идентификатор камеры (Например: "0025d904")
        /// </summary>
        public string CameraId
        {
            get { return getParam<string>(CAMERA_ID_FIELD); }
        }

        /// <summary>
        /// Марка ТС
        /// </summary>
        public string VehicleBrand
        {
            get { return getParam<string>(VEHICLE_BRAND_FIELD); }
        }

        /// <summary>
        /// Модель ТС
        /// </summary>
        public string VehicleModel
        {
            get { return getParam<string>(VEHICLE_MODEL_FIELD); }
        }

        /// <summary>
        /// Цвет ТС
        /// </summary>
        public string VehicleColor
        {
            get { return getParam<string>(VEHICLE_COLOR_FIELD); }
        }

        /// <summary>
        /// Тип ТС
        /// </summary>
        public string VehicleType
        {
            get { return getParam<string>(VEHICLE_TYPE_FIELD); }
        }

        /// <summary>
        /// Класс опасности АДР для распознанного ТС (СВВП) (Например: 3)
        /// </summary>
        public string CategoryAdrClass
        {
            get 
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Значение категории опасности АДР для распознанного ТС (СВВП) (Например: ОГНЕОПАСНО)
        /// </summary>
        public string CategoryAdrMeanteng
        {
            get
            {
                return string.Empty;
            }
        }

        public DateTime ChangingTime { get; private set; }

        /// <summary>
        /// A change counts as present when its time differs from DateTime.MinValue, the default
        /// value of the auto-property.
        /// </summary>
        public bool IsChanging { get { return ChangingTime != DateTime.MinValue; } }

        public bool IsErrorChanging { get { return ErrorChangingTime != DateTime.MinValue; } }

        public string GPS
        {
            get { return string.Empty; }
        }

        public string DataFile
        {
            get { return string.Empty; }
        }

        public string ExtDbComment
        {
            get {
                // Parses the db_info text as an XML-serialized DataSet and takes the comment
                // column from the first row of the first table.
                try {
                XmlStringSerializer<System.Data.DataSet> DBinfoSerializer;
                DBinfoSerializer = new XmlStringSerializer<System.Data.DataSet>(getParam(DB_INFO_FIELD));
                System.Data.DataSet dbTable = DBinfoSerializer.Deserialize();

                // Each test guards the next index: no tables, no rows or a DBNull comment leaves
                // the stored value unchanged.
                if (dbTable != null && dbTable.Tables.Count > 0 && dbTable.Tables[0].Rows.Count > 0 && !dbTable.Tables[0].Rows[0].IsNull("comment"))
                    _extDBComment = dbTable.Tables[0].Rows[0]["comment"].ToString();
                }
                catch (Exception ex) { Debug.WriteLine(ex.Message); }


                // Returns the stored field, so an empty or unparsable db_info still returns a
                // comment found on an earlier call, or null if none was found.
                return _extDBComment;
            }
        }

        public DateTime ErrorChangingTime { get; private set; }

        public bool WithoutPlate
        {
            get { return false; }
        }
    }
}
