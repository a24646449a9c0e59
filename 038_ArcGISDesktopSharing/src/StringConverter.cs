/*
 * Two WPF value converters that react to whether a bound value's string form contains a newline.
 * One picks Top rather than Center vertical alignment for multi-line text. The other adds 2 units
 * of top padding for multi-line text and keeps 3 units of right padding in both cases. Neither
 * converter supports ConvertBack.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Sharing
{
    [ValueConversion(typeof(string), typeof(System.Windows.VerticalAlignment))]
    class TopJustifyStringWithNewlineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // A null value gives a null string, so it is treated as single-line and gets Center.
            return !string.IsNullOrEmpty(value?.ToString()) && value.ToString().Contains("\n") ?
                    System.Windows.VerticalAlignment.Top
                    : System.Windows.VerticalAlignment.Center;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(string), typeof(System.Windows.Thickness))]
    class PaddingRightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!string.IsNullOrEmpty(value?.ToString()) && value.ToString().Contains("\n"))
            {
                // Thickness takes left, top, right and bottom, so multi-line text gets 2 on top
                // and both cases keep 3 on the right.
                return new System.Windows.Thickness(0.0, 2.0, 3.0, 0.0);
            }
            return new System.Windows.Thickness(0.0, 0.0, 3.0, 0.0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
