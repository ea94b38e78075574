/*
 * Makes an opaque solid brush from an int holding red in bits 0–7, green in 8–15 and blue in
 * 16–23. The top byte is ignored, so 0x00FF00 gives pure green.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace VehicleTraceUI  {
    class IntToBrushConverter: IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Null gives black; a non-int value makes the cast throw.
            int intCol = ((int?)value) ?? 0;
            byte red = (byte)(intCol & 0x0000ff);
            byte green = (byte)((intCol & 0x00ff00) >> 8);
            byte blue = (byte)((intCol & 0xff0000) >> 16);
            return new SolidColorBrush(Color.FromRgb(red, green, blue));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
