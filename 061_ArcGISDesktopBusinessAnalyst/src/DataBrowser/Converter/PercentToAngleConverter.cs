/*
 * Maps a percentage to degrees of a full circle and back: 25 becomes 360*25/100 = 90, and
 * ConvertBack divides 90 by 3.6 to return 25.
 */
using System;
using System.Globalization;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Converters;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Converter
{
    internal class PercentToAngleConverter : MarkupConverter
    {
        public double Convert(double percent)
        {
            return 360*percent/100;
        }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var percent = System.Convert.ToDouble(value);
            return Convert(percent);
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value)/3.6;
        }
    }
}
