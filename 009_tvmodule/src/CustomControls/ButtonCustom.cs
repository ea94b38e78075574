using System.Windows.Forms;

namespace tv_module.CustomControls
{
    /// <summary>
    /// A flat button of the dark window; a pressed one (the tab shown) takes the selection colour.
    /// </summary>
    public class ButtonCustom : Button
    {
        private bool _isPressed;

        public ButtonCustom()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackColor = Colors.Ctrl;
            ForeColor = Colors.Font;
        }

        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                _isPressed = value;
                BackColor = value ? Colors.Select : Colors.Ctrl;
            }
        }
    }
}
