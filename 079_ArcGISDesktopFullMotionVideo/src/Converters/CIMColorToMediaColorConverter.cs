/*
 * Converts between a WPF color and an ArcGIS CIM RGB color, rescaling alpha between the 0–255 byte
 * range and a 0–100 scale. Null input, or any other pairing of value and target type, yields
 * Binding.DoNothing, so the target is left unchanged.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ColorConverter = System.Windows.Media.ColorConverter;
using MediaColor = System.Windows.Media.Color;

namespace ArcGIS.Desktop.FullMotionVideo.Converters
{
    [ValueConversion(typeof(MediaColor), typeof(ArcGIS.Core.CIM.CIMColor))]
    class CIMColorToMediaColorConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnVal = null;
            if (value == null)
            {
                returnVal = System.Windows.Data.Binding.DoNothing;
                return returnVal;
            }

            if ((value is MediaColor) && (targetType == typeof(CIMColor)))
            {
                var rgbVal = (MediaColor) value;
                // Alpha 255 becomes 100 and 128 becomes about 50.2; the result is passed as the
                // fourth argument of CreateRGBColor.
                double alphaByte = System.Convert.ToDouble(rgbVal.A);
                double perTrans = 100.0 * alphaByte / 255;
                return CIMColor.CreateRGBColor(System.Convert.ToDouble(rgbVal.R), System.Convert.ToDouble(rgbVal.G), System.Convert.ToDouble(rgbVal.B), perTrans);
            }

            returnVal = System.Windows.Data.Binding.DoNothing;
            return returnVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnVal = null;
            if (value == null)
            {
                returnVal = System.Windows.Data.Binding.DoNothing;
                return returnVal;
            }

            if ((value is CIMColor) && (targetType == typeof(MediaColor)))
            {
                // Values is read as R, G, B, then the 0–100 alpha at index 3, so it must hold at
                // least four entries.
                var rgbVal = (value as CIMColor).Values.ToList();
                Color returnColor = new Color();
                var alpha = System.Convert.ToInt32(rgbVal[3]);
                // The integer arithmetic truncates: alpha 50 gives 255*50/100 = 127.
                // Convert.ToInt32 rounds each component, and each must fall within 0–255 for
                // Color.FromArgb.
                returnColor = Color.FromArgb(255*alpha/100, System.Convert.ToInt32(rgbVal[0]), System.Convert.ToInt32(rgbVal[1]),
                    System.Convert.ToInt32(rgbVal[2]));
                return MediaColor.FromArgb(returnColor.A, returnColor.R, returnColor.G, returnColor.B);
            }

            returnVal = System.Windows.Data.Binding.DoNothing;
            return returnVal;
        }
    }
}
