// Stand-in for the image REST API of the LPR server, which these machines lack: the plate search asks
// it for the frames and plate images that a database row does not hold. Not the server: it listens on
// 127.0.0.1 on the port given and answers each GET /lprserver/GetImage/KIND/ID (KIND Frames,
// Plate_numbers or FrameSecondary) with a plain JPEG (grey, of a fixed size, with the kind and the id
// written on it), and anything else with 404. Each request is printed on its output.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;

namespace ImageServer
{
    internal static class Program
    {
        private const string PREFIX = "/lprserver/GetImage/";
        private static readonly Size ImageSize = new Size(320, 240);

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ImageServer.exe PORT");
                return 2;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/lprserver/");
            listener.Start();
            Console.WriteLine("[images] listening on " + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                Console.WriteLine("[images] " + context.Request.HttpMethod + " " + path);
                string[] parts = path.StartsWith(PREFIX) ? path.Substring(PREFIX.Length).Split('/') : new string[0];
                if (parts.Length == 2 && (parts[0] == "Frames" || parts[0] == "Plate_numbers" || parts[0] == "FrameSecondary"))
                {
                    byte[] jpeg = image(parts[0] + " " + parts[1]);
                    context.Response.ContentType = "image/jpeg";
                    context.Response.OutputStream.Write(jpeg, 0, jpeg.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        private static byte[] image(string text)
        {
            using (var jpeg = new MemoryStream())
            {
                using (var bitmap = new Bitmap(ImageSize.Width, ImageSize.Height))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    using (var font = new Font(FontFamily.GenericSansSerif, 10))
                    {
                        graphics.Clear(Color.Gray);
                        graphics.DrawString(text, font, Brushes.White, 4, 4);
                    }
                    bitmap.Save(jpeg, ImageFormat.Jpeg);
                }
                return jpeg.ToArray();
            }
        }
    }
}
