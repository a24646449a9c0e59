/*
 * Turns bound values into header text, enabled flags or a Visibility for WPF multi-bindings, with
 * the string converter parameter choosing the case. Most cases read the first value, parse it as
 * an integer mode number and fall back to an empty string, false or Collapsed when values are
 * missing or do not parse. IsLayerEnabled instead compares two values. ConvertBack throws, so a
 * two-way binding through this converter would fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Charts
{
    class TrajectoryProfileConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
            {
                return null;
            }

            // A parameter that is not a string becomes null here, matches no case and falls
            // through to the null result at the end.
            var par = parameter as string;
            if (par == "StatisticsTableHeader")
            {
                if (values.Length == 0)
                {
                    return string.Empty;
                }

                // The header text is the first StatItem's ValueLabel. A first value that is not an
                // IEnumerable<StatItem>, or an empty list, gives an empty string.
                var list = values.First() as IEnumerable<StatItem>;
                if (list == null || !list.Any())
                {
                    return string.Empty;
                }

                return list.First().ValueLabel;
            }
            if (par == "IsVariableToolbarEnabled")
            {
                if (values.Length == 0)
                {
                    return false;
                }

                int gap;
                // The mode is read from the value's text, so it must format as an integer: 0 gives
                // false, 2 gives true, and text such as "abc" gives false.
                if (Int32.TryParse(values[0].ToString(), out gap))
                {
                    if (gap == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            if (par == "IsFeatureToolbarEnabled")
            {
                if (values.Length == 0)
                {
                    return false;
                }

                int gap;
                // Same parsing as the variable toolbar, but here 1 disables: 0 gives true, 1 gives
                // false.
                if (Int32.TryParse(values[0].ToString(), out gap))
                {
                    if (gap == 1)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            if (par == "IsLayerEnabled")
            {
                // Expects exactly two values, the feature collection first and the feature to test
                // second.
                if (values.Count() != 2)
                {
                    return false;
                }

                var features = values[0] as IEnumerable<TrajectoryFeature>;
                if (features == null)
                {
                    return false;
                }
                var feature = values[1] as TrajectoryFeature;
                if (feature == null)
                {
                    return false;
                }

                // The first feature in the collection is the one disabled. An empty collection
                // gives null from FirstOrDefault, which cannot match the non-null feature, so the
                // result is true.
                if (features.FirstOrDefault() == feature)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (par == "IsLayerColumnVisible")
            {
                if (values.Length == 0)
                {
                    return Visibility.Collapsed;
                }

                int gap;
                if (Int32.TryParse(values[0].ToString(), out gap))
                {
                    // The layer column is shown only when the mode equals ColumnMode.Drilldown.
                    if (gap == (int)ColumnMode.Drilldown)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            if (par == "IsRowHandleVisible")
            {
                if (values.Length == 0)
                {
                    return Visibility.Collapsed;
                }

                int gap;
                if (Int32.TryParse(values[0].ToString(), out gap))
                {
                    // For a parsed mode the result is the opposite of the layer column: hidden in
                    // Drilldown and shown otherwise. Text that does not parse still gives
                    // Collapsed.
                    if (gap == (int)ColumnMode.Drilldown)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            if (par == "IsSymbolColumnVisible")
            {
                if (values.Length == 0)
                {
                    return Visibility.Collapsed;
                }

                int gap;
                if (Int32.TryParse(values[0].ToString(), out gap))
                {
                    // The symbol column is hidden only in ColumnMode.Browse.
                    if (gap == (int)ColumnMode.Browse)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }

            // A parameter that matches none of the names above yields null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is provided.
            throw new NotSupportedException();
        }
    }
}
