using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// Shortens a long text to its first MaxLength characters followed by an ellipsis.
  /// </summary>
  internal sealed class TruncateConverter : IValueConverter
  {
    private const int MaxLength = 100;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string text = value as string;
      if (text == null || text.Length <= MaxLength)
        return text;
      return text.Substring(0, MaxLength) + "\u2026";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
