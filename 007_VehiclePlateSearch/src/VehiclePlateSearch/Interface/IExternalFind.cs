using System;

namespace VehiclePlateSearch.Interface;

/// <summary>
/// Интерфейс с внешнего запуска поиска
/// </summary>
public interface IExternalFind
{
    /// <summary>
    /// Начать поиск
    /// </summary>
    /// <param name="plateText">По тексту</param>
    void FindNow(string plateText);
    /// <summary>
    /// Начать поиск
    /// </summary>
    /// <param name="plateText">По тексту</param>
    /// <param name="beginFrom">Поиск от даты и времени</param>
    void FindNow(string plateText, DateTime beginFrom); 
}
