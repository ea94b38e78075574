// Stand-in for the host's CamMonitor ActiveX live-video control, which needs the Windows video
// host. It shows no video: it paints the camera it was asked to show, its address and the moment.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CamMonitorNativeLibrary
{
    public class AxCamMonitor : Control
    {
        public AxCamMonitor()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        public string CameraId { get; private set; }

        public string CameraIp { get; private set; }

        public DateTime Time { get; private set; }

        public void ShowCam(string cameraId, string cameraIp, DateTime time)
        {
            CameraId = cameraId;
            CameraIp = cameraIp;
            Time = time;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, string.Format("{0} {1} {2}", CameraId, CameraIp, Time), Font, ClientRectangle, ForeColor);
        }
    }
}
