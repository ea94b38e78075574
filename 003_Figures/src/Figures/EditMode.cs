namespace Figures
{
    /// <summary>
    /// Режим редактирования фигуры
    /// </summary>
    public enum EditMode
    {
        /// <summary>
        /// обычный режим редактирования фигур
        /// </summary>
        NORMAL,

        /// <summary>
        /// сокращенный режим редактирования фигур
        /// </summary>
        SHORTENED,

		/// <summary>
		/// полное отключение редактирования фигур
		/// </summary>
		NONE,

		/// <summary>
		/// редактирование многоугольника по вершинам
		/// </summary>
		POLYLINE
    }
}
