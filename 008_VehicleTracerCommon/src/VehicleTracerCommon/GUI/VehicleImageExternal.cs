using System.Drawing;
using System.Windows.Forms;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// One picture of a message on its own window, at full size; the tag names which picture it is
    /// ("first", "second" or "plate").
    /// </summary>
    public class VehicleImageExternal : Form
    {
        public VehicleImageExternal(Image image, string tag)
        {
            Tag = tag;
            Text = tag;
            StartPosition = FormStartPosition.CenterParent;
            var picture = new PictureBox { Dock = DockStyle.Fill, Image = image, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Add(picture);
            if (image != null)
                ClientSize = new Size(image.Width, image.Height);
        }
    }
}
