namespace VehiclePlateSearch.Details
{
    /// <summary>
    /// Holds a frame, a secondary frame and a tag. The images are untyped objects.
    /// </summary>
    internal class FotoVideoMessageData
    {
        /// <summary>
        /// Изображение кадра
        /// </summary>
        public object Frame { get; set; }
        /// <summary>
        /// Тэг
        /// </summary> 
        public string Tag { get; set; }
        /// <summary>
        /// Дополнительное изображение кадра (Адрес-К)
        /// </summary>
        public object Secondary_Frame { get; set; }

    }


}
