/*
 * A header strip for search results: an icon on the left, a progress control on the right, and a
 * bold header line over an info line between them. The labels and icon have transparent
 * backgrounds, so the stretched BackgroundImage chosen by IsError shows through.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Misc.UICtrl;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// The head of the results: an icon, a header line and an info line on a background that turns
    /// to the error background while IsError is set, with a turning progress mark while a search
    /// runs.
    /// </summary>
    public class SearchHeader : UserControl
    {
        private readonly PictureBox icon = new PictureBox { Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage, BackColor = Color.Transparent };
        private readonly Label header = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), BackColor = Color.Transparent };
        private readonly Label info = new Label { Dock = DockStyle.Fill, BackColor = Color.Transparent };
        private readonly CircularProgressControl progress = new CircularProgressControl { Dock = DockStyle.Right, Visible = false };
        private bool _isError;

        public SearchHeader()
        {
            // Docking follows the reverse of this order: the icon and progress take full height at
            // the sides, then the header runs across the top of the middle, and the info label
            // fills the rest.
            Controls.Add(info);
            Controls.Add(header);
            Controls.Add(progress);
            Controls.Add(icon);
            BackgroundImageLayout = ImageLayout.Stretch;
            // A double-click on any child is raised as this control's own DoubleClick; only
            // children present at this point are wired.
            foreach (Control control in Controls)
                control.DoubleClick += (s, e) => OnDoubleClick(e);
            Height = 44;
        }

        public string HeaderText
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        public string InfoText
        {
            get { return info.Text; }
            set { info.Text = value; }
        }

        public bool IsProgressed
        {
            get { return progress.Visible; }
            // The control's visibility and its Progress always take the same value.
            set { progress.Visible = value; progress.Progress = value; }
        }

        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                // The image is picked only when IsError is assigned, so a later change to either
                // background image shows only after IsError is assigned again; before the first
                // assignment no background image is set.
                BackgroundImage = _isError ? ErrorBackGround : CompleteBackGround;
            }
        }

        [Browsable(true)]
        public Image CompleteBackGround { get; set; }

        [Browsable(true)]
        public Image ErrorBackGround { get; set; }

        [Browsable(true)]
        public Image HeaderIcon
        {
            get { return icon.Image; }
            set { icon.Image = value; }
        }
    }
}
