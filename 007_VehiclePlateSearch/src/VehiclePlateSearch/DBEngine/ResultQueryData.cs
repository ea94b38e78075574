using System.Data;

namespace VehiclePlateSearch.DBEngine
{
    /// <summary>
    /// Информация запроса
    /// </summary>
    internal class ResultQueryData
    {
        /// <summary>
        /// Результат работы
        /// </summary>
        public DataTable Result { get; set; }
        /// <summary>
        /// Таблица ошибок
        /// </summary>
        public DataTable Error { get; set; }
        /// <summary>
        /// Обшее количество элемнентов
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// Тип запроса
        /// </summary>
        public QueryType QueryType { get; set; }
    }
}
