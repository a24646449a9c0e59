/*
 * Handles metadata notifications for a temporal profile chart and rebuilds its default titles.
 * OnChartMetaDataChanged ignores events for other layers or charts. For the rest it either copies
 * the automatic y-axis bounds reported by the rendered chart into MinimumBound and MaximumBound,
 * or reads the interval size, interval units and statistics from the metadata text.
 * _bMetadataUpdating stays raised for the whole handler. UpdateGeneralProperties builds default
 * chart, x-axis and y-axis titles from the selected series, variable, dimension and aggregation,
 * and copies them into a given CIMChart wherever automatic titles are on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Globalization;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using Microsoft.Win32;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.Views;

namespace ArcGIS.Desktop.Charts
{
    partial class TemporalProfileChartDataViewModel : ChartViewModelBase
    {
        private void OnChartMetaDataChanged(ChartMetaDataChangedEventArgs obj)
        {
            try
            {
                //only intercept when urls match and this is our chart  
                if (obj.LayerURI != SelectedMapMember.URI || obj.ChartName != SelectedChart.ChartName)
                    return;

                // Raised before any branch; the finally block lowers it again on every exit,
                // including the early returns and exceptions.
                _bMetadataUpdating = true;
                if (obj.IsUpdatedFromJsChart)
                {
                    //this is the case when color changed, scale changed or the user zoomed in the chart .
                    if (obj.MetaData == null && obj.Option != "Axes")
                    {
                        _bMetadataUpdating = false;
                        return;
                    }


                    var serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
                    Dictionary<string, string> axes = null;

                    // The metadata is read as a flat JSON object of string values; a missing
                    // axisYMin or axisYMax key throws and is caught below.
                    axes = serializer.Deserialize<Dictionary<string, string>>(obj.MetaData);

                    if (this.CalculateAutomaticMin)
                    {
                        _bSetByViewModel = true;
                        // Invariant culture, so "12.5" parses the same under any UI locale.
                        MinimumBound = double.Parse(axes["axisYMin"], CultureInfo.InvariantCulture.NumberFormat);
                        _bSetByViewModel = false;
                    }
                    if (this.CalculateAutomaticMax)
                    {
                        _bSetByViewModel = true;
                        MaximumBound = double.Parse(axes["axisYMax"], CultureInfo.InvariantCulture.NumberFormat);
                        _bSetByViewModel = false;
                    }
                }
                else
                {
                    if (obj.MetaData == null)
                    {
                        // Without metadata, statistics are cleared by replacing them with an empty
                        // collection.
                        StatsCollection = new ObservableCollection<ObservableCollection<StatItem>>();
                        _bMetadataUpdating = false;
                        return;
                    }

                    // Read by string search rather than JSON parsing. The size must be followed by
                    // a comma, e.g. "\"interval_size\":3," gives 3. Any parse failure lands in the
                    // catch below, which traces it, and skips the remaining steps.
                    int pos = obj.MetaData.IndexOf("\"interval_size\":");
                    if (pos >= 0)
                    {
                        pos += "\"interval_size\":".Length;
                        int end = obj.MetaData.IndexOf(",", pos);
                        int intervalSize = int.Parse(obj.MetaData.Substring(pos, end - pos));

                        // -1 means no default recorded yet, so only the first metadata received
                        // sets the default interval.
                        if (_defaultTimeInterval == -1)
                            _defaultTimeInterval = intervalSize;

                        // Units are read the same way, as the text between the quotes after the
                        // key; e.g. "\"interval_units\":\"days\"" gives days.
                        pos = obj.MetaData.IndexOf("\"interval_units\":\"");
                        pos += "\"interval_units\":\"".Length;
                        end = obj.MetaData.IndexOf("\"", pos);
                        string strIntervalUnitsVal = obj.MetaData.Substring(pos, end - pos);
                        IntervalSize = intervalSize;

                        if (TimeUnits != null)
                        {
                            // Matches on each unit's Type; FindIndex returns -1 when none matches.
                            TimeUnitSelectedIndex = TimeUnits.FindIndex(tu => tu.Type == strIntervalUnitsVal);

                            if (_defaultTimeUnits == -1)
                                _defaultTimeUnits = TimeUnitSelectedIndex;


                            // E.g. IntervalSize 3 with a unit Name of "Days" gives "3 Days ",
                            // trailing space included.
                            TimeIntervalString = String.Format("{0} {1} ", IntervalSize, TimeUnits[TimeUnitSelectedIndex].Name);
                        }
                    }

                    // Reached only if interval parsing did not throw.
                    UpdateStatistics(obj.MetaData);

                }

            }
            catch (Exception ex)
            {
                // Errors are traced and not rethrown, so a bad payload leaves the chart as it was.
                System.Diagnostics.Trace.TraceError("Chart metadata could not be applied: {0}", ex);
            }
            finally
            {
                _bMetadataUpdating = false;
            }
        }

        /// <summary>
        /// Updates the Chart title, horizontal axis name and vertical axis name.
        /// </summary>
        /// <param name="currentCIMChart"></param>
        internal void UpdateGeneralProperties(CIMChart currentCIMChart = null)
        {

            string strSeriesTitle = String.Empty;
            List<string> strValueSeriesLabels = new List<string>();

            // Lists distinct labels of series with a non-empty Value, e.g. labels A, A, B give "A,
            // B"; Distinct works per group, so a label repeated across groups appears again.
            if (PlotType == default(ChartTemporalProfilePlotType))
            {
                foreach (ObservableCollection<Series> seriesItems in SeriesCollection)
                {
                    strValueSeriesLabels.AddRange(seriesItems.Where(si => si.Value.Length > 0).Select(si => si.Label).Distinct());
                }
                strSeriesTitle = String.Join(", ", strValueSeriesLabels);
            }
            else if (VariableSelectedIndex > 0)
            {
                // Index 0 is skipped here and for the dimension below.
                strSeriesTitle = VariableList.ElementAt(VariableSelectedIndex);
                strValueSeriesLabels.Add(strSeriesTitle);
            }

            if (DimensionSelectedIndex > 0)
            {
                // Appends " at " and the selected dimension to the series title.
                strSeriesTitle = strSeriesTitle + " at " + DimensionList.ElementAt(DimensionSelectedIndex);
            }

            if (IsChangeDetection)
            {
                // The change detection title uses the key of the selected plot type.
                ChartTitleByDefault = string.Format(Local.ChartTitleChangeDetection, strSeriesTitle, _plotTypes.Keys.ElementAt(_plotTypeSelectedIndex));
            }
            else
            {
                // The aggregation is lowercased, or left empty when it is NONE.
                ChartTitleByDefault = string.Format(Local.ChartTitleTemporalProfile,
                                                    _xAxisSelectedItem.FieldAlias, strSeriesTitle,
                                                    (AggregationSelectedItem != ChartPaneRes.NONE) ? AggregationSelectedItem.ToLower() : "");
            }

            // The view model defaults are always updated; the CIMChart is changed only when one is
            // passed and its automatic title is on.
            if (currentCIMChart != null && currentCIMChart.GeneralProperties.UseAutomaticTitle)
                currentCIMChart.GeneralProperties.Title = ChartTitleByDefault;

            XAxisTitleByDefault = _xAxisSelectedItem.FieldAlias;
            // Axes[0] holds the horizontal axis and Axes[1] the vertical axis.
            if (currentCIMChart != null && currentCIMChart.Axes[0].UseAutomaticTitle)
                currentCIMChart.Axes[0].Title = XAxisTitleByDefault;


            //vertical axis title

            string strVerticalAxisTitle;
            string strVariables = string.Empty;
            // More than one label gives the generic Values text, one gives that label, and none
            // gives null.
            if (strValueSeriesLabels.Count > 1)
            {
                strVariables = ChartPaneRes.Values;
            }
            else
            {
                strVariables = strValueSeriesLabels.FirstOrDefault();
            }

            string strModeVal;

            strModeVal = ChartUtils.InitCap(AggregationSelectedItem);


            // Without aggregation the title is just the variables text; otherwise Local.Of
            // combines the capitalized aggregation with it.
            YAxisTitleByDefault = 
                this.AggregationSelectedItem == ChartPaneRes.NONE
                ? strVariables
                : string.Format(Local.Of, strModeVal, strVariables);


            if (currentCIMChart != null && currentCIMChart.Axes[1].UseAutomaticTitle)
                currentCIMChart.Axes[1].Title = YAxisTitleByDefault;

        }
    }
}
