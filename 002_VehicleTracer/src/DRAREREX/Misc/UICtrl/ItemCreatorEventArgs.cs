using System;
using System.Windows.Forms;

namespace DRAREREX.Misc.UICtrl
{
    /// <summary>
    /// Аргументы события <see cref="ItemsController.CreateItem"/> контроллера позиций номерного знака.
    /// </summary>
    public class ItemCreatorEventArgs : EventArgs
    {
        /// <summary>
        /// Значение свойства <see cref="CurrentControl"/>.
        /// </summary>
        private Control _control;

        /// <summary>
        /// Значение свойства <see cref="NumberDetector"/>.
        /// </summary>
        private int _itemIndex;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="numberDetector">Значение свойства <see cref="NumberDetector"/>.</param>
        public ItemCreatorEventArgs(int numberDetector)
        {
            // Fixed at construction; only the control can be set afterwards.
            _itemIndex = numberDetector;
        }

        /// <summary>
        /// Детектор номерного знака, позиция которого создается контроллером позиций.
        /// </summary>
        public int NumberDetector
        {
            get { return _itemIndex; }
        }

        /// <summary>
        /// Созданная контроллером позиций позиция.
        /// </summary>
        public Control CurrentControl
        {
            // Stays null until a handler sets it, so the caller must allow for no control being
            // created.
            get { return _control; }
            set { _control = value; }
        }
    }
}
