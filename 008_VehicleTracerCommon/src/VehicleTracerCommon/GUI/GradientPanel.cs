/*
 * A double-buffered panel whose background is a vertical gradient at a chosen opacity. It repaints
 * on resize and on each new gradient.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// A panel filled with a gradient at a given opacity (0 transparent to 255 opaque).
    /// </summary>
    public class GradientPanel : Panel
    {
        private Gradient _gradient;
        private int _alpha;

        public GradientPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public void SetGradient(Gradient gradient, int alpha)
        {
            _gradient = gradient;
            // Alpha is clamped to 0..255, the range Color.FromArgb accepts. For example, 300
            // becomes 255 and -5 becomes 0.
            _alpha = alpha < 0 ? 0 : alpha > 255 ? 255 : alpha;
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // With no gradient or an empty client area, only the base background is drawn. A
            // zero-size rectangle cannot be used for the gradient brush.
            if (_gradient == null || ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;
            using (var brush = new LinearGradientBrush(ClientRectangle,
                Color.FromArgb(_alpha, _gradient.From), Color.FromArgb(_alpha, _gradient.To), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
