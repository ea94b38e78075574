using System;
namespace DRAREREX.GUI
{
    /// <summary>
    /// Предоставляет данные для отображения в таблице с фиксированными ячейками.
    /// </summary>
    interface IAnchoredDataGridViewSource
    {
        /// <summary>
        /// Возникает при пополнении списка данных.
        /// </summary>
        event EventHandler OnInsertedToHead;

        /// <summary>
        /// Возникает при изменении информации любого элемента списка.
        /// </summary>
        event EventHandler OnDataChanged;

        /// <summary>
        /// Возвращает элемент списка данных по индексу.
        /// </summary>
        /// <param name="index">Порядковый номер элемента.</param>
        /// <returns>Интерфейс предоставления ячеек.</returns>
        ICellSupplier this[Int32 index] { get; }

        /// <summary>
        /// Размер списка данных.
        /// </summary>
        Int32 Count { get; }
    }
}
