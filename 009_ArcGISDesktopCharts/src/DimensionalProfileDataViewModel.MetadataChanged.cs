/*
 * Reacts to chart metadata notifications for the selected layer and chart, and builds the default
 * chart and axis titles. A notification from the JavaScript chart only copies the axes' automatic
 * minimum and maximum flags from the stored CIM chart. Any other notification forwards selection
 * metadata, reads the interval size and units out of the metadata text, and refreshes the
 * statistics. _bMetadataUpdating is true while a notification is applied. UpdateGeneralProperties
 * derives titles from the plot type, variable, dimension and aggregation selections, and writes
 * each one into a supplied CIM chart only where that title is set to automatic.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Handles chart metadata notifications for this view model. Async void so the event source
        /// does not wait; every exception is traced by the catch below, and the finally always
        /// clears _bMetadataUpdating, including on the early returns.
        /// </summary>
        private async void OnChartMetaDataChanged(ChartMetaDataChangedEventArgs obj)
        {
            try
            {
                // Notifications for another layer or chart are dropped before the flag is set.
                if (obj.LayerURI != SelectedMapMember.URI || obj.ChartName != SelectedChart.ChartName) return;
                _bMetadataUpdating = true;

                if (obj.IsUpdatedFromJsChart)
                {
                    // With no metadata from the JavaScript chart, only the "Axes" option still
                    // goes on to read the axis flags.
                    if (obj.MetaData == null && obj.Option != "Axes")
                    {
                        _bMetadataUpdating = false;
                        return;
                    }

                    CIMChart chart = await SelectedChart.getCIMChartAsync();
                    // Axes are read by position: index 0 is the x axis and 1 the y axis. Index 2,
                    // the secondary x axis, is read only for dimension profiles.
                    CalculateAutomaticXMin = chart.Axes[0].CalculateAutomaticMinimum;
                    CalculateAutomaticXMax = chart.Axes[0].CalculateAutomaticMaximum;
                    CalculateAutomaticYMin = chart.Axes[1].CalculateAutomaticMinimum;
                    CalculateAutomaticYMax = chart.Axes[1].CalculateAutomaticMaximum;
                    if (IsDimensionProfile)
                    {
                        CalculateAutomaticSecondaryXMin = chart.Axes[2].CalculateAutomaticMinimum;
                        CalculateAutomaticSecondaryXMax = chart.Axes[2].CalculateAutomaticMaximum;
                    }
                    return;
                }

                // Selection changes are forwarded only for non-axis options with non-empty
                // metadata.
                if (!string.IsNullOrEmpty(obj.MetaData) && obj.Option != "Axes" && obj.ChartName == SelectedChart.ChartName)
                    await OnDimensionalProfileSelectionChanged(obj.Option, obj.MetaData);

                // Null metadata clears the statistics. Empty but non-null metadata still reaches
                // the text search and statistics below.
                if (obj.MetaData == null)
                {
                    StatsCollection = new ObservableCollection<ObservableCollection<StatItem>>();
                    _bMetadataUpdating = false;
                    return;
                }
                // Values are found by plain text search, not JSON parsing. The size is the text
                // from just after "interval_size": up to the next comma, so "interval_size":3,
                // gives 3. The units are the text between the quotes that follow
                // "interval_units":.
                int indx = obj.MetaData.IndexOf("\"interval_size\":");
                if (indx >= 0)
                {
                    indx += "\"interval_size\":".Length;
                    int indxsemi = obj.MetaData.IndexOf(",", indx);
                    int intervalSize = Int32.Parse(obj.MetaData.Substring(indx, indxsemi - indx));
                    // -1 marks a default as unset, so only the first metadata that carries an
                    // interval becomes the default.
                    if (_defaultTimeInterval == -1)
                        _defaultTimeInterval = intervalSize;

                    indx = obj.MetaData.IndexOf("\"interval_units\":\"");
                    indx += "\"interval_units\":\"".Length;
                    indxsemi = obj.MetaData.IndexOf("\"", indx);
                    string strIntervalUnitsVal = obj.MetaData.Substring(indx, indxsemi - indx);

                    IntervalSize = intervalSize;
                    if (TimeUnits != null)
                    {
                        // The units text is matched against each entry's Type, and the matching
                        // entry's Name is shown. For example, size 3 with a unit named Days gives
                        // "3 Days " with a trailing space.
                        TimeUnitSelectedIndex = TimeUnits.FindIndex(tu => tu.Type == strIntervalUnitsVal);
                        if (_defaultTimeUnits == -1)
                            _defaultTimeUnits = TimeUnitSelectedIndex;

                        TimeIntervalString = string.Format("{0} {1} ", IntervalSize, TimeUnits[TimeUnitSelectedIndex].Name);
                    }
                }
                // Statistics are refreshed from the full metadata text, whether or not it held
                // interval values.
                UpdateStatistics(obj.MetaData, null);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data OnChartMetaDataChanged : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data OnChartMetaDataChanged : end ---");
            }
            finally
            {
                _bMetadataUpdating = false;
            }
        }

        /// <summary>
        /// Builds default titles from the current selections. With a null chart, only the
        /// view-model title properties change. With a chart, each of its titles that is flagged
        /// automatic is overwritten. The chart needs at least two axes, or three for dimension
        /// profiles.
        /// </summary>
        internal void UpdateGeneralProperties(CIMChart currentCIMChart = null)
        {
            string sYAxis = string.Empty;
            List<string> uniqueSeriesYValueFields = new List<string>();

            if (PlotType == ChartDimensionalProfilePlotType.ChartDimensionalProfilePlotTypeLine
                || PlotType == ChartDimensionalProfilePlotType.ChartDimensionalProfilePlotTypeScatter
                || PlotType == ChartDimensionalProfilePlotType.ChartDimensionalProfilePlotTypeStackedArea)
            {
                // Labels are made distinct only within each series list, so a label shared by two
                // lists appears twice in the joined text. Series with an empty Value are left out.
                foreach (ObservableCollection<Series> seriesList in SeriesCollection)
                {
                    uniqueSeriesYValueFields.AddRange(seriesList.Where(si => si.Value.Length != 0).Select(si => si.Label).Distinct());
                }
                sYAxis = string.Join(", ", uniqueSeriesYValueFields);
            }
            else if (VariableSelectedIndex > 0)
            {
                // An index of 0 counts as no selection here and for the dimension below, which
                // leaves the y text unchanged.
                sYAxis = Variables.ElementAt(VariableSelectedIndex);
                uniqueSeriesYValueFields.Add(sYAxis);
            }

            if (DimensionSelectedIndex > 0)
            {
                // For example, y text "Temp" with dimension "Depth" gives "Temp at Depth".
                sYAxis = sYAxis + " at " + Dimensions.ElementAt(DimensionSelectedIndex);
            }
            if (IsChangeDetection)
            {
                ChartTitleByDefault = string.Format(LocalResources.Local.ChartTitleChangeDetection, sYAxis, _plotTypes.Keys.ElementAt(PlotTypeSelectedIndex));
            }
            else
            {
                // The aggregation is lowercased for the title, and an aggregation equal to NONE
                // contributes an empty string.
                ChartTitleByDefault = string.Format(LocalResources.Local.ChartTitleTemporalProfile, _xAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldAlias, sYAxis, AggregationList.ElementAtOrDefault(AggregationSelectedIndex) != ChartPaneRes.NONE ? AggregationList.ElementAtOrDefault(AggregationSelectedIndex).ToLower() : "");
            }
            if (currentCIMChart != null && currentCIMChart.GeneralProperties.UseAutomaticTitle)
            {
                currentCIMChart.GeneralProperties.Title = ChartTitleByDefault;
            }

            XAxisTitleByDefault = _xAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldAlias;
            if (currentCIMChart != null && currentCIMChart.Axes[0].UseAutomaticTitle)
            {
                currentCIMChart.Axes[0].Title = XAxisTitleByDefault;
            }

            string axisYTitle;
            // Several fields collapse to the generic Values title. Dimension profiles are the
            // exception: the first field titles the y axis and the second titles the secondary x
            // axis.
            if (!IsDimensionProfile && uniqueSeriesYValueFields.Count > 1)
                axisYTitle = LocalResources.ChartPaneRes.Values;
            else
                axisYTitle = uniqueSeriesYValueFields.FirstOrDefault();

            string axisYAggregateInit = ChartUtils.InitCap(AggregationList.ElementAtOrDefault(AggregationSelectedIndex));
            // The aggregation passes through ChartUtils.InitCap and is combined with the field by
            // the Of resource format. With NONE, the field alone is used.
            YAxisTitleByDefault = AggregationList.ElementAtOrDefault(AggregationSelectedIndex) == ChartPaneRes.NONE ? axisYTitle : string.Format(LocalResources.Local.Of, axisYAggregateInit, axisYTitle);
            if (currentCIMChart != null && currentCIMChart.Axes[1].UseAutomaticTitle)
            {
                currentCIMChart.Axes[1].Title = YAxisTitleByDefault;
            }
            if (IsDimensionProfile)
            {
                // This is null when fewer than two fields were collected.
                string axisXTitle = uniqueSeriesYValueFields.ElementAtOrDefault(1);
                axisYAggregateInit = ChartUtils.InitCap(AggregationList.ElementAtOrDefault(AggregationSelectedIndex));
                SecondaryXAxisTitleByDefault = AggregationList.ElementAtOrDefault(AggregationSelectedIndex) == ChartPaneRes.NONE ? axisXTitle : string.Format(LocalResources.Local.Of, axisYAggregateInit, axisXTitle);
                if (currentCIMChart != null && currentCIMChart.Axes[2].UseAutomaticTitle)
                {
                    currentCIMChart.Axes[2].Title = SecondaryXAxisTitleByDefault;
                }
            }
        }
    }
}
