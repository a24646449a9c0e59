/*
 * Acts on the layer most recently selected in the table of contents and on the space-time cube
 * view model cached for that layer's URI. add2DOutput opens the view model's 2D visualization
 * tool. OpenTimeSeriesChart either reactivates an existing chart whose name and fields match the
 * selected variable or theme, or has the charts service create a new line or bar chart. For a new
 * chart it then edits the chart's CIM definition, serializes it to XML, pushes it back through
 * service properties and commits it, and finally publishes a chart event on the UI dispatcher. The
 * steps run in that order: create, re-read the charts, modify, serialize, commit, publish.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using static ArcGIS.Desktop.Internal.Mapping.MapTOC;
using ChartEventArgs = ArcGIS.Desktop.Internal.Mapping.ChartEventArgs;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal class Commands
    {
        internal static void OpenConfigureSpaceTimeExtent()
        {
        }

        /// <summary>
        /// Returns without doing anything when there is no active TOC or no selected layer. The GP
        /// pane is preloaded before the view model check, so the preload happens even when no
        /// cached view model exists for the layer.
        /// </summary>
        public static void add2DOutput()
        {
            //Do we have a STC object?
            MapTOC toc = SpaceTimeCubeModule.MappingInternal.ActiveTOC;

            if ((null != toc) && (null != toc.MostRecentlySelectedLayer))
            {
                //get STC  VM
                string uri = toc.MostRecentlySelectedLayer.URI.ToString();
                // The lookup is by the layer URI string, so only cubes already cached in the
                // module can be reached.
                SpaceTimeCubeViewModel vm = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(uri);

                //Preload the GP pane to avoid a race condition
                STCUtilities.PreLoadGPPane();

                if (null == vm)
                    return;

                vm.OpenViz2DTool();

            }
        }

        /// <summary>
        /// Being async void, it returns to its caller at the first incomplete await, and nothing
        /// can await its completion.
        /// </summary>
        public async static void OpenTimeSeriesChart()
        {
            Layer layer;
            MapMember _mapMember;
            SpaceTimeCubeViewModel vm;
            // Any exception while resolving the current layer, its map member or its view model,
            // such as one caused by a null layer, ends the command silently.
            try
            {
                layer = STCUtilities.GetCurrentLayer();
                _mapMember = await SpaceTimeCubeModule.MappingInternal.GetMapMemberAsync(layer.URI);
                vm = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(layer.URI);
            }
            catch
            {
                return;
            }


            IChartsModuleService iCharService = SpaceTimeCubeModule.GetChartServiceModule();
            if (iCharService == null || vm == null)
            {
                return;
            }
            VariableItem variable = vm.SelectedVariable;
            // Any time_step_alignment value containing START selects START_DATE as the date field;
            // every other value selects END_DATE.
            bool use_start = vm.GetMetadataValue("time_step_alignment").Contains("START");
            // The OUTLIER theme charts the theme's own field as bars; every other theme charts the
            // selected variable's field as a line.
            bool outlierChart = (vm.SelectedTheme.Id == "OUTLIER");
            // Holds the date field followed by the y field, and is compared against the fields of
            // existing charts below.
            string[] fieldsInChartSeries = new string[] { use_start ? "START_DATE" : "END_DATE",
                                                          outlierChart ? vm.SelectedTheme.Theme.Field.Name : variable.FieldID };
            // For a variable whose Text is COUNT this evaluates to "Line COUNT"; for the outlier
            // theme it evaluates to "Bar ".
            string chartName = outlierChart ? "Bar " : "Line " + variable.Text;

            // May return null; the ?. check below then treats it as no charts.
            var charts = await STCUtilities.GetChartsAsyncSvc(_mapMember);
            bool existingChartNameDifferentYAxis = false;
            List<string> chartSeriesNames = new List<string>();
            if (charts?.Length > 0)
            {
                for (int chartIndex = 0; chartIndex < charts.Length; chartIndex++)
                {
                    // Every chart name is collected for the uniqueness check further down,
                    // including charts that do not match.
                    chartSeriesNames.Add(charts[chartIndex].Name);

                    // This is a substring test, so a chart named "Line COUNT1" also matches "Line
                    // COUNT".
                    if (charts[chartIndex].Name.Contains(chartName))
                    {
                        // When the fields also match, the chart already shows this series. It is
                        // only reactivated by publishing an Add event on the UI thread, and the
                        // method ends.
                        if (STCUtilities.CheckSameFields(charts[chartIndex], fieldsInChartSeries))
                        {
                            //Activate the chart
                            await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                ChartEvent.Publish(new ChartEventArgs(_mapMember.URI, charts[chartIndex].Name, ChartEventArgs.ChartEventHint.Add));
                            }));
                            return;

                        }
                        // A name match with different fields means the new chart needs a suffixed
                        // name.
                        existingChartNameDifferentYAxis = true;
                    }
                }
            }

            bool renaming = true;

            // Appends '1' until the name is unused. For example, if "Line COUNT" and "Line COUNT1"
            // are both taken, the result is "Line COUNT11".
            while (renaming)
            {
                if (chartSeriesNames.Contains(chartName))
                {
                    if (existingChartNameDifferentYAxis)
                    {
                        chartName = chartName + '1';
                    }
                }
                else
                {
                    renaming = false;
                }
            }




            // The service is bound to the project, the map member and the final chart name; the
            // created chart is found again by that exact name.
            IChartsService _service = iCharService.GetChartsService(Project.Current.GetID(), _mapMember.URI, chartName);
            
            if (outlierChart)
            {
                // CreateChart runs on the MCT through QueuedTask; any failure is traced and
                // reported as false.
                bool created = await QueuedTask.Run(() =>
                { try
                    {
                        _service.CreateChart("bar");
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine("--- STC Create chart: begin ---");
                        Trace.WriteLine($"{ex.Message}");
                        Trace.WriteLine("--- STC Create chart : end ---");
                        return false;
                    }

                    return true;
                }
                );

                // Re-reads the charts after creation so the new chart's CIM definition can be
                // edited.
                charts = await STCUtilities.GetChartsAsyncSvc(_mapMember);

                // Uses exact name equality here, unlike the substring search above.
                ArcGIS.Core.CIM.CIMChart theChart = charts.FirstOrDefault<ArcGIS.Core.CIM.CIMChart>(chrt => chrt.Name == chartName);
                if (theChart is not null)
                {
                    // The default series of the newly created bar chart supplies the fill symbol
                    // that both new series reuse.
                    ArcGIS.Core.CIM.CIMChartBarSeries series1 = theChart.Series[0] as ArcGIS.Core.CIM.CIMChartBarSeries;

                    fieldsInChartSeries = new string[] { use_start ? "START_DATE" : "END_DATE",
                                                         vm.SelectedTheme.Theme.Field.Name };

                    //above/top series 
                    ArcGIS.Core.CIM.CIMChartBarSeries series2 = new ArcGIS.Core.CIM.CIMChartBarSeries();
                    // The above series sums rows per date group where the theme field equals 1.
                    // For a theme field named F, the where clause is "F = 1".
                    series2.Name = Resources.Outlier_Above;
                    series2.UniqueName = "Above";
                    series2.Fields = fieldsInChartSeries;
                    series2.FieldAggregation = new string[] { "", "SUM" };
                    series2.GroupFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                    series2.OrderFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                    series2.ColorType = ArcGIS.Core.CIM.ChartColorType.UserSpecifiedColor;
                    series2.WhereClause = $"{fieldsInChartSeries[1]} = 1";
                    series2.FillSymbolProperties = series1.FillSymbolProperties;
                    series2.OrderFieldsSortTypes = [0];

                    //below series
                    ArcGIS.Core.CIM.CIMChartBarSeries series3 = new ArcGIS.Core.CIM.CIMChartBarSeries();
                    series3.Name = Resources.Outlier_Below;
                    series3.UniqueName = "Below";
                    series3.Fields = fieldsInChartSeries;
                    series3.FieldAggregation = new string[] { "", "SUM" };
                    series3.GroupFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                    series3.OrderFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                    series3.ColorType = ArcGIS.Core.CIM.ChartColorType.UserSpecifiedColor;
                    // The below series uses -1 as the counterpart to the above series' 1; the
                    // group, order and aggregation settings are the same.
                    series3.WhereClause = $"{fieldsInChartSeries[1]} = -1";
                    series3.FillSymbolProperties = series1.FillSymbolProperties;
                    series3.OrderFieldsSortTypes = [0];

                    // Time binning is set only when the metadata holds both time_units and
                    // time_step, the upper-cased unit is a key in unit_to_TimeUnit, and the step
                    // parses as a double. Otherwise both series keep their default binning.
                    if (vm.Metadata.TryGetValue("time_units", out string tmu))
                    {
                        if (vm.Metadata.TryGetValue("time_step", out string tms))
                        {
                            if (SpaceTimeCubeViewModel.unit_to_TimeUnit.ContainsKey(tmu.ToUpper()))
                            {
                                if (Double.TryParse(tms, out double timestep))
                                {
                                    ArcGIS.Core.CIM.CIMChartTimeBinningProperties timeBinningProperties = new ArcGIS.Core.CIM.CIMChartTimeBinningProperties();
                                    timeBinningProperties.CalculateAutomaticTimeInterval = false;
                                    timeBinningProperties.TimeIntervalUnits = SpaceTimeCubeViewModel.unit_to_TimeUnit[tmu.ToUpper()];
                                    timeBinningProperties.TimeIntervalSize = timestep;
                                    timeBinningProperties.TrimIncompleteTimeInterval = false;

                                    // Both series share the same binning properties object.
                                    series2.TimeBinningProperties = timeBinningProperties;
                                    series3.TimeBinningProperties = timeBinningProperties;
                                }
                            }
                        }
                    }

                    series2.ColorType = ArcGIS.Core.CIM.ChartColorType.UserSpecifiedColor;
                    // Replaces the default series, so the chart holds exactly the below series and
                    // then the above series.
                    theChart.Series = [series3, series2];
                    theChart.GeneralProperties.UseAutomaticTitle = false;
                    theChart.GeneralProperties.Title = Resources.Outlier_Chart_Title;

                    // The edited CIM chart is serialized to XML on the MCT and handed to the
                    // service as a property value.
                    string xml = await QueuedTask.Run(() =>
                    {
                        return ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theChart);
                    });

                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // The properties are set before CommitChanges applies them. A commit
                            // failure is only traced, and the Add event below is still published.
                            _service.SetProp("HintDataChanged", "");
                            _service.SetProp("C:CIMChart", xml);
                            _service.SetProp("ActiveMap", _mapMember?.Map?.URI);
                            _service.SetProp("C:Commit", "");
                            _service.CommitChanges();

                        }
                        catch (System.Exception ex)
                        {
                            Trace.WriteLine("--- Chart CommitChanges: begin ---");
                            Trace.WriteLine($"{ex.Message}");
                            Trace.WriteLine("--- Chart CommitChanges : end ---");
                        }
                    });

                    // Publishes Add with the final chart name, as the existing-chart path above
                    // does.
                    await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        ChartEvent.Publish(new ChartEventArgs(_mapMember.URI, chartName, ChartEventArgs.ChartEventHint.Add));
                    }));
                }
            }
            else //independent Variable Chart
            {
                bool created = await QueuedTask.Run(() =>
                { try
                    {
                        _service.CreateChart("line");
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine("--- STC Create chart: begin ---");
                        Trace.WriteLine($"{ex.Message}");
                        Trace.WriteLine("--- STC Create chart : end ---");
                        return false;
                    }

                    return true;
                }
                );
                // Unlike the bar path, the line path continues only when creation succeeded.
                if (created)
                {
                    charts = await STCUtilities.GetChartsAsyncSvc(_mapMember);

                    ArcGIS.Core.CIM.CIMChart theChart = charts.FirstOrDefault<ArcGIS.Core.CIM.CIMChart>(chrt => chrt.Name == chartName);
                    if (theChart is not null)
                    {
                        ArcGIS.Core.CIM.CIMChartLineSeries series = theChart.Series[0] as ArcGIS.Core.CIM.CIMChartLineSeries;

                        series.Fields = fieldsInChartSeries;
                        // Y values are averaged per date group with MEAN, whereas the outlier bars
                        // use SUM.
                        series.FieldAggregation = new string[] { "", "MEAN" };
                        series.GroupFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                        series.OrderFields = new string[] { use_start ? "START_DATE" : "END_DATE" };
                        // Uses the same metadata conditions as the bar path. Line series carry the
                        // interval settings directly rather than through a binning properties
                        // object.
                        if (vm.Metadata.TryGetValue("time_units", out string tmu))
                        {
                            if (vm.Metadata.TryGetValue("time_step", out string tms))
                            {

                                if (SpaceTimeCubeViewModel.unit_to_TimeUnit.ContainsKey(tmu.ToUpper()))
                                {
                                    if (Double.TryParse(tms, out double timestep))
                                    {
                                        series.CalculateAutomaticTimeInterval = false;
                                        series.TimeIntervalUnits = SpaceTimeCubeViewModel.unit_to_TimeUnit[tmu.ToUpper()];
                                        series.TimeIntervalSize = timestep;
                                        series.TrimIncompleteTimeInterval = false;
                                    }
                                }
                            }
                        }
                        theChart.Series[0] = series;

                        string xml = await QueuedTask.Run(() =>
                        {
                            return ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theChart);
                        });

                        await QueuedTask.Run(() =>
                        {
                            try
                            {
                                _service.SetProp("HintDataChanged", "");
                                _service.SetProp("C:CIMChart", xml);
                                _service.SetProp("ActiveMap", _mapMember?.Map?.URI);
                                _service.SetProp("C:Commit", "");
                                _service.CommitChanges();

                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine("--- Chart CommitChanges: begin ---");
                                Trace.WriteLine($"{ex.Message}");
                                Trace.WriteLine("--- Chart CommitChanges : end ---");
                            }
                        });

                        await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            ChartEvent.Publish(new ChartEventArgs(_mapMember.URI, chartName, ChartEventArgs.ChartEventHint.Add));
                        }));
                    }
                }
            }
        }
    }

}
