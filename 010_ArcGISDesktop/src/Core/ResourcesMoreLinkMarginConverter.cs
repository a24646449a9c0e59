/*
 * Computes the left margin for a "more" link so that its right edge lines up with the rightmost
 * child of a WrapPanel. It falls back to 5 for malformed input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;

namespace ArcGIS.Desktop.Core
{
  internal class ResourcesMoreLinkMarginConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var margin = 5.0;

      // Exactly three values are required; values[0] is checked for null but never read.
      if (values.Count() != 3)
        return margin;
      if (values.Any(v => v == null || v == DependencyProperty.UnsetValue))
        return margin;

      var panel = values[1] as WrapPanel;
      var moreLink = values[2] as FrameworkElement;

      if (panel != null && moreLink != null && panel.Children.Count > 0)
      {
        // Example: a child at X=120 with width 80 ends at 200. A 60-wide link then gets a margin
        // of 140, and a negative result is clamped to 0.
        var maxRightEdge = panel.Children.Cast<FrameworkElement>()
            .Max(child => child.TranslatePoint(new Point(child.ActualWidth, 0), panel).X);

        margin = Math.Max(0,maxRightEdge - moreLink.ActualWidth);
      }

      return margin;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
