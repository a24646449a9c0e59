/*
 * Turns sets of bound values from the chart properties pane into header text, visibility values
 * and enabled states, with the binding's converter parameter string choosing which result is
 * produced. Convert first drops any non-string parameter, then answers a null values array with
 * fixed defaults per parameter. Otherwise it runs the branch for that parameter, which checks the
 * array length and reads elements by position. Unknown parameters, and a series header request
 * whose plot type matches no case, fall through to a final table that repeats the null-case
 * defaults. ConvertBack throws, so bindings using this converter must be one way.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Holds no fields, so each result depends only on the values and parameter passed to Convert,
    /// and one instance can serve many bindings.
    /// </summary>
    internal class TemporalProfileConverter : System.Windows.Data.IMultiValueConverter
    {
        // MultiValue converter to handle the different Chart Panel Property box layout multi-binding
        // For Temporal profile, this implements the table header for the series and raster layers
        // tied to the series where available.

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter is the lookup key; a null or non-string parameter yields null for
            // every binding.
            string sParam = parameter as string;
            if (sParam == null)
                return null;

            // sometimes the properties page comes up before the values are set
            if (values == null)
            {
                // for the series table header value
                if (sParam.Equals("SeriesTableHeader"))
                    return string.Empty;
                else if (sParam.Equals("IsLocationAsteriskVisible"))
                    return Visibility.Visible;
                else if (sParam.Equals("IsSeriesAsteriskVisible"))
                    return Visibility.Visible;
                else if (sParam.Equals("IsDeleteSeriesEnabled"))
                    return false;
                else if (sParam.Equals("IsMoveUpSeriesEnabled"))
                    return false;
                else if (sParam.Equals("IsMoveDownSeriesEnabled"))
                    return false;
                else if (sParam.Equals("IsResetSeriesEnabled"))
                    return false;
                else
                    return null;
            }

            // return a string or a visibility ...
            if (sParam.Equals("SeriesTableHeader"))
            {
                // Expects the plot type, a location collection, a collection of series collections
                // and the current series collection, in that order; any other count gives an empty
                // header.
                if (values.Length != 4)
                    return string.Empty;

                // Direct cast, so the first value must be a boxed ChartTemporalProfilePlotType;
                // any other type throws here.
                var plotType = (ChartTemporalProfilePlotType)values[0];
                if ((plotType == ChartTemporalProfilePlotType.LineVariablesTime) || (plotType == ChartTemporalProfilePlotType.BarVariablesTime))
                {
                    return ChartPaneRes.TemporalProfileChartVariablesLabel;
                }
                else if ((plotType == ChartTemporalProfilePlotType.LineBandsTime) || (plotType == ChartTemporalProfilePlotType.BarBandsTime))
                {
                    return ChartPaneRes.TemporalProfileChartBandsLabel;
                }
                else if (plotType == ChartTemporalProfilePlotType.LineRasterLayersTime)
                {
                    var locations = values[1] as ObservableCollection<Location>;
                    var alllocations = values[2] as ObservableCollection<ObservableCollection<Series>>;
                    var series = values[3] as ObservableCollection<Series>;
                    if ((locations == null) || (alllocations == null) || (series == null))
                        return string.Empty;

                    // The current series collection's position in the outer collection picks the
                    // matching location. For example, if it is the third inner collection, pos is
                    // 2 and the third location's label is shown. If it is not found, IndexOf gives
                    // -1 and ElementAtOrDefault returns null, so the header is empty.
                    var pos = alllocations.IndexOf(series);
                    var loc = locations.ElementAtOrDefault(pos);
                    if (loc == null)
                        return string.Empty;

                    return loc.Label;
                }
                else if ((plotType == ChartTemporalProfilePlotType.BoxPlotBandsTime) || (plotType == ChartTemporalProfilePlotType.HistogramBandsTime))
                {
                    return ChartPaneRes.TemporalProfileChartSelectBandsLabel;
                }
            }
            else if (sParam.Equals("IsLocationAsteriskVisible"))
            {
                // The single value must be the location collection; the asterisk stays visible
                // until it holds at least one location.
                if (values.Length != 1)
                    return Visibility.Visible;

                var locations = values[0] as ObservableCollection<Location>;
                if (locations == null)
                    return Visibility.Visible;

                if (locations.Count == 0)
                    return Visibility.Visible;

                return Visibility.Hidden;
            }
            else if (sParam.Equals("IsSeriesAsteriskVisible"))
            {
                if (values.Length != 2)
                    return Visibility.Visible;

                // Only the second value is read; the first is only counted by the length check.
                var series = values[1] as ObservableCollection<Series>;
                if (series == null)
                    return Visibility.Visible;

                //if all series values are empty
                if (series.All((it) => string.IsNullOrEmpty(it.Value)))
                    return Visibility.Visible;

                // Reached once any series has a non-empty Value. An empty collection makes All
                // true, so the asterisk shows.
                return Visibility.Hidden;
            }
            else if (sParam.Equals("IsDeleteSeriesEnabled"))
            {
                if (values.Length != 3)
                    return false;
                var ptype = -1;
                // The third value is accepted if its text parses as an integer. When it equals
                // LineBandsTime the series box is read only, so deletion is off. Text that does
                // not parse skips this check.
                if (int.TryParse(values[2].ToString(), out ptype))
                {
                    if (ptype == (int)ChartTemporalProfilePlotType.LineBandsTime)
                        return false; // read only box
                }
                // check for deletable series selection
                var selectedSeries = (values[1] as ObservableCollection<Series>)
                    ?.Where(si => si.IsSelected);
                // Enabled when at least one series is selected; a value that is not a series
                // collection gives false.
                return selectedSeries != null && selectedSeries.Count() > 0;
            }
            else if (sParam.Equals("IsMoveUpSeriesEnabled"))
            {
                if (values.Length != 2)
                    return false;
                // check to see if the first selected item is the first in the collection
                var series = (values[1] as ObservableCollection<Series>);
                if (series == null)
                    return false;
                var selSeries = series.Where(si => si.IsSelected);
                // With series A, B, C and B and C selected, the first selected item is at index 1,
                // so move up is enabled. If A is selected it is at index 0 and the button is
                // disabled.
                return selSeries.Count() != 0 && series.IndexOf(selSeries.FirstOrDefault()) != 0;
            }
            else if (sParam.Equals("IsMoveDownSeriesEnabled"))
            {
                if (values.Length != 2)
                    return false;
                // check to see if the last selected item is the last in the collection
                var series = (values[1] as ObservableCollection<Series>);
                if (series == null)
                    return false;
                var selSeries = series.Where(si => si.IsSelected);
                // With A, B, C and A and B selected, the last selected item is at index 1, not 2,
                // so move down is enabled. Selecting C disables it.
                return selSeries.Count() != 0 && series.IndexOf(selSeries.LastOrDefault()) != series.Count() - 1;
            }
            else if (sParam.Equals("IsResetSeriesEnabled"))
            {
                if (values.Length != 3)
                    return false;
                var ptype = -1;
                // Same read-only test as delete. Otherwise reset is enabled whenever the
                // collection holds any series. A missing collection makes the lifted comparison
                // null != true, which is false.
                if (int.TryParse(values[2].ToString(), out ptype))
                {
                    if (ptype == (int)ChartTemporalProfilePlotType.LineBandsTime)
                        return false; // read only box
                }
                // check to see that we have some series
                return (values[1] as ObservableCollection<Series>)?.Count() > 0;
            }
            else if (sParam.Equals("StatisticsTableHeader"))
            {
                if (values.Length == 0)
                    return string.Empty;
                // Only the first value is used. The header is the ValueLabel of its first item,
                // and is empty when the value is not a StatItem sequence or has no items.
                var stats = values.First() as System.Collections.Generic.IEnumerable<StatItem>;
                if (stats == null)
                    return string.Empty;
                if (!stats.Any())
                    return string.Empty;
                return stats.First().ValueLabel;
            }
            else if (sParam.Equals("AreChangeDetectionOptionsVisible"))
            {
                if (values.Length == 0)
                    return Visibility.Collapsed;

                    // The first value is parsed from its text; any number other than -1 shows the
                    // options, while unparseable text throws.
                    if (int.Parse(values[0].ToString()) != -1)
                       return Visibility.Visible;
                return Visibility.Collapsed;
            }
            else if (sParam.Equals("AreCCDCOptionsVisible"))
            {
                if (values.Length == 0)
                    return Visibility.Collapsed;

                // Shown only when the first value's text parses to 0.
                if (int.Parse(values[0].ToString()) == 0) 
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            else if (sParam.Equals("AreLandTrendROptionsVisible"))
            {
                if (values.Length == 0)
                    return Visibility.Collapsed;

                // Shown only when the first value's text parses to 1.
                if (int.Parse(values[0].ToString()) == 1)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            else if (sParam.Equals("IsTrendVisible"))
            {
                if (values.Length == 0)
                    return Visibility.Collapsed;

                // Both values are unboxed as bool, so two values are needed; the element is shown
                // only when neither flag is set.
                var isTrendLine = (bool)values[0];
                var isCusum = (bool)values[1];

                if (!isTrendLine && !isCusum)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }

            // Defaults for unknown parameters, which get null, and for a series table header
            // request whose plot type matches none of the cases above. Every other branch returns
            // on its own.
            if (sParam.Equals("SeriesTableHeader"))
                return string.Empty;
            else if (sParam.Equals("IsLocationAsteriskVisible"))
                return Visibility.Visible;
            else if (sParam.Equals("IsSeriesAsteriskVisible"))
                return Visibility.Visible;
            else if (sParam.Equals("IsDeleteSeriesEnabled"))
                return false;
            else if (sParam.Equals("IsMoveUpSeriesEnabled"))
                return false;
            else if (sParam.Equals("IsMoveDownSeriesEnabled"))
                return false;
            else if (sParam.Equals("IsResetSeriesEnabled"))
                return false;
            else
                return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings that push a value back from the target throw here; only source-to-target
            // conversion is supported.
            throw new System.NotImplementedException();
        }
    }
}
