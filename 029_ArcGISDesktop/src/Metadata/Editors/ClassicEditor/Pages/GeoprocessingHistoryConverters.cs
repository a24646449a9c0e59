using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
  /// <summary>
  /// The name of the tool of a geoprocessing history entry: the last part of its ToolSource (the tool's
  /// path in its toolbox), as the history's tool column shows it.
  /// </summary>
  class GeoprocessingHistoryToolSourceToNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var toolSource = value as string;
      if (string.IsNullOrEmpty(toolSource))
        return string.Empty;
      var trimmed = toolSource.TrimEnd('\\', '/');
      var index = trimmed.LastIndexOfAny(new[] { '\\', '/' });
      return index < 0 ? trimmed : trimmed.Substring(index + 1);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
  }

  /// <summary>
  /// The date and time of a geoprocessing history entry (its Date, yyyyMMdd, and Time, HHmmss,
  /// attributes) as one text in the en-US form that the history's date column sorts by; the two texts
  /// as they are where they are no date.
  /// </summary>
  class GeoprocessingHistoryDatetimeConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      var date = values != null && values.Length > 0 ? values[0] as string : null;
      var time = values != null && values.Length > 1 ? values[1] as string : null;
      if (DateTime.TryParseExact((date ?? string.Empty) + (time ?? string.Empty).PadLeft(6, '0'), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
        return dateTime.ToString(CultureInfo.GetCultureInfo("en-US"));
      return ((date ?? string.Empty) + " " + (time ?? string.Empty)).Trim();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
