/*
 * WPF converters for display. RowStandardizationConverter shows a weight divided by the sum of all
 * weights in the panel's SelectionData, StatisticsDecimalConverter formats numbers through the
 * shared statistics formatter, and MultiValueOrGateToVisibility ORs boolean inputs into a
 * Visibility. The first two return the value unchanged on ConvertBack, and the multi-value
 * converter throws.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class RowStandardizationConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The value must be a boxed double; any other boxed type throws InvalidCastException on
      // unboxing.
      double val = (double)value;
      if (val < 0) // special value to indicate don't statistics. Statistics might not have been computed yet or can not be computed
        return "\x2a"; // *
      ParametersViewModel panel = NEUtilities.GetMainDockPanel()?.Parameters;
      // Without a panel there are no weights to sum, so the raw value is formatted.
      if(panel is null)return NEUtilities.GetDoublePresentationValue(val, culture);
      // Example: weights 1, 1 and 2 sum to 4, so a weight of 2 displays as 0.5.
      double? sum = panel?.SelectionData?.Sum((x) => x.Weight);
      // A zero or missing sum would make the division meaningless, so the raw value is shown
      // instead.
      if (sum.HasValue == false || sum.Value == 0) return NEUtilities.GetDoublePresentationValue(val, culture);
      return NEUtilities.GetDoublePresentationValue(val / sum.Value, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value;
    }
  }

  public class StatisticsDecimalConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Only double, int and long are formatted; float, decimal, strings and null pass through
      // unchanged.
      if (value is double || value is int || value is System.Int64)
      {
        return NEUtilities.GetDoubleStatisticsPresentationValue(System.Convert.ToDouble(value), culture);
      }
      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value;
    }
  }
  // convert the visibility based on a condition
  public class MultiValueOrGateToVisibility : IMultiValueConverter
  {
    /// <summary>
    /// Example: {false, true} gives Visible; {false, false} or an empty array gives Collapsed, and
    /// so does {true, null}, because null is not a bool.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      
      //consider them collapsed if not all are bool
      if(values.Any(x => !(x is bool)))
      {
        return System.Windows.Visibility.Collapsed;
      }
      var vals = values.Select(x => (bool)x);
      foreach (var val in vals)
      {
        if (val)
          return System.Windows.Visibility.Visible;
      }
      return System.Windows.Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
