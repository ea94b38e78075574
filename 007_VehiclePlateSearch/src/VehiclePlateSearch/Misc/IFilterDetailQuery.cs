using System;

using VehiclePlateSearch.Misc.DbConvertor;

namespace VehiclePlateSearch.Misc;

/// <summary>
/// Вью для запроса детального поиска
/// </summary>
internal interface IFilterDetailQuery
{
    /// <summary>
    /// Читать данные
    /// </summary>
    void ReadItems();

    /// <summary>
    /// Registers the list type T to take part in ReadItems.
    /// </summary>
    void RegisterObjectLst<T>() where T : BaseObjectLst;
    void UnregisterObjectLst<T>() where T : BaseObjectLst;

    /// <summary>
    /// Возникает если изменнилось состояние соединения
    /// </summary>
    event EventHandler OnConnectionChanged;
}
