using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// The text of an attribute set tree item: its name, then the other bound values (source object
  /// id, owner) in parentheses when they are set.
  /// </summary>
  internal sealed class ComboBoxNameConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values == null || values.Length == 0)
        return string.Empty;
      string name = values[0] == DependencyProperty.UnsetValue ? string.Empty : System.Convert.ToString(values[0], culture);
      var others = values.Skip(1).Where(v => v != null && v != DependencyProperty.UnsetValue)
        .Select(v => System.Convert.ToString(v, culture)).Where(v => !string.IsNullOrEmpty(v)).ToList();
      return others.Count == 0 ? name : $"{name} ({string.Join(", ", others)})";
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
