using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Core
{
  /// <summary>A multi-value converter that calculates the available width for the content area of the full-screen Backstage.</summary>
  /// <remarks>The values must provide the total width and the width of the backstage tab control.</remarks>
  internal class BackstageContentWidthConverter : IMultiValueConverter
  {
    /// <summary>This conversion is performed in the OneWay direction only.</summary>
    /// <param name="values">The available space and the width of the backstage tab control (which includes the navigation menu).</param>
    /// <param name="targetType">This parameter is unused.</param>
    /// <param name="parameter">This parameter is unused.</param>
    /// <param name="culture">This parameter is unused.</param>
    /// <returns>The content width of the backstage.</returns>
    /// <exception cref="System.NotSupportedException">ConvertBack is not supported for the one-way binding.</exception>
    #region IMultiValueConverter Members

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A count other than two, or an unset value, yields zero width instead of throwing.
      double width = 0;
      if (values.Length != 2)
        return width;
      // Sources can report UnsetValue before bindings resolve; casting that to double would throw.
      if (values.Any(v => v == DependencyProperty.UnsetValue))
        return width;
      // Both values must be boxed doubles, or the cast throws.
      var totalWidth = (double)values[0];
      var navigationMenuWidth = (double)values[1];

      // For example, a total of 1200 and a menu of 250 give 950. The result is not clamped, so a
      // wider menu gives a negative width.
      width = totalWidth - navigationMenuWidth;

      return width;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
