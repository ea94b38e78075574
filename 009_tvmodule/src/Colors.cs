using System.Drawing;

namespace tv_module
{
    /// <summary>
    /// The colours of the dark window: the form, the controls, the text and the selection.
    /// </summary>
    public static class Colors
    {
        public static readonly Color CtrlForm = Color.FromArgb(37, 37, 38);
        public static readonly Color Ctrl = Color.FromArgb(48, 48, 51);
        public static readonly Color Font = Color.FromArgb(233, 233, 233);
        public static readonly Color Select = Color.FromArgb(0, 122, 204);
    }
}
