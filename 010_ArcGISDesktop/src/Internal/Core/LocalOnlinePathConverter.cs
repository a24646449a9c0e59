using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The path an item's popup shows: its link on the portal for a portal item, its path (as its
  /// tooltip gives it) for anything else. The values are the hyperlink, the tooltip path and the
  /// item type id.
  /// </summary>
  internal class LocalOnlinePathConverter : IMultiValueConverter
  {
    public static readonly LocalOnlinePathConverter Converter = new LocalOnlinePathConverter();

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values == null || values.Length != 3)
        return string.Empty;
      string hyperlink = values[0] as string;
      string path = values[1] as string;
      string typeID = values[2] as string;
      if (typeID != null && typeID.StartsWith("portal", StringComparison.Ordinal) && !string.IsNullOrEmpty(hyperlink))
        return hyperlink;
      return path ?? string.Empty;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
      new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
  }
}
