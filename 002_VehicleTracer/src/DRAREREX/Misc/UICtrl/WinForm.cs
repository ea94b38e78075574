namespace DRAREREX.Misc.UICtrl
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Windows;

    /// <summary>
    /// Обертывает стандартную форму Windows и обеспечивает доступ к событиям
    /// для мыши начиная от дочерних компонентов формы, кроме определенных типов.
    /// </summary>
    internal class WinForm : IUIForm
    {
        /// <summary>
        /// Определяет условие отображения окна.
        /// </summary>
        public interface IExtendedVisibilityControl
        {
            /// <summary>
            /// Возникает при изменении состояния видимости окна.
            /// </summary>
            event ContainingEventHandler<Boolean> OnVisibilityChanged;
        }

        /// <summary>
        /// Список типов компонентов, чьи события не будут транслированы наружу.
        /// </summary>
        private static readonly List<Type> INACTIVE_CONTROL_TYPES = new List<Type>()
        {
            typeof(SplitContainer),
            typeof(TextBox),
            typeof(DataGridView),
            typeof(Button),
            typeof(ScrollBar),
        };

        /// <summary>
        /// Конструктор обертки.
        /// Создаёт автоматическую синхронизацию внешнего состояния видимости окна.
        /// </summary>
        /// <param name="form">Основная форма окна.</param>
        public WinForm(Form form)
        {
            UseExternalVisibility = true;
            if (form == null)
                throw new ArgumentNullException();
            _form = form;
            _form.FormClosing += onClosing;
            _form.FormClosed += onClosed;
            //
            var visibilityControl = form as IExtendedVisibilityControl;
            if (visibilityControl != null)
                visibilityControl.OnVisibilityChanged += onVisibilityChanged;
            else
                _internalVisibility = true; //< иначе окно будет проигнорировано
            //
            boundEvent(form);
        }

        public Boolean MouseCapture
        {
            // Valid only while _lastControl is set, that is, after a forwarded MouseDown and
            // before the forwarded MouseUp.
            set { _lastControl.Capture = value; }
        }

        /// <summary>
        /// Позиция окна.
        /// </summary>
        public System.Drawing.Point Location
        {
            get { return _form.Location; }
            set { _form.Location = value; }
        }

        /// <summary>
        /// Размер окна.
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return _form.Size; }
            set { _form.Size = value; }
        }

        /// <summary>
        /// Заголовок окна.
        /// </summary>
        public String Title
        {
            get { return _form.Text; }
            set { _form.Text = value; }
        }

        /// <summary>
        /// Признак запрещения закрыть по событию OnClosing.
        /// </summary>
        public Boolean CannotClose { get; set; }

        public void Show(object owner)
        {
            // An owner that is not a Form becomes null. The owner is applied only while the form
            // is being shown.
            _owner = owner as Form;
            _externalVisibility = true;
            visibilityChanged();
        }

        /// <summary>
        /// Прячет окно.
        /// </summary>
        public void Hide()
        {
            _externalVisibility = false;
            visibilityChanged();
        }

        /// <summary>
        /// Закрывает окно.
        /// </summary>
        public void Close()
        {
            // Cleared first so that onClosing does not cancel this explicit close.
            CannotClose = false;
            _form.Close();
        }

        /// <summary>
        /// Возникает при отпускании мыши над окном.
        /// </summary>
        public event MouseEventHandler MouseUp;

        /// <summary>
        /// Возникает при нажатии мыши над окном.
        /// </summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Возникает при перемещении мыши над окном.
        /// </summary>
        public event MouseEventHandler MouseMove;

        public event EventHandler OnClosed;
        public event EventHandler OnLoaded;

        public Boolean UseExternalVisibility { get; set; }

        #region Private

        /// <summary>
        /// Собственно обертываемое окно.
        /// </summary>
        private Form _form;

        /// <summary>
        /// Обрабатывает изменение свойственного окну состояния видимости.
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onVisibilityChanged(Object sender, ContainingEventArgs<Boolean> e)
        {
            _internalVisibility = e.Data;
            visibilityChanged();
        }

        /// <summary>
        /// Применяет настройки видимости для окна.
        /// </summary>
        private void visibilityChanged()
        {
            // With UseExternalVisibility off, Show and Hide have no effect and the form follows
            // only its own visibility.
            var visibility = (UseExternalVisibility ? _externalVisibility : true) && _internalVisibility;
            // Only a real change shows or hides the form, so repeated Show calls do not refocus a
            // form that is already visible.
            if (_form.Visible != visibility)
            {
                if (visibility)
                {
                    // установка owner нужна потому что FormBorderStyle = None и не активируется показ в MDI окне
                    _form.Owner = _owner;
                    _form.Show();
                    _form.Focus();
                    // Owner is cleared right after showing, so the form stays unowned afterwards.
                    _form.Owner = null;
                }
                else
                    _form.Hide();
            }
        }

        /// <summary>
        /// Обрабатывает плавающее событие отпускания кнопки мыши.
        /// </summary>
        /// <param name="sender">Объект, над которым инициировано событие.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onMouseUp(Object sender, MouseEventArgs e)
        {
            if (MouseUp != null)
            {
                MouseUp(this, e);
                // Cleared only when MouseUp has a subscriber. With no subscriber the last control
                // is kept.
                _lastControl = null;
            }
        }

        /// <summary>
        /// Обрабатывает плавающее событие нажатия кнопки мыши.
        /// </summary>
        /// <param name="sender">Объект, над которым инициировано событие.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onMouseDown(Object sender, MouseEventArgs e)
        {
            var control = sender as Control;
            // The pressed control is remembered only when MouseDown has a subscriber.
            if (MouseDown != null && control != null)
            {
                _lastControl = control;
                MouseDown(this, e);
            }
        }

        /// <summary>
        /// Обрабатывает плавающее событие перемещения мыши.
        /// </summary>
        /// <param name="sender">Объект, над которым инициировано событие.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onMouseMove(Object sender, MouseEventArgs e)
        {
            if (MouseMove != null)
                MouseMove(this, e);
        }

        /// <summary>
        /// Обрабатывает событие закрытия.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onClosed(Object sender, FormClosedEventArgs e)
        {
            CSU.Call(this, OnClosed);
        }
        /// <summary>
        /// Обрабатывает событие загрузки WPF.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onLoaded(Object sender, RoutedEventArgs e)
        {
            CSU.Call(this, OnLoaded);
        }

        /// <summary>
        /// Делегирует для указанного компонента и его детей
        /// обработчики событий для мыши.
        /// </summary>
        /// <param name="control">Объект, для которого делегируется.</param>
        private void boundEvent(Control control)
        {
            // Children are hooked first. Only controls present when this runs are hooked; controls
            // added to the form later send no mouse events here.
            foreach (Control child in control.Controls)
                boundEvent(child);
            //
            var controlType = control.GetType();
            // Subclasses of the listed types are skipped too, but their children were already
            // hooked by the recursion above.
            if (INACTIVE_CONTROL_TYPES.Exists(t => t.IsAssignableFrom(controlType)))
                return;
            //
            control.MouseDown   += onMouseDown;
            control.MouseUp     += onMouseUp;
            control.MouseMove   += onMouseMove;
        }

        /// <summary>
        /// Обработчик событий закрытия формы.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Дополнительные параметры события.</param>
        private void onClosing(Object sender, FormClosingEventArgs e)
        {
            // This cancels every close, including one from the window frame, until Close resets
            // the flag.
            if (CannotClose)
            {
                e.Cancel = true; //< жесткий запрет на закрытие
            }
        }
        /// <summary>
        /// Последний нажатый компонент окна.
        /// </summary>
        private Control _lastControl;
        private Boolean _internalVisibility;
        private Boolean _externalVisibility;
        private Form _owner;
        #endregion
    }
}
