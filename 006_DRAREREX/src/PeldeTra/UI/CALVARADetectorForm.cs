using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Serialization;

namespace PeldeTra.UI
{
    /// <summary>
    /// The detector's settings, each editable in a grid. It opens with the settings given as XML
    /// (the defaults when there are none or they cannot be read); after OK, Value holds the edited
    /// settings as XML.
    /// </summary>
    public class CALVARADetectorForm : Form
    {
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGrid" };
        private readonly Button _ok = new Button { Name = "buttonOk", DialogResult = DialogResult.OK };
        private readonly Button _cancel = new Button { Name = "buttonCancel", DialogResult = DialogResult.Cancel };
        private readonly CalvaraDetectorParams _params;

        public CALVARADetectorForm(string config)
        {
            _params = (string.IsNullOrEmpty(config) ? null : new XmlStringSerializer<CalvaraDetectorParams>(config).Deserialize())
                ?? new CalvaraDetectorParams();
            Text = Resource1.FormCaption;
            _ok.Text = Resource1.OkButton;
            _cancel.Text = Resource1.CancelButton;
            ClientSize = new System.Drawing.Size(480, 560);
            StartPosition = FormStartPosition.CenterScreen;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_cancel);
            buttons.Controls.Add(_ok);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = _ok;
            CancelButton = _cancel;
            _grid.SelectedObject = _params;
        }

        /// <summary>
        /// The settings as XML.
        /// </summary>
        public string Value
        {
            get { return XmlStringSerializer<CalvaraDetectorParams>.ToXML(_params); }
        }

        /// <summary>
        /// The settings being edited.
        /// </summary>
        public CalvaraDetectorParams Params
        {
            get { return _params; }
        }
    }
}
