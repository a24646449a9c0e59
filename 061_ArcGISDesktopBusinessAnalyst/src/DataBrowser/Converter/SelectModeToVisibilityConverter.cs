/*
 * Turns a list SelectionMode into a Visibility chosen per mode: Single gives SingleVisibility,
 * Collapsed by default, and Multiple gives MultipleVisibility, Visible by default as the enum's
 * zero value. Any other mode, such as Extended, throws, and converting back is not supported.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Converter
{
    public class SelectModeToVisibilityConverter : IValueConverter
    {
        public Visibility SingleVisibility { get; set; } = Visibility.Collapsed;
        public Visibility MultipleVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mode = (SelectionMode)value;
            switch (mode)
            {
                case SelectionMode.Single:
                    return SingleVisibility;

                case SelectionMode.Multiple:
                    return MultipleVisibility;

                default:
                    throw new InvalidEnumArgumentException(mode.ToString(), (int)mode, typeof(SelectionMode));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
