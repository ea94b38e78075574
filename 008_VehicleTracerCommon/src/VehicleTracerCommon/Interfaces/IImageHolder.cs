/*
 * Holds an image as both a System.Drawing Image and a WPF ImageSource, and can save or clone it.
 */
using System.Drawing;
using System.Windows.Media;

namespace VehicleTracerCommon.Interfaces
{
    public interface IImageHolder
    {
        Image Image
        {
            get;
        }

        ImageSource ImageSource
        {
            get;
        }

        void Save(string fileName);
        IImageHolder Clone();
    }
}
