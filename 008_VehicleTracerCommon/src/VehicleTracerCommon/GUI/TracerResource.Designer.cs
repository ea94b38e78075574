namespace VehicleTracerCommon.GUI {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурса TracerResource.resx и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TracerResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TracerResource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VehicleTracerCommon.GUI.TracerResource", typeof(TracerResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        public static string AddressString {
            get {
                return ResourceManager.GetString("AddressString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По базе.
        /// </summary>
        public static string AlarmBase {
            get {
                return ResourceManager.GetString("AlarmBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проезд на красный сигал за перекрёстком.
        /// </summary>
        public static string AlarmBehindCrossroad {
            get {
                return ResourceManager.GetString("AlarmBehindCrossroad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проезд на красный сигнал за пешеходным переходом.
        /// </summary>
        public static string AlarmBehindCrosswalk {
            get {
                return ResourceManager.GetString("AlarmBehindCrosswalk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проезд на красный сигнал за стоп-линией.
        /// </summary>
        public static string AlarmBehindStopLine {
            get {
                return ResourceManager.GetString("AlarmBehindStopLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вручную.
        /// </summary>
        public static string AlarmManual {
            get {
                return ResourceManager.GetString("AlarmManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ТС не обнаружено.
        /// </summary>
        public static string AlarmNotDetected {
            get {
                return ResourceManager.GetString("AlarmNotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проезд на красный сигнал во встречном направлении.
        /// </summary>
        public static string AlarmOncomingLane {
            get {
                return ResourceManager.GetString("AlarmOncomingLane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нарушение парковки.
        /// </summary>
        public static string AlarmParking {
            get {
                return ResourceManager.GetString("AlarmParking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проезд на красный сигнал светофора.
        /// </summary>
        public static string AlarmRedLight {
            get {
                return ResourceManager.GetString("AlarmRedLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение скорости.
        /// </summary>
        public static string AlarmSpeed {
            get {
                return ResourceManager.GetString("AlarmSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время нарушения.
        /// </summary>
        public static string AlarmTimeString {
            get {
                return ResourceManager.GetString("AlarmTimeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нарушение разметки.
        /// </summary>
        public static string AlarmViolationMarkup {
            get {
                return ResourceManager.GetString("AlarmViolationMarkup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на База.
        /// </summary>
        public static string BaseString {
            get {
                return ResourceManager.GetString("BaseString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Камера.
        /// </summary>
        public static string CameraNameString {
            get {
                return ResourceManager.GetString("CameraNameString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Класс опаности.
        /// </summary>
        public static string CategoryAdrClassTextString {
            get {
                return ResourceManager.GetString("CategoryAdrClassTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ADR.
        /// </summary>
        public static string CategoryAdrMeantengTextString {
            get {
                return ResourceManager.GetString("CategoryAdrMeantengTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория.
        /// </summary>
        public static string CategoryTextString {
            get {
                return ResourceManager.GetString("CategoryTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свидетельство.
        /// </summary>
        public static string CertificateString {
            get {
                return ResourceManager.GetString("CertificateString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий базы данных.
        /// </summary>
        public static string CommentExtDbString {
            get {
                return ResourceManager.GetString("CommentExtDbString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий оператора.
        /// </summary>
        public static string CommentTextString {
            get {
                return ResourceManager.GetString("CommentTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Контакты.
        /// </summary>
        public static string ContactReportTitle {
            get {
                return ResourceManager.GetString("ContactReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Страна.
        /// </summary>
        public static string CountryString {
            get {
                return ResourceManager.GetString("CountryString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл данных.
        /// </summary>
        public static string DataFileString {
            get {
                return ResourceManager.GetString("DataFileString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Карточка.
        /// </summary>
        public static string DB_record {
            get {
                return ResourceManager.GetString("DB_record", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий базы.
        /// </summary>
        public static string DbComment {
            get {
                return ResourceManager.GetString("DbComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Домен регистрации.
        /// </summary>
        public static string DecodeRegionString {
            get {
                return ResourceManager.GetString("DecodeRegionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интересные события.
        /// </summary>
        public static string DefaultDBCaption {
            get {
                return ResourceManager.GetString("DefaultDBCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство.
        /// </summary>
        public static string DetectorString {
            get {
                return ResourceManager.GetString("DetectorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Из-за границы.
        /// </summary>
        public static string DirectionFromString {
            get {
                return ResourceManager.GetString("DirectionFromString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ушел на лево.
        /// </summary>
        public static string DirectionLeftString {
            get {
                return ResourceManager.GetString("DirectionLeftString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоит.
        /// </summary>
        public static string DirectionNoneString {
            get {
                return ResourceManager.GetString("DirectionNoneString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Направление.
        /// </summary>
        public static string DirectionString {
            get {
                return ResourceManager.GetString("DirectionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на За границу.
        /// </summary>
        public static string DirectionToString {
            get {
                return ResourceManager.GetString("DirectionToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ушел на право .
        /// </summary>
        public static string DorectionRightString {
            get {
                return ResourceManager.GetString("DorectionRightString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение скорости.
        /// </summary>
        public static string ExceedingSpeedString {
            get {
                return ResourceManager.GetString("ExceedingSpeedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Срок истекает.
        /// </summary>
        public static string ExpiringString {
            get {
                return ResourceManager.GetString("ExpiringString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Между.
        /// </summary>
        public static string FilterBetween {
            get {
                return ResourceManager.GetString("FilterBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Содержит.
        /// </summary>
        public static string FilterContains {
            get {
                return ResourceManager.GetString("FilterContains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оканчивается.
        /// </summary>
        public static string FilterEndsWith {
            get {
                return ResourceManager.GetString("FilterEndsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Равно.
        /// </summary>
        public static string FilterEqual {
            get {
                return ResourceManager.GetString("FilterEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раньше.
        /// </summary>
        public static string FilterLess {
            get {
                return ResourceManager.GetString("FilterLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позже.
        /// </summary>
        public static string FilterMore {
            get {
                return ResourceManager.GetString("FilterMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень жидкости.
        /// </summary>
        public static string FluidLevel {
            get {
                return ResourceManager.GetString("FluidLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кадры вокруг.
        /// </summary>
        public static string FramesSecondaryTextString {
            get {
                return ResourceManager.GetString("FramesSecondaryTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кадр.
        /// </summary>
        public static string FrameTitle {
            get {
                return ResourceManager.GetString("FrameTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нарушения нет.
        /// </summary>
        public static string GoodMeaningString {
            get {
                return ResourceManager.GetString("GoodMeaningString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Координаты.
        /// </summary>
        public static string GPSString {
            get {
                return ResourceManager.GetString("GPSString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Класс опаности.
        /// </summary>
        public static string HazardClassString {
            get {
                return ResourceManager.GetString("HazardClassString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В базе данных.
        /// </summary>
        public static string InBaseString {
            get {
                return ResourceManager.GetString("InBaseString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запись регистрации.
        /// </summary>
        public static string ManualAlarmString {
            get {
                return ResourceManager.GetString("ManualAlarmString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на не определена.
        /// </summary>
        public static string NoCountry {
            get {
                return ResourceManager.GetString("NoCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет фильтра.
        /// </summary>
        public static string NoFilter {
            get {
                return ResourceManager.GetString("NoFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные отсутствуют.
        /// </summary>
        public static string NoPictureString {
            get {
                return ResourceManager.GetString("NoPictureString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер нового формата.
        /// </summary>
        public static string NumberPlateTextString {
            get {
                return ResourceManager.GetString("NumberPlateTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фон номера.
        /// </summary>
        public static string PlateBgColorString {
            get {
                return ResourceManager.GetString("PlateBgColorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет символов номера.
        /// </summary>
        public static string PlateColorString {
            get {
                return ResourceManager.GetString("PlateColorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номерной знак.
        /// </summary>
        public static string PlateString {
            get {
                return ResourceManager.GetString("PlateString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол.
        /// </summary>
        public static string ProtocolReportTitle {
            get {
                return ResourceManager.GetString("ProtocolReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Причина.
        /// </summary>
        public static string ReasonString {
            get {
                return ResourceManager.GetString("ReasonString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регион.
        /// </summary>
        public static string RegionString {
            get {
                return ResourceManager.GetString("RegionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регион регистрации.
        /// </summary>
        public static string RegionTextString {
            get {
                return ResourceManager.GetString("RegionTextString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Карточка.
        /// </summary>
        public static string ReportTitle {
            get {
                return ResourceManager.GetString("ReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серия свидетельства.
        /// </summary>
        public static string SerialString {
            get {
                return ResourceManager.GetString("SerialString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость ТС.
        /// </summary>
        public static string SpeedKm {
            get {
                return ResourceManager.GetString("SpeedKm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предельная скорость.
        /// </summary>
        public static string SpeedLimitString {
            get {
                return ResourceManager.GetString("SpeedLimitString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость в промежутке 1(м).
        /// </summary>
        public static string SpeedM1 {
            get {
                return ResourceManager.GetString("SpeedM1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость в промежутке 2(м).
        /// </summary>
        public static string SpeedM2 {
            get {
                return ResourceManager.GetString("SpeedM2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость в промежутке 5(м).
        /// </summary>
        public static string SpeedM5 {
            get {
                return ResourceManager.GetString("SpeedM5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость.
        /// </summary>
        public static string SpeedString {
            get {
                return ResourceManager.GetString("SpeedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действительно&quot;.
        /// </summary>
        public static string ValidityString {
            get {
                return ResourceManager.GetString("ValidityString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка ТС.
        /// </summary>
        public static string VehicleBrandString {
            get {
                return ResourceManager.GetString("VehicleBrandString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет ТС.
        /// </summary>
        public static string VehicleColorString {
            get {
                return ResourceManager.GetString("VehicleColorString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Модель ТС.
        /// </summary>
        public static string VehicleModelString {
            get {
                return ResourceManager.GetString("VehicleModelString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип ТС.
        /// </summary>
        public static string VehicleTypeString {
            get {
                return ResourceManager.GetString("VehicleTypeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
