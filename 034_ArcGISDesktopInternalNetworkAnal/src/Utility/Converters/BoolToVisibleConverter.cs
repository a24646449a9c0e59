/*
 * Maps a boolean to Visible or Collapsed for WPF bindings and back. On the way back Hidden counts
 * as false, and a null value gives Collapsed going forward but true going back.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    // boolean to visibility
    internal sealed class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Convert.ToBoolean treats null as false, so a missing value collapses the element.
            return System.Convert.ToBoolean(value) ?
                Visibility.Visible :
                Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null) { return true; }

            return ((Visibility)System.Convert.ToInt32(value)) == Visibility.Visible;
        }
    }
}
