/*
 * Keeps a picture as its own copy of a stream's bytes and decodes it on request. A GDI+ Image is
 * decoded once and cached. A WPF BitmapImage is built anew on each call. Save writes the raw
 * bytes, and Clone copies them into a new holder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DRAREREX.Misc;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// One picture kept as the bytes it came in, read as a GDI+ image for WinForms and as a WPF
    /// image on demand. Data that is no picture gives no image.
    /// </summary>
    public class ImageHolder : IImageHolder
    {
        private readonly byte[] _data;
        private Image _image;

        public ImageHolder()
        {
        }

        public ImageHolder(Stream stream)
        {
            if (stream == null)
                return;
            using (var copy = new MemoryStream())
            {
                // Copies from the stream's current position to its end. The stream is not disposed
                // here, so the caller still owns it.
                stream.CopyTo(copy);
                _data = copy.ToArray();
            }
        }

        public Image Image
        {
            get
            {
                if (_image == null && _data != null && _data.Length > 0)
                {
                    try
                    {
                        // This MemoryStream stays open because GDI+ needs the stream for the life
                        // of the image. Bytes GDI+ cannot read are traced and leave Image null, so
                        // decoding is tried again on the next call.
                        _image = Image.FromStream(new MemoryStream(_data));
                    }
                    catch (ArgumentException ex)
                    {
                        ExceptionHelper.Trace(ex);
                    }
                }
                return _image;
            }
        }

        public ImageSource ImageSource
        {
            get
            {
                if (_data == null || _data.Length == 0)
                    return null;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads all the data during EndInit, so the image no longer needs its
                // stream. That lets it be frozen for use on other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(_data);
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        public void Save(string fileName)
        {
            if (_data != null)
                File.WriteAllBytes(fileName, _data);
        }

        public IImageHolder Clone()
        {
            return _data == null ? new ImageHolder() : new ImageHolder(new MemoryStream(_data));
        }
    }
}
