/*
 * Turns a reviewer operator into its enum name for display, and parses the name back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>The text of a reviewer operator.</summary>
  internal class OperatorToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();

    /// <summary>
    /// Text that is not an operator's name, including null, leaves the source unchanged through
    /// Binding.DoNothing; the parse is case-sensitive.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
      Enum.TryParse(value as string, out ReviewerOperator op) ? op : Binding.DoNothing;
  }
}
