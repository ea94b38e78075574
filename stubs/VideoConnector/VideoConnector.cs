// Stand-in for the client of the host's video server, which these machines lack: the members that
// the incident list calls. It reaches no video server: an archive frame that is asked for is a plain
// one (grey, of a fixed size, with the camera and the time asked for written on it, in JPEG as a
// video server sends it), handed to SetBitmap at once on the caller's thread with the request's id.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace tv_module
{
    public class VideoConnector
    {
        public delegate void OnSetBitmap(Bitmap image, string requestId);

        private static readonly Size FrameSize = new Size(320, 240);

        public event OnSetBitmap SetBitmap;

        public VideoConnector(string ip)
        {
        }

        public void GetArchFrame(string camId, DateTime timeUtc, string requestId)
        {
            var jpeg = new MemoryStream();
            using (var frame = new Bitmap(FrameSize.Width, FrameSize.Height))
            {
                using (var graphics = Graphics.FromImage(frame))
                using (var font = new Font(FontFamily.GenericSansSerif, 10))
                {
                    graphics.Clear(Color.Gray);
                    graphics.DrawString(camId + " " + timeUtc.ToString("yyyy-MM-dd HH:mm:ss.fff") + " UTC", font, Brushes.White, 4, 4);
                }
                frame.Save(jpeg, ImageFormat.Jpeg);
            }
            // The stream stays with the bitmap, which reads from it.
            SetBitmap?.Invoke(new Bitmap(jpeg), requestId);
        }
    }
}
