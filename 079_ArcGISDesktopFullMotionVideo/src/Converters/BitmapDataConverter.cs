/*
 * Turns a locked System.Drawing bitmap buffer into a WPF image by copying its pixels into a new
 * 24-bit BGR WriteableBitmap on every conversion; converting back is not supported.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.FullMotionVideo.Converters
{
    [ValueConversion(typeof(BitmapData), typeof(ImageSource))]
    internal class BitmapDataConverter : System.Windows.Data.IValueConverter
    {
        private WriteableBitmap bmp;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            BitmapData bmpData = (BitmapData)value;

            bmp = new WriteableBitmap(bmpData.Width, bmpData.Height, 96, 96, PixelFormats.Bgr24, null);

            // Source pixels are read as Bgr24, and the byte count copied is rows times stride. For
            // example, 480 rows at stride 1920 gives 921600 bytes.
            int bufsize = bmpData.Height * bmpData.Stride;
            bmp.WritePixels(new System.Windows.Int32Rect(0, 0, bmpData.Width, bmpData.Height), bmpData.Scan0, bufsize, bmpData.Stride, 0, 0);

            return bmp;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
