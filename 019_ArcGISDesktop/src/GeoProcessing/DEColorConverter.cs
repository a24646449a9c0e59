/*
 * Turns a bound Color into a new SolidColorBrush for WPF bindings by copying its alpha and RGB
 * channels into a fresh Color. Converting back is not supported and yields null.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.GeoProcessing
{
    class DEColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is not a Color, null included.
            Color val = (Color)value;
           Color color = Color.FromArgb(val.A,val.R, val.G, val.B);
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           return null;
        }
    }
}
