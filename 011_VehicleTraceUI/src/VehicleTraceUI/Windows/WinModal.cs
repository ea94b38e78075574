/*
 * Base class for the modal dialogs: OK, Cancel and Escape set DialogResult, which closes a window
 * shown with ShowDialog. Once shown with an Owner, the dialog listens to the owner's visibility
 * and closes itself when the owner is hidden, dropping that handler on close.
 */
using System.Windows;
using System.Windows.Input;

namespace VehicleTraceUI.Windows
{
    public class WinModal : Window
    {
        public WinModal()
        {
            this.IsVisibleChanged += onModalVisibilityChanged;
        }

        public virtual void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public virtual void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #region onVisibilityChanged

        private void onParentVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Fires on every visibility change but subscribes only on becoming visible while an Owner
        /// is set.
        /// </summary>
        private void onModalVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && this.Owner != null)
            {
                this.Owner.IsVisibleChanged += onParentVisibilityChanged;
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            if (this.Owner != null)
            {
                this.Owner.IsVisibleChanged -= onParentVisibilityChanged;
            }

            base.OnClosed(e);
        }

        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape cancels after the base handling has run.
            base.OnKeyDown(e);
            if (e.Key == Key.Escape)
                DialogResult = false;
        }
    }
}
