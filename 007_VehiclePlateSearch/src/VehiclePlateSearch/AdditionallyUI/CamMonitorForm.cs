using System.Windows.Forms;
using CamMonitorNativeLibrary;
using VehiclePlateSearch.Properties;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// The live video of a row's camera in the host's CamMonitor control. One form serves every
    /// request: closing it only hides it, DoClose closes it for good. It opens where the settings
    /// say.
    /// </summary>
    internal class CamMonitorForm : Form
    {
        private readonly AxCamMonitor camMonitor = new AxCamMonitor { Dock = DockStyle.Fill };
        private bool _closing;

        public CamMonitorForm()
        {
            Controls.Add(camMonitor);
            StartPosition = FormStartPosition.Manual;
            Bounds = Settings.Default.CamMonitorBounds;
            ShowInTaskbar = false;
        }

        public void SetMessage(Details.DBMessage message, string cameraId, string cameraIp)
        {
            Text = string.Format("{0} {1}", message.Plate, message.ReceivedTime);
            camMonitor.ShowCam(cameraId, cameraIp, message.ReceivedTime);
            if (!Visible)
                Show();
            Activate();
        }

        public void DoClose()
        {
            _closing = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_closing && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
