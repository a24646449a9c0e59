/*
 * Converts the values of a WPF multi-binding into a header label, a column visibility or an
 * enabled flag, picking the conversion by the string given as the converter parameter. Each branch
 * checks the types of the bound values and falls back to an empty string, Hidden or false when a
 * value is missing or of the wrong type. A null values array or an unknown parameter yields null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Charts
{
  internal class SurfaceProfileConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values == null)
        return null;

      string param = parameter as string;

      //return only the first value.
      if (param == "StatisticsTableHeader")
      {
        if (values.Length == 0)
          return string.Empty;

        var statsCollection = values.First() as IEnumerable<StatItem>;
        if (statsCollection == null)
          return string.Empty;

        // First() throws on an empty collection, so an empty collection gives an empty header.
        if (!statsCollection.Any())
          return string.Empty;
        StatItem statItem = statsCollection.First();
        return statItem.ValueLabel;
      }
      // SurfaceColumn
      else if (param == "SeriesValueColumn")
      {
        IEnumerable<Series> series = values.First() as IEnumerable<Series>;
        if (series == null)
          return Visibility.Hidden;

        // Only the first series decides: an empty collection leaves the column Visible, while a
        // first series without a ValueList hides it.
        if (series.Count() > 0 && series.First().ValueList == null)
          return Visibility.Hidden;

        return Visibility.Visible;
      }
      // Surface1Column
      else if (param == "SeriesValue1Column")
      {
        IEnumerable<Series> series = values.First() as IEnumerable<Series>;
        if (series == null)
          return Visibility.Hidden;

        // Same rule as the ValueList column, applied to ValueList1.
        if (series.Count() > 0 && series.First().ValueList1 == null)
          return Visibility.Hidden;

        return Visibility.Visible;
      }
      // Surface2Column
      else if (param == "SeriesValue2Column")
      {
        IEnumerable<Series> series = values.First() as IEnumerable<Series>;
        if (series == null)
          return Visibility.Hidden;

        // Same rule again, applied to ValueList2.
        if (series.Count() > 0 && series.First().ValueList2 == null)
          return Visibility.Hidden;

        return Visibility.Visible;
      }

      // IsSeriesValueEnabled
      //formula: isSeriesValueEnabled = indexOfChartType != -1 && !(indexOfChartType == 1 && series.FirstOrDefault() == serie);
      if (param == "IsSeriesValueEnabled")
      {
        // The values must be, in order, the chart type index, the series collection and the series
        // for the current row.
        if (values.Count() != 3)
          return false;
        // The unboxing cast throws if the first value is not a boxed int, for example an unset
        // binding value, so such a value is not enabled.
        if (!(values.First() is int))
          return false;
        int indexOfChartType = (int)values.First();
        if (indexOfChartType == -1)
          return false;
        IEnumerable<Series> series = values[1] as IEnumerable<Series>;
        if (series == null)
          return false;
        Series serie = values[2] as Series;
        // Casting to object forces a plain reference null check, bypassing any == operator that
        // Series may define.
        if ((object)serie == null)
          return false;
        // With index 1, only the first series in the collection, matched by reference, is
        // disabled; index 1 with the second series returns true.
        if (indexOfChartType == 1 && ReferenceEquals(series.FirstOrDefault(), serie))
          return false;
        return true;
      }

      return null;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // The conversion is one-way, so any write-back throws.
      throw new NotSupportedException();
    }
  }
}
