/*
 * Converts a Color to a SolidColorBrush, or a SolidColorBrush back to its Color. The direction is
 * chosen from the value type and targetType rather than from which method is called, so Convert
 * and ConvertBack behave identically.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.FullMotionVideo.Converters
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    class ColorToSolidColorBrushConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnVal = null;
            // Null returns Binding.DoNothing; any other combination of value and target type
            // throws, so bindings using this converter must target exactly Color or Brush.
            if (value == null)
            {
                returnVal = System.Windows.Data.Binding.DoNothing;
            }
            else if ((value is SolidColorBrush) && (targetType == typeof(Color)))
            {
                returnVal = ((value as SolidColorBrush).Color);
            }
            else if ((value is Color) && (targetType == typeof(Brush)))
            {
                returnVal = new SolidColorBrush((Color)value);
            }
            else
            {
                throw new Exception("Invalid conversion value");
            }
            return returnVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnVal = null;
            if (value == null)
            {
                returnVal = System.Windows.Data.Binding.DoNothing;
            }
            else if ((value is SolidColorBrush) && (targetType == typeof(Color)))
            {
                returnVal = ((value as SolidColorBrush).Color);
            }
            else if ((value is Color) && (targetType == typeof(Brush)))
            {
                returnVal = new SolidColorBrush((Color)value);
            }
            else
            {
                throw new Exception("Invalid conversion value");
            }
            return returnVal;
        }
    }
}
