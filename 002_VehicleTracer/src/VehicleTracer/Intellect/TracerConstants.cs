namespace VehicleTracer.Intellect
{
    /*
    * Содержит перечень констант Vehicle Tracer'a.
    */
    internal static class TracerConstants
    {
        /*
        * Содержит константы параметров запросов опроса устройств от клиента
        */
        #region Входные запросы

        /*
         * Команда сообщения о номере
         */
        public const string NUMBER_ACTION = "NUMBER_DETECTED";

        /*
         * Команда сообщения о поиска в базе.
         */
        public const string BASE_ACTION = "SEARCH_RESULT_XML";

        /*
         * Команда сообщения о нажатии кнопки на принятие решения.
         */
        public const string ACCEPT_ACTION = "PROCESS_EVENT";

        /*
         * Команда сообщения о принятии ручного решения
         */
        public const string MANUAL_ACTION = "MANUAL_EVENT";
        
        /*
         * Команда коментария к данному событию
         */
        public const string COMMENT_ACTION = "SET_EVENT_COMMENT";

        /*
         * Команда запуска чтения вручную
         */
        public const string LISTEN_PLATES_ACTION = "START_PLATE";
        #endregion Входные запросы

        /*
        * Содержит константы параметров ответных запросов от сервера
        */
        #region Ответные запросы
        /*
         * Команда принятия решения
         */
        public const string ACCEPT_ACTION_UNSWER = "PROCESS_EVENT_CHANGED";
        
        /*
         * Команда принятия рещения занято
         */
        public const string PREPARE_ACTION_UNSWER = "PROCESS_EVENT_PREPARE";

        /*
         * Команда ошибки принятия решения
         */
        public const string ERROR_ACTION_UNSWER = "PROCESS_EVENT_ERROR";

        /*
         * Команда ручного принятия решения
         */
        public const string MANUAL_ACTION_UNSWER = "MANUAL_EVENT_CHANGED";

        /*
         * Команда установки кометария
         */
        public const string COMMENT_ACTION_UNSWER = "SET_EVENT_COMMENT_CHANGED";

        #endregion Ответные запросы

        /*
         * Содержит константы обновления конфигурации от сервера
         */
        #region Обновление конфигурации

        /*
         * Команда обновления детектора
         */
        public const string UPDATE_DETECTOR_ACTION = "UPDATE_ULPR";

        /*
         * Команда обновления видеокамеры
         */
        public const string UPDATE_CAM_ACTION = "UPDATE_CAM";

        /*
         * Команда обновления радара
         */
        public const string UPDATE_RADAR_ACTION = "UPDATE_RADAR";
        #endregion Обновление конфигурации

        #region Команды устрйств

        /*
         * Команда состояния
         */
        public const string STATUS_ACTION = "STATUS";

        #endregion 
        #region Параметры устрйств
        /*
         * Команда ошибок
         */
        public const string DBERROR_ACTION = "ERROR";

        /*
         * Тип LPR базы 
         */
        public const string LPRDBTYPE = "LPRDB";
        #endregion
        #region Параметры запросов
        /*
         * Тип объекта
         */
        public const string SOURCE_TYPE = "source_type";

        /*
         * Идентификатор объекта
         */
        public const string SOURCE_ID = "source_id";

        /*
         * Глобальный идентификатор объекта
         */
        public const string SOURCE_GUID_PARAM = "source_guid";

        /*
        * Глобальный идентификатор объекта
        */
        public const string GUID_PARAM = "guid";

        /* 
         * Идентификатор дней прав
         */
        public const string RIGHT_ID_PARAM = "right_id";

        /*
         * Глобальный идентификатор родительского объекта
         */
        public const string PARENT_GUID_PARAM = "plate_guid";

        /*
         * Номер ТС в юникодной кодировке
         */
        public const string UNICODE_PLATE_PARAM = "unicode_plate";

        /*
         * Код страны
         */
        public const string COUNTRY_PARAM = "country_code";

        /*
         * Идентификатор страны, которой принадлежит рамка
         */
        public const string COUNTRY_REGION_PARAM = "country_region_code";

        /*
         * Код региона, которому принадлежит рамка 
         */
        public const string PLATE_REGION_PARAM = "plate_region_code";

        /*
         * Текст регионального идентификатора
         */
        public const string REGION_TEXT_PARAM = "region_text";

        /*
        * Скорость ТС
        */
        public const string SPEED_PARAM = "speed";
        
        /*
        * Ограничение скорости
        */
        public const string SPEED_LIMIT_PARAM = "limit_speed";

        /*
         * Достоверность распознавания
         */
        public const string VALIDITY_PARAM = "confidence";

        /*
         * Направление движения
         */
        public const string DIRECTION_PARAM = "direction";

        /*
         * Единица измерения скорости 
         */
        public const string SPEED_UNITS_PARAM = "speed_units";

        /*
         * Блокировка UI трейсера
         */
        public const string UI_DISABLED_PARAM = "rightsNoControl";

        /// <summary>
        /// Values in this class are literal protocol strings. Casing varies between keys
        /// (StoreCount, BASES, source_id) and must be kept exactly as written. Change a value only
        /// together with the other side.
        /// </summary>
        public const string NO_FRAMES_PARAM = "no_frames";

        public const string NO_ALARMS_PARAM = "no_alarms";

        /// <summary>
        /// The value is "single_window", shorter than the constant name, so search by value when
        /// tracing its use.
        /// </summary>
        public const string SINGLE_ADDITIONAL_WINDOW_PARAM = "single_window";

        public const string NO_REGION = "no_region";

        /*
        * Нет отправление алармов (тревог)
        */
        public const string ALARM_NOT_DETECTED = "alarm_not_detected";

        /*
        * Сразу обновлять поля базы внешней
        */
        public const string FIELDS_EX_DB = "fields_ex_db";

        /*
         * Скорость превышена
         */
        public const string SPEED_EXCEEDED_PARAM = "reason";

        /*
         * Содержит ХМЛ
         */
        public const string XML_PARAM = "xml_result";

        /*
        * Возвращает кадры
        */
        public const string IMAGE_PARAM = "image";

        /*
         * Идентификатор детектора
         */
        public const string DETECTOR_PARAM = "detector_id";

        /*
         * Имя детектора
         */
        public const string DETECTOR_NAME_PARAM = "detector_name";

        /*
        * Идентификатор базы
        */
        public const string BASE_PARAM = "base_id";

        /*
         * Количество сохраняемых событий
         */                   
        public const string STORE_COUNT_PARAM = "StoreCount";

        /*
         * Звуковой сигнал при превышении скорости
         */
        public const string SPEED_SOUND_PARAM = "SpeedSound";

        /*
         * Звуковой сигнал при проезде запрещающего сигнала светофора
         */
        public const string RED_LIGHT_SOUND_PARAM = "red_light_sound";

        /*
         * Звуковой сигнал при проезде по встречной полосе
         */
        public const string ONCOMING_LANE_SOUND_PARAM = "oncoming_lane_sound";

        /*
         * Звуковой сигнал при остановке ТС за стоп линией
         */
        public const string BEHIND_STOP_LINE_SOUND_PARAM = "behind_stop_line_sound";

        /*
         * Звуковой сигнал при остановке ТС за стоп-линией
         */
        public const string BEHIND_STOP_CROSSWALK_SOUND_PARAM = "behind_stop_crosswalk";

        /*
         * Звуковой сигнал при проезде (или остановке) на разметку запрещающую стоянку
         */
        public const string PARKING_ALARM_SOUND_PARAM = "parking_alarm";

        /// <summary>
        /// Sound-setting key for markup violations. Like PARKING_ALARM_SOUND_PARAM, its value has
        /// no _sound suffix.
        /// </summary>
        public const string VIOLATION_MARKUP_ALARM_SOUND_PARAM = "violation_markup_alarm";

        /*
         * Параметр передачи информация о базах данных
         */
        public const string BASES_PARAM = "BASES";

        /*
         * Разрешение на редактирование базы сервера?
         */
        public const string EDITABLE_BASES_PARAM = "EDITABLE_BASES";

        /*
         * Выбранные базы данных
         */
        public const string SELECTED_BASES_PARAM = "selected_bases";

        /*
         * Команда обновления детекторов
         */
        public const string ALL_DETECTORS_PARAM = "ULPR";

        /*
         * Содержит информацию о наборе прав
         */
        public const string RIGHTS_PARAM = "RIGHTS";
        
        /*
         * Содержит информацию о персонале
         */
        public const string PERSON_PARAM = "PERSON";

        /*
        * Содержит информацию о детекторах
        */
        public const string DETECTORS_PARAM = "DETECTORS";

        /*
         * Идентификатор объекта
         */
        public const string ID_PARAM = "id";
        
        /*
        * Звуковой сигнал
        */
        public const string SOUND_PARAM = "sound";

        /*
        * IP адрес процесса ядра, инициирующего данное событие
        */
        public const string IP_PARAM = "core_ip_address";

        /*
         * IP адрес клиента
         */
        public const string IP_ADDRESS = "ip_address";

        /*
        * Все права
        */
        public const string ALL_RIGHTS = "all_rights";
        /*
        * Идентификатор события
        */
        public const string EVENT_ID_PARAM = "event_id";

        /*
         * Время обработки события
         */
        public const string PROCESSING_TIME_PARAM = "processing_time";

        /*
         * Комментарий
         */
        public const string COMMENTS_PARAM = "comment";

        /*
         * Идентификатор оператора
         */
        public const string USER_ID_PARAM = "operator_guid";

        /*
         * Имя оператора
         */
        public const string USER_NAME_PARAM = "operator_name";

        /*
        * Адрес контроллера
        */
        public const string ADDRESS_PARAM = "radar_address";

        /*
         * Серийный номер контроллера измерителя скорости
         */
        public const string SERIAL_PARAM = "radar_identificator";

        /*
         * Сертификат
         */
        public const string CERTIFICATE_PARAM = "radar_certification";

        /*
         * Время действия сертификата
         */
        public const string EXPIRING_PARAM = "radar_valid_thru";

        /*
         * Содержит информацию о связанном мониторе модуля управления
         */
        public const string CONTROL_MONITOR_PARAM = "monitorctrl_id";

        /// <summary>
        /// Shares the _an ending with MONITOR_AN_OBJECT, so keep the exact spelling.
        /// </summary>
        public const string MONITOR_DISPLAY_AN = "monitor_display_an";

        /*
         * Содержит информацию о состоянии данной камеры - ведомая или ведущая
         */
        public const string PARENT_SLAVE_PARAM = "parent_slave";

        /*
         * Содержет информацию о дата и времени события
         */        
        public const string DATE_TIME_PARAM = "datetime";

        /// <summary>
        /// The detector camera key is the bare "cam", not CAMERA_ID_PARAM's "cam_id". The two are
        /// not interchangeable.
        /// </summary>
        public const string DETECTOR_CAM_ID_PARAM = "cam";
        
        public const string SECOND_CAM_ID_PARAM = "cam_teplovisor";
        
        /// <summary>
        /// Key for a detector's slave cameras. Compare PARENT_SLAVE_PARAM, which holds a camera's
        /// own role.
        /// </summary>
        public const string INTLAB_SLAVE_CAMS = "intlab_slave_cams";

        /// <summary>
        /// Links a detector to a radar. The radar's own fields use the radar_ prefix, for example
        /// ADDRESS_PARAM.
        /// </summary>
        public const string DETECTOR_RADAR_ID_PARAM = "radar_id";

        /*
        * Содержит информацию о статусе ошибки
        */
        public const string HAS_ERROR_PARAM = "have_error";

        /*
        * Содержит информацию об описании ошибки
        */
        public const string ERROR_DESCRIPTION_PARAM = "error_description";

        /*
        * Содержит код ошибкии
        */
        public const string ERROR_CODE_PARAM = "error_code";

        /*
        * Содержит информацию об описании ошибки
        */
        public const string DB_ERROR_DESCRIPTION_PARAM = "message";
        
        /*
        * Содержит код ошибкии
        */
        public const string DB_SQL_PARAM = "sql";

        /*
         * Идентифиактор сервера ведомого
         */
        public const string SLAVE_PARAM = "slave_id";

        /// <summary>
        /// Differs from SLAVE_PARAM only by the leading double underscore, so the two must not be
        /// confused.
        /// </summary>
        public const string CURRENT_SLAVE_PARAM = "__slave_id";

        /*
         * Время и дата события
         */
        public const string DATE_PARAM = "date";

        /*
         * Время события
         */
        public const string TIME_PARAM = "time";

        /*
        * Есть ли тревога
        */
        public const string IS_ALARM_PARAM = "is_alarm";

        /*
         *  Содержит имя компьютера
         */
        public const string COMPUTER_NAME_PARAM = "computer_name";

        /*
         * Содержит строку подключения к БД
         */
        public const string CONNECTION_STRING_PARAM = "connection_string";
        /*
         * IP адрес REST сервера
         */
        public const string REST_IP_PARAM = "rest_ip";

        /*
         * Port REST сервера
         */
        public const string REST_PORT_PARAM = "rest_port";

        /// <summary>
        /// Event type key, separate from SOURCE_TYPE, which carries the object type.
        /// </summary>
        public const string EVENT_TYPE_PARAM = "event_type";

        public const string WITHOUT_PLATE_PARAM = "without_plate";

        /*
         * Содержит код цвета символов регистрационного номера транспортного средства
         */
        public const string PLATE_COLOR_PARAM = "color";

        /*
         * Содержит код цвета фона регистрационной номерной рамки
         */
        public const string PLATE_BGCOLOR_PARAM = "bkcolor";
        /*
        * Содержит координату левой границы регистрационной номерной рамки
        */
        public const string PLATE_LEFT_PARAM = "plate_left";

        /*
         * Содержит координату правой границы регистрационной номерной рамки
         */
        public const string PLATE_RIGHT_PARAM = "plate_right";

        /*
         * Содержит координату верхней границы регитсрационной номерной рамки
         */
        public const string PLATE_TOP_PARAM = "plate_top";

        /*
         * Содержит координату нижней границы регистрационной номерной рамки
         */
        public const string PLATE_BOTTOM_PARAM = "plate_bottom";

        /*
         * Содержит информацию в формате Base64 о наборе байт изображения 
         * регистрационной номерной рамки транспортного средства со снимка с камеры
         */
         public const string PLATE_IMAGE = "plate_image";

        /// <summary>
        /// The ADR class and meaning keys extend "category" with a suffix, so a prefix match on
        /// "category" would catch all three.
        /// </summary>
        public const string PLATE_CATEGORY_PARAM = "category";
        
        public const string PLATE_CATEGORY_ADR_CLASS_PARAM = "category_adr_class";
        
        public const string PLATE_CATEGORY_ADR_MEANING_PARAM = "category_adr_meaning";
        
        /// <summary>
        /// The value "bgcolor" differs by one letter from PLATE_BGCOLOR_PARAM's "bkcolor". These
        /// are two separate keys.
        /// </summary>
        public const string LPRDB_BGCOLOR_PARAM = "bgcolor";
        
        /// <summary>
        /// Close in name to the category_adr_ keys above but a different string, and neither
        /// replaces the other.
        /// </summary>
        public const string HAZARD_CLASS_PARAM = "hazard_class";
        
        public const string GOOD_MEANING_PARAM = "good_meaning";
        
        public const string DATAFILE_PARAM = "datafile";

        public const string CAMERA_NAME_PARAM = "cam_name";

        /// <summary>
        /// cam_id and cam_name are separate from the detector's bare "cam" key.
        /// </summary>
        public const string CAMERA_ID_PARAM = "cam_id";

        public const string TABLE = "table";

        #endregion Параметры запросов

        /// <summary>
        /// Object type of the tracer client itself. Detectors use DETECTOR_OBJ_TYPE.
        /// </summary>
        public const string OBJ_TYPE = "VEHICLE_TRACER";
 

        public const string PING_KEEPALIVE_ACTION = "PING_KEEPALIVE";

        /// <summary>
        /// Same string as ALL_DETECTORS_PARAM. UPDATE_DETECTOR_ACTION is "UPDATE_" followed by this
        /// value.
        /// </summary>
        public const string DETECTOR_OBJ_TYPE = "ULPR";

        /// <summary>
        /// MONITOR is a prefix of MONITOR_AN, so type checks must compare whole strings rather than
        /// use StartsWith.
        /// </summary>
        public const string MONITOR_OBJECT = "MONITOR";
        public const string MONITOR_AN_OBJECT = "MONITOR_AN";

        /**
         * INPUT: archive_time
         * OUTPUT: folder
         */
        public const string ARCH_FRAME_TIME_ACTION = "ARCH_FRAME_TIME";

        public const string ACTIVATE_CAM_ACTION = "ACTIVATE_CAM";

        #region Константы

        /// <summary>
        /// Two-digit day, month and year separated by hyphens. The year carries no century.
        /// </summary>
        public const string DATE_PARAM_FORMAT = "dd-MM-yy";

        /// <summary>
        /// 24-hour clock with milliseconds, for example 13:05:09.042.
        /// </summary>
        public const string TIME_PARAM_FORMAT = "HH:mm:ss.fff";

        public const string CAPTION = "Vehicle tracer";

        /// <summary>
        /// A bare folder name with no separators, relative to whatever base path it is joined to.
        /// </summary>
        public const string CACHE_PATH = "Vehicle_Tracer_Cache";

        /// <summary>
        /// Both window values end in an underscore and differ from each other, so monitor and alarm
        /// window names stay apart.
        /// </summary>
        public const string MONITOR_WINDOW_SUFFIX = "monitor_";

        public const string ALARMS_WINDOW_SUFFIX = "alarms_";
        #endregion Константы
        /// <summary>
        /// Keys declared after the regions. Their values follow the snake_case pattern even where
        /// the constant names do not.
        /// </summary>
        public const string DEFAULT_PLATE_BACKGROUND = "default_plate_bg";
        public const string FLUID_LEVEL = "fluid_level";
        public const string VEHICLE_BRAND = "vehicle_brand";
        public const string VEHICLE_MODEL = "vehicle_model";
        public const string VEHICLE_COLOR = "vehicle_color";
        public const string VEHICLE_TYPE = "vehicle_type";
        /// <summary>
        /// The key's name matches IEventManager.IsDeleteAlarmWithNumber.
        /// </summary>
        public const string DELETE_ALARM_WITH_NUMBER = "delete_alarm_with_number";
        public const string FONT_NUMBER = "font_number";
        public const string SIZE_NUMBER = "size_number";
        public const string PLATE_FONT_STYLE = "plate_font_style";
        public const string GPS = "gps";
        /// <summary>
        /// PascalCase constant names with snake_case values, so rely on the value, not the name,
        /// when matching.
        /// </summary>
        public const string DatabaseTimeout = "database_timeout";
        public const string AddDays = "add_days";
    }
}
