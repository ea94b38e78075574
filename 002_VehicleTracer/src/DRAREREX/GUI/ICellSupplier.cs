using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.GUI
{
    /// <summary>
    /// Определяет порядок отрисовки ячейки.
    /// </summary>
    public interface ICellSupplier
    {
        /// <summary>
        /// Возвращает текст всплывающей подсказки.
        /// </summary>
        string ToolTip { get; }

        /// <summary>
        /// Осуществляет отрисовку ячейки таблицы.
        /// </summary>
        /// <param name="g">Графический контекст.</param>
        /// <param name="bounds">Координаты ячейки на поверхности.</param>
        /// <param name="rowIndex">Порядковый номер строки.</param>
        /// <param name="state">Состояние ячейки.</param>
        void PaintCell(Graphics g, Rectangle clip, Rectangle bounds, int rowIndex, DataGridViewElementStates state);
    }
}
