/*
 * Presents one ITracerMessage to the GUI and to reports, combining it with TracerClientSettings.
 * Simple properties pass message values through, others format time, speed, direction and alarm
 * text, and a few work out colours, gradients and a scaled preview image. The constructor first
 * runs the message through CheckAlarmNotDetected, which may replace an empty alarm before any
 * property reads it. GetFields builds the ordered label/value list for the message from the
 * message itself, the detector resolved through settings, its radar data, and the first database
 * record when the settings ask for it; ExtendedFields adds plate colours after that list. The
 * main, secondary and plate-place images and the preview are read or built on first access and
 * then kept in fields, while every other member reads the message again on each call.
 */
using System;
using System.Collections.Generic;
#region MODEL
using System.Data;
#endregion
#region GUI
using System.Drawing;
using System.Linq;
using System.Windows;
#endregion
#region credits
using DRAREREX.LocalizationForm;
using VehicleTracerCommon.Formatted;
using VehicleTracerCommon.Interfaces;
#endregion
namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// Класс реализует интерфейс IGuiMessage возвращаящий данные сообщения, 
    /// включая вычисление и форматирование его элементов
    /// </summary>
    public sealed class TracerGuiRecordAdapter : IGuiMessage
    {
        #region static fields

        /// <summary>
        /// Градиент тревоги
        /// </summary>
        public static readonly Gradient GRADIENT_ALARM = new Gradient(Color.Salmon, Color.Maroon);

        /// <summary>
        /// Градиент отработанной тревоги
        /// </summary>
        public static readonly Gradient GRADIENT_ACCEPTED = new Gradient(Color.Moccasin, Color.Gold);

        /// <summary>
        /// Градиент отсутствия тревоги
        /// </summary>
        public static readonly Gradient GRADIENT_NOALARM = new Gradient(Color.Snow, Color.Silver);

        /// <summary>
        /// Градиент отсутствия тревоги с комментарием
        /// </summary>
        public static readonly Gradient GRADIENT_COMMENT = new Gradient(Color.PaleGreen, Color.LimeGreen);
        #endregion
        #region static constants
        /// <summary>
        /// Размеры фреймов
        /// </summary>
        public const int PREVIEW_WIDTH = 120, PREVIEW_HEIGHT = 90;

        /// <summary>
        /// Шрифт вставки фреймов
        /// </summary>
        public const string FONT_NAME = "Tahoma";

        /// <summary>
        /// Built once, when the type initialises, by genDefaultPreview. All instances share it, and
        /// Preview also uses it as the marker meaning "no scaled preview built yet".
        /// </summary>
        private static readonly Image DEFAULT_PREVIEW = genDefaultPreview();
        #endregion

        #region fields
        /// <summary>
        /// May be null: members that use it either test for null or fall back, as formatSpeedString
        /// and _detector do.
        /// </summary>
        private TracerClientSettings _settings;
        private ITracerMessage _msg;
        /// <summary>
        /// Starts null and is filled from _msg.Frame by the Image getter on first read.
        /// </summary>
        private IImageHolder _image;
        private IImageHolder _platePlace;
        private IImageHolder _secondaryImage;
        /// <summary>
        /// Starts as the shared default image; Preview swaps in a scaled copy once a main image is
        /// available.
        /// </summary>
        private Image _savePreview = DEFAULT_PREVIEW;
        #endregion

        #region constructors
        /// <summary>
        /// Создание экземпляра класса
        /// </summary>
        /// <param name="msg">Сообщение</param>
        /// <param name="settings">Настройки системы</param>
        public TracerGuiRecordAdapter(ITracerMessage msg, TracerClientSettings settings)
        {
            // Only msg is checked; settings is stored as given.
            if (msg == null) throw new ArgumentNullException();

            // Any alarm replacement is assigned on the passed message object itself, so the
            // caller's message changes too. The same reference is then kept.
            _msg = ChangeMsgParams(msg, settings);
            _settings = settings;
        }

        #endregion

        #region fillers

        /// <summary>
        /// At present this only runs the not-detected check and returns the same message instance.
        /// </summary>
        private ITracerMessage ChangeMsgParams(ITracerMessage msg, TracerClientSettings settings)
        {
            CheckAlarmNotDetected(msg, settings);
            return msg;
        }

        /// <summary>
        /// Происходит посмену тревоги, если таковая является фиктивной и настройками не поддерживается
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="settings"></param>
        private void CheckAlarmNotDetected(ITracerMessage msg, TracerClientSettings settings)
        {
            Alarm alarm = msg.Alarm as Alarm;
            // The replacement happens only when all four hold: the alarm is an Alarm, it is empty,
            // the message has no plate, and AlarmNotDetected is on. The alarm is then rebuilt from
            // the NOT_DETECTED_RECEIVED code.
            if (alarm != null && alarm.IsEmpty && msg.WithoutPlate && settings.AlarmNotDetected)
                msg.Alarm = AlarmFactory.CreateAlarm(new AlarmCreateParams { AlarmCode = (int)AlarmCode.NOT_DETECTED_RECEIVED });
        }
        #endregion
        
        #region explicitly visible from gui

        /// <summary>
        /// Номер автомобиля
        /// </summary>
        public string Plate
        {
            get { return _msg.Plate; }
        }

        /// <summary>
        /// Номер автомобиля принадлежит языку идущему справа - налево
        /// </summary>
        public bool IsPlateRightToLeft
        {
            // Decided by TracerMessageHelper from the plate text; PlateFlowDirection below relies
            // on this.
            get { return TracerMessageHelper.IsRightToLeft(Plate); }
        }

        /// <summary>
        /// Направление потока данных отображения номера из базы
        /// </summary>
        public FlowDirection PlateFlowDirection
        {
            get
            {
                if (!IsPlateRightToLeft)
                    return FlowDirection.LeftToRight;
                else
                    return FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// Время получения сообщения
        /// </summary>
        public string ReceivedTime
        {
            get { return DateTimeFormatted.ToFormattedTime(_msg.ReceivedTime); }
        }

        /// <summary>
        /// Описание тревоги
        /// </summary>
        public string AlarmReason
        {
            get
            {
                // An alarm that is null or not an Alarm gives an empty reason rather than null.
                Alarm alarm = _msg.Alarm as Alarm;
                if (alarm == null) return string.Empty;

                return alarm.Reason;
            }
        }

        /// <summary>
        /// Название детектора, от которого получено сообщение
        /// </summary>
        public string DetectorName
        {
            get
            {
                // Null when no detector resolves. string.Format in ShortInfo prints a null value
                // as empty text.
                if (_detector != null)
                    return _detector.Name;
                else
                    return null;
            }
        }

        
        /// <summary>
        /// Основная фотография
        /// </summary>
        public IImageHolder Image
        {
            get
            {
                // The cached value stays null if the message has no frame, so the next read asks
                // the message again.
                if (_image == null)
                    _image = _msg.Frame;
                return _image;
            }
        }

        /// <summary>
        /// Вторичные фотографии
        /// </summary>
        public IImageHolder SecondaryImage
        {
            get
            {
                if (_secondaryImage == null)
                    _secondaryImage = _msg.SecondaryFrame;
                return _secondaryImage;
            }
        }

        /// <summary>
        /// Поля таблицы данного сообщения,
        /// </summary>
        public IList<OneField> Fields
        {
            // GetFields builds a new list on every read, so changes to the returned list are not
            // kept.
            get { return GetFields(); }
        }

        /// <summary>
        /// Описание поля DB из таблиц, присутствующое в данном сообщении
        /// </summary>
        public DataSet DBInfo
        {
            get
            {
                // Only database alarms carry a DataSet; every other alarm type gives null.
                // GetFields and GetDBInfo both rely on that null.
                AlarmDB dbAlarm = _msg.Alarm as AlarmDB;
                if (dbAlarm == null) return null;
                return dbAlarm.Data;
            }
        }

        /// <summary>
        /// Признак совпадении номера автомобиля со ссылкой их таблицы в базе
        /// </summary>
        public bool IsDBActive
        {
            get
            {
                AlarmDB dbAlarm = _msg.Alarm as AlarmDB;
                if (dbAlarm == null) return false;
                return dbAlarm.IsActive;
            }
        }

        /// <summary>
        /// Название таблицы, совпадение автомобиля с номером в которой привело появлению данного сообщения
        /// </summary>
        public string DBName
        {
            get
            {
                AlarmDB dbAlarm = _msg.Alarm as AlarmDB;
                if (dbAlarm == null) return string.Empty;
                return dbAlarm.DBName;
            }
        }

        /// <summary>
        /// Цвет фона таблицы, совпадение автомобиля с номером в которой привело появлению данного сообщения
        /// </summary>
        public int? DbColor
        {
            get
            {
                // Takes the first configured search database whose Name equals DBName. With no
                // match, DefaultBackground is returned; for a non-database alarm DBName is empty,
                // so this is the fallback unless a base has an empty name.
                SearchDatabase SearchBase = _settings.Bases.Values.FirstOrDefault(o => (o.Name == DBName));
                if (SearchBase != null)
                    return SearchBase.BackgrounColor;
                return _settings.DefaultBackground;
            }
        }

        /// <summary>
        /// Шрифт, которым отображается найденные в таблице номера
        /// </summary>
        public string FontNumber
        {
            get { return _settings.FontNumber; }
        }
        
        /// <summary>
        /// Размер шрифта, которым отображается найденные в таблице номера
        /// </summary>
        public double SizeNumber
        {
            get { return _settings.SizeNumber; }
        }

        /// <summary>
        /// код тревоги
        /// </summary>
        public int AlarmType
        {
            get 
            { 
                Alarm alarm = _msg.Alarm as Alarm;
                // When the alarm is not an Alarm, the code comes from whatever alarm the factory
                // creates for null parameters.
                if (alarm == null) return AlarmFactory.CreateAlarm(null).ToInt();
                return alarm.ToInt();
            }
        }
        
        /// <summary>
        /// Комментарии к сообщению, пользователя
        /// </summary>
        public string Comments
        {
            get { return _msg.Comments; }
        }

        /// <summary>
        /// Заголовок комментария разделяющий комментарии пользователей
        /// </summary>
        public string CommentsHeader
        {
            get
            {
                // Uses the current clock, not the message time, so every read gives a new stamp.
                // The layout is dd-MM-yyyy HH:mm:ss, then ". " and the user name when one is set,
                // then a colon and a line break.
                string commentsHeader = string.Format("{0:dd-MM-yyyy HH:mm:ss}", DateTime.Now);

                if (_settings != null && !string.IsNullOrEmpty(_settings.UserName))
                    commentsHeader += string.Format(". {0}", _settings.UserName);

                return commentsHeader + ":" + Environment.NewLine;
            }
        }

        /// <summary>
        /// Признак тревоги
        /// </summary>
        public bool IsAlarmed
        {
            // True for any non-empty alarm, whatever its concrete type.
            get { return !_msg.Alarm.IsEmpty; }
        }

        /// <summary>
        /// Признак отработки тревоги
        /// </summary>
        public bool IsAccepted
        {
            get { return _msg.IsAccepted; }
        }

        /// <summary>
        /// Краткое описание сообщения (детектор, автомобиль, время)
        /// </summary>
        public string Summary
        {
            get { return this.ToString(); }
        }

        /// <summary>
        /// Краткое описание сообщения (время, детектор)
        /// </summary>
        public string ShortInfo
        {
            get
            {
                // Reads the time, then the detector name; a missing detector leaves text that ends
                // in ". ".
                return string.Format("{0}. {1}", ReceivedTime, DetectorName);
            }
        }

        /// <summary>
        /// Направление движения
        /// </summary>
        public string Direction
        {
            get
            {
                // An absent direction gives an empty string rather than null.
                IOption dir = _msg.Direction;
                if (dir == null) return string.Empty;
                return dir.ToString();
            }
        }

        /// <summary>
        /// Изображение локализованной области номера
        /// </summary>
        public IImageHolder PlatePlace
        {
            get 
            {
                if (_platePlace == null)
                    _platePlace = _msg.PlatePlace;
                return _platePlace;
            }
        }

        /// <summary>
        /// Категория, прочитанная по номеру
        /// </summary>
        public string Category
        {
            get { return _msg.Category; }
        }

        public string CategoryAdrClass
        {
            get { return _msg.CategoryAdrClass; }
        }

        public string CategoryAdrMeanteng
        {
            get { return _msg.CategoryAdrMeanteng; }
        }

        public string HazardClass
        {
            get { return _msg.HazardClass; }
        }
        public string GoodMeaning
        {
            get { return _msg.GoodMeaning; }
        }

        /// <summary>
        /// Полное имя итогового файла, записанного на диск
        /// </summary>
        public string DataFile
        {
            get { return _msg.DataFile; }
        }

        #region VEHICLE PROPERTIES

        /// <summary>
        /// Марка машины
        /// </summary>
        public string VehicleBrand
        {
            get { return _msg.VehicleBrand; }
        }

        /// <summary>
        /// Модель машины
        /// </summary>
        public string VehicleModel
        {
            get { return _msg.VehicleModel; }
        }

        /// <summary>
        /// Цвет машины
        /// </summary>
        public string VehicleColor
        {
            get { return _msg.VehicleColor; }
        }

        /// <summary>
        /// Тип машины
        /// </summary>
        public string VehicleType
        {
            get { return _msg.VehicleType; }
        }

        #endregion

        /// <summary>
        /// Камера привязанная к детектору
        /// </summary>
        public string CameraName
        {
            get { return _msg.CameraName; }
        }

        /// <summary>
        /// Возвращает оригинальное сообщение, из которого формируется данный объект
        /// </summary>
        public ITracerMessage Message
        {
            get { return _msg; }
        }

        /// <summary>
        /// Установленная скорость
        /// </summary>
        public string AllowedSpeedString
        {
            get { return formatSpeedString(_msg.SpeedLimit); }
        }

        /// <summary>
        /// Фиксированная скорость
        /// </summary>
        public string SpeedString
        {
            get
            {
                // A speed of zero means none was measured, so it shows as empty text and not as
                // "0".
                if (_msg.Speed != 0)
                    return formatSpeedString(_msg.Speed);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Номер автомобиля и его скорость
        /// </summary>
        public string PlateAndSpeed
        {
            get
            {
                string plateString;
                string speedString = string.Empty;

                // Without a plate the result is just SpeedString, which may be empty. With a plate
                // and a speed it is the plate, a space, then the speed in brackets. With a plate
                // and no speed the plate is followed by a trailing space.
                if (!string.IsNullOrEmpty(_msg.Plate))
                    plateString = _msg.Plate;
                else
                    return SpeedString;

                if (_msg.Speed != 0)
                    speedString = string.Format("({0})", SpeedString);

                return string.Format("{0} {1}", plateString, speedString);
            }
        }

        /// <summary>
        /// Высость превышения скорости
        /// </summary>
        public string ExceedingSpeedString
        {
            get { return formatSpeedString(_msg.SpeedExceeding); }
        }

        /// <summary>
        /// Строка представления достоверности прочитанного номера
        /// </summary>
        public string ValidityString
        {
            // The number is printed with a spaced percent sign, for example 87 gives "87 %".
            get { return string.Format("{0} %", _msg.Validity); }
        }

        /// <summary>
        /// Градиент, которым закрашивается описательная область данного сообщения в списке событий
        /// </summary>
        public Gradient AlarmGradient
        {
            get
            {
                // An alarm not yet accepted gets the alarm gradient, an accepted one the accepted
                // gradient, and anything with no alarm the no-alarm gradient.
                if (this.IsAlarmed)
                {
                    if (!this.Message.IsAccepted)
                        return GRADIENT_ALARM;
                    else
                        return GRADIENT_ACCEPTED;
                }
                else
                    return GRADIENT_NOALARM;

                
            }
        }

        /// <summary>
        /// Фрем в представлении, который выводится в показе уведомлений
        /// </summary>
        public Image Preview
        {
            get
            {
                // The casts make this a reference check against the shared default. While no main
                // image exists the default is returned and building is tried again on the next
                // read.
                if ((object)_savePreview == (object)DEFAULT_PREVIEW)
                {
                    var mainImage = Image != null ? Image.Image : null;

                    if (mainImage != null)
                    {
                        // The Bitmap constructor scales the main image to the size getPreviewSize
                        // works out, and this copy is kept for later reads.
                        _savePreview = new Bitmap(
                            mainImage,
                            getPreviewSize(mainImage.Size));
                    }
                }
                return _savePreview;
            }
        }

        /// <summary>
        /// Краткое описание сообщения, состоящее из свойств данного экземпляра класса 
        /// </summary>
        /// <returns>Краткое описание сообщения</returns>
        public override string ToString()
        {
            string summary = string.Empty;

            // No separator goes in while summary is still empty, so a null or empty first entry
            // causes no leading line break. For example, a null detector name makes the summary
            // start with the time.
            foreach (string infoString in ContentStrings)
            {
                if (summary != string.Empty)
                    summary += Environment.NewLine;

                summary += infoString;
            }

            return summary;
        }
        #endregion

        #region fields formatting

        /// <summary>
        /// The order of entries is the display order. The detector line comes first and is added
        /// even when its value is null, and the alarm time is always included. Most other entries
        /// appear only when their value is present or positive.
        /// </summary>
        public List<OneField> GetFields()
        {
            List<OneField> fields = new List<OneField>();
            fields.Add(new OneField(TracerResource.DetectorString, DetectorName));

            if (!string.IsNullOrEmpty(_msg.Country))
            {
                // A new Countries lookup is made on each call. An unknown code shows the NoCountry
                // text, and a known region is added after the country name with ": ".
                Country country = new Countries()[_msg.Country];
                string countryName;

                if (country != null)
                {
                    countryName = country.Name;
                    Interfaces.Region region = country[_msg.Region];

                    if (region != null)
                        countryName = countryName + ": " + region.Name;

                }
                else
                    countryName = TracerResource.NoCountry;

                fields.Add(new OneField(TracerResource.CountryString, countryName));
            }

            // Read once into a local variable, because each read of _detector resolves the
            // detector again through settings.
            IDetector detector = _detector;
            if (detector != null)
            {
                IRadarSetting radar = detector.Radar;
                if (radar != null)
                {
                    if (!string.IsNullOrEmpty(radar.Address))
                        fields.Add(new OneField(TracerResource.AddressString, radar.Address));

                    if (!string.IsNullOrEmpty(radar.Serial))
                        fields.Add(new OneField(TracerResource.SerialString, radar.Serial));

                    if (!string.IsNullOrEmpty(radar.Certificate))
                        fields.Add(new OneField(TracerResource.CertificateString, radar.Certificate));

                    // The expiry date is added only when the radar reports that validation is
                    // expiring.
                    if (radar.IsValidationExpiring)
                        fields.Add(new OneField(TracerResource.ExpiringString, radar.ValidationExpiring.ToShortDateString()));
                }
            }

            
            fields.Add(new OneField(TracerResource.AlarmTimeString, ReceivedTime));
            
            if (!string.IsNullOrEmpty(SpeedString))
                fields.Add(new OneField(TracerResource.SpeedString, SpeedString));
            
            // Speed over the limit is shown only under a positive limit, so a speed over with no
            // limit is never listed.
            if (_msg.SpeedLimit > 0)
            {
                fields.Add(new OneField(TracerResource.SpeedLimitString, AllowedSpeedString));
                if (_msg.SpeedExceeding > 0)
                    fields.Add(new OneField(TracerResource.ExceedingSpeedString, ExceedingSpeedString));
            }

            if (_msg.Validity > 0)
                fields.Add(new OneField(TracerResource.ValidityString, ValidityString));

            // A negative level means no reading. The fraction is turned into a whole percent with
            // Math.Round, which rounds halves to even: 0.456 gives 46, and 0.125 gives 12.5 and
            // then 12.
            if (_msg.FluidLevel >= 0)
                fields.Add(new OneField(TracerResource.FluidLevel, string.Format("{0} %", (int) Math.Round((_msg.FluidLevel*100)))));

            IOption dir = _msg.Direction;
            if (dir != null)
                fields.Add(new OneField(TracerResource.DirectionString, dir.ToString()));

            Alarm alarm = _msg.Alarm as Alarm;
            if (alarm != null && !alarm.IsEmpty)
                fields.Add(new OneField(TracerResource.ReasonString, alarm.Reason));

            // All three region entries are skipped when settings are missing or NoRegion is set.
            if (_settings != null && !_settings.NoRegion)
            {
                if (!string.IsNullOrEmpty(_msg.Region))
                {
                    fields.Add(new OneField(TracerResource.RegionString, _msg.Region));
                }
                if (!string.IsNullOrEmpty(_msg.PlateRegion))
                {
                    fields.Add(new OneField(TracerResource.RegionTextString, _msg.PlateRegion));
                }
                if (!string.IsNullOrEmpty(_msg.PlateRegionText))
                {
                    fields.Add(new OneField(TracerResource.DecodeRegionString, _msg.PlateRegionText));
                }
            }
            
            if (!string.IsNullOrEmpty(_msg.Category))
                fields.Add(new OneField(TracerResource.CategoryTextString, _msg.Category));

            //ADR
            if (!string.IsNullOrEmpty(_msg.CategoryAdrClass))
                fields.Add(new OneField(TracerResource.CategoryAdrClassTextString, _msg.CategoryAdrClass));
            if (!string.IsNullOrEmpty(_msg.CategoryAdrMeanteng))
                fields.Add(new OneField(TracerResource.CategoryAdrMeantengTextString, _msg.CategoryAdrMeanteng));
            if (!string.IsNullOrEmpty(_msg.HazardClass))
                fields.Add(new OneField(TracerResource.HazardClassString, _msg.HazardClass));
            if (!string.IsNullOrEmpty(_msg.GoodMeaning))
                fields.Add(new OneField(TracerResource.GoodMeaningString, _msg.GoodMeaning));
            //ADR

            if (!string.IsNullOrEmpty(_msg.CameraName))
                fields.Add(new OneField(TracerResource.CameraNameString, _msg.CameraName));

            // Showing the file also depends on the static MySettings flag, not on this instance's
            // settings.
            if (!string.IsNullOrEmpty(_msg.DataFile) && MySettings.IsShowDataFile)
                fields.Add(new OneField(TracerResource.DataFileString, _msg.DataFile));

            #region VEHICLE FIELDS

            if (!string.IsNullOrEmpty(_msg.VehicleBrand))
                fields.Add(new OneField(TracerResource.VehicleBrandString, _msg.VehicleBrand));

            if (!string.IsNullOrEmpty(_msg.VehicleModel))
                fields.Add(new OneField(TracerResource.VehicleModelString, _msg.VehicleModel));

            if (!string.IsNullOrEmpty(_msg.VehicleColor))
                fields.Add(new OneField(TracerResource.VehicleColorString, _msg.VehicleColor));

            if (!string.IsNullOrEmpty(_msg.VehicleType))
                fields.Add(new OneField(TracerResource.VehicleTypeString, _msg.VehicleType));

            #endregion

            #region GPS

            if (!string.IsNullOrEmpty(_msg.GPS))
                fields.Add(new OneField(TracerResource.GPSString, _msg.GPS));


            #endregion

            // Database fields are added only for a non-empty alarm with data when FieldsExDB is
            // on. Passing true limits them to the first record, so no record headings are added.
            if (_settings != null && alarm != null && _settings.FieldsExDB && !alarm.IsEmpty && DBInfo != null)
            {
                fields.AddRange(GetDBInfo(true));
            }


            return fields;
        }

        /// <summary>
        /// A null colour adds nothing; otherwise an ExtendedField carries the colour value instead
        /// of text.
        /// </summary>
        private void addColor(List<OneField> fields, int? color, string label)
        {
            if (color != null)
                fields.Add(new ExtendedField(label, color, null));
        }

        /// <summary>
        /// Возвращает список полей, заполенных модифицированными ячейками.
        /// </summary>
        public IList<OneField> ExtendedFields
        {
            get
            {
                List<OneField> fields = GetFields();
                // The plate background colour goes first and the plate colour second, both after
                // every regular field.
                addColor(fields, _msg.PlateBgColor, TracerResource.PlateBgColorString);
                addColor(fields, _msg.PlateColor, TracerResource.PlateColorString);
                return fields;
            }
        }

        public List<OneField> GetDBInfo(bool firstOnly)
        {
            // Gives null rather than an empty list when the alarm has no data. Only the first
            // table of the data set is read, so it must hold at least one.
            DataSet dataSet = DBInfo;
            if (dataSet == null)
                return null;
            

            List<OneField> fields = new List<OneField>();
            DataTable table = dataSet.Tables[0];

            // firstOnly caps the count at 1, or 0 for an empty table. For example, 3 rows give 3
            // without the flag and 1 with it.
            var count = (firstOnly) ? Math.Min(1, table.Rows.Count) : table.Rows.Count;

            for (int i = 0; i < count; i++)
            {
                // When more than one record is listed, each gets a numbered "record N" heading and
                // a blank spacer before its columns, plus a blank after them. A single record has
                // no separators.
                if (count > 1)
                {
                    fields.Add(new OneField(string.Empty, string.Format("{0} {1}", TracerResource.DB_record, i + 1)));
                    fields.Add(new OneField("", " "));
                }

                foreach (DataColumn column in table.Columns)
                {
                    // Boolean cells show as the localized Yes or No. Other cells use ToString, so
                    // a database null shows as an empty string.
                    if (table.Rows[i][column] is bool)
                    {
                        bool value = (bool)table.Rows[i][column];
                        fields.Add(new OneField(column.Caption, value ? TracerResource.Yes : TracerResource.No));
                    }
                    else
                        fields.Add(new OneField(column.Caption, table.Rows[i][column].ToString()));
                }

                if (count > 1)
                    fields.Add(new OneField("", " "));
            }
            return fields;
        }
        
        /// <summary>
        /// Массив строк, описывающий содержимое сообщения
        /// </summary>
        public string[] ContentStrings
        {
            get
            {
                // Always three entries, in the order detector, time, reason; the detector name may
                // be null.
                return new string[]{
                DetectorName, 
                DateTimeFormatted.ToFormattedTime(_msg.ReceivedTime),
                AlarmReason   
            };
            }
        }
       
        public bool IsChanging
        {
            get { return _msg.IsChanging; }
        }

        public bool IsErrorChanging
        {
            get { return _msg.IsErrorChanging; }
        }

        #endregion

        /// <summary>
        /// Осуществялет локализацию.
        /// </summary>
        public static void Localize()
        {
            // Applies the current UI language to the shared TracerResource strings. This changes
            // captions for every instance and for everything built afterwards.
            UILocalizer.Get().LocalizeResource(typeof(TracerResource));
        }

        private IDetector _detector
        {
            get
            {
                // Without settings, or when the message has no detector, the message's own
                // detector is used. Otherwise the detector is looked up again by id in settings,
                // and that result may differ from the message's object or be null.
                IDetector detector = _msg.Detector;
                if (_settings == null || detector == null)
                    return detector;
                return _settings.GetDetector(detector.Id);
            }
        }

        private string formatSpeedString(double speed)
        {
            // Missing settings mean the speed is not formatted in miles per hour.
            return SpeedFormatter.Format(speed, _settings != null && _settings.SpeedUnitsMPH);
        }

        /// <summary>
        /// Draws the placeholder as a gray 120×90 bitmap with the no-picture text centred in white
        /// 11-point Tahoma.
        /// </summary>
        private static Image genDefaultPreview()
        {
            Bitmap preview = new Bitmap(
                PREVIEW_WIDTH, PREVIEW_HEIGHT);

            Graphics graph = Graphics.FromImage(preview);

            RectangleF previewRect = new Rectangle(
                0, 0,
                PREVIEW_WIDTH,
                PREVIEW_HEIGHT);
            
            graph.FillRectangle(Brushes.Gray, previewRect);

            StringFormat format = new StringFormat();
            
            // Centring both ways puts the text in the middle of the rectangle.
            format.Alignment = format.LineAlignment = StringAlignment.Center;

            Font font = new Font(FONT_NAME, 11);

            graph.DrawString(TracerResource.NoPictureString, font, Brushes.White, previewRect, format);

            return preview;
        }

        /// <summary>
        /// Возвращает размер фрейма с учетом его пропорций (ширина / высота)
        /// </summary>
        /// <param name="size0"></param>
        /// <returns>новый размер изображения для превью</returns>
        private static System.Drawing.Size getPreviewSize(System.Drawing.Size size0)
        {
            // осуществляем масштабирвоание исходным размером изображения
            double xRate = (double)PREVIEW_WIDTH / size0.Width;
            // Using the smaller ratio keeps the aspect ratio and fits inside 120×90. For example,
            // 1920×1080 gives ratios 0.0625 and 0.083, so it uses 0.0625 and gets 120×67.5.
            // Convert.ToInt32 rounds that half to even, giving 120×68.
            double yRate = (double)PREVIEW_HEIGHT / size0.Height;

            // получаем минимальное, чтобы получить скалированный размер изображения схожий с целевым размером
            double rate = Math.Min(xRate, yRate);

            // производим масштабирование размеров изображения
            return new System.Drawing.Size(Convert.ToInt32(rate * size0.Width),
                Convert.ToInt32(rate * size0.Height));
        }

    }
}
