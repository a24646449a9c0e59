/*
 * A WPF converter that negates a bool. Convert throws if the bound value is null or not a bool,
 * and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Defense.Common.Converters;

[ValueConversion(typeof(bool), typeof(bool))]
internal sealed class ReverseBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new InvalidOperationException("Converter cannot convert back.");
}
