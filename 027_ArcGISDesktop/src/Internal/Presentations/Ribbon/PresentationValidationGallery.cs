/*
 * Provides two WPF binding converters. One scales fractions to percentages and back; the other
 * turns seconds or a TimeSpan into milliseconds, and milliseconds back into a TimeSpan.
 */
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class PercentConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // A fraction becomes a percentage, so 0.25 gives 25; ConvertBack divides by 100, so 25
            // gives 0.25.
            return System.Convert.ToDouble(value) * 100.0;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            return System.Convert.ToDouble(value) / 100.0;
        }
    }

    internal class MillisecondConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double secs = 0;

            // A TimeSpan contributes its total seconds; any other value is read as seconds, so 1.5
            // gives 1500.
            if (value is System.TimeSpan)
            {
                secs = ((System.TimeSpan)value).TotalSeconds;
            }
            else
            {
                secs = System.Convert.ToDouble(value);
            }

            return secs * 1000.0;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always yields a TimeSpan: 250 milliseconds becomes 0.25 seconds.
            return System.TimeSpan.FromSeconds((System.Convert.ToDouble(value) / 1000.0));
        }
    }
}
