/*
 * Fills a trajectory profile chart's property view model from the chart's CIM definition and keeps
 * it in step with metadata coming back from the drawn chart. PopulateUI builds a layer name-to-URI
 * map and initializes fields and variables, then maps the first series' stored values onto list
 * indices and bound properties, finishing with UpdateGeneralProperties to derive default titles.
 * OnChartMetaDataChanged reacts only to events for this chart and its point layer, and keeps
 * _bMetadataUpdating set while it refreshes axis flags, selection, time interval and statistics.
 * PopulateUI and OnChartMetaDataChanged catch any exception and only write its message to Trace.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts {
    internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase {
        /// <summary>
        /// Order matters: layers, fields and variables must exist before series values are turned
        /// into indices into SeriesTypes, XAxisList and the variable lists. An exception at any
        /// step skips the remaining steps.
        /// </summary>
        private async Task PopulateUI() {
            try {
                //Number of variables
                VariableMaximum = 10;
                NotifyPropertyChanged(nameof(VariableMaximum));
                //Layer handling where multiple layers have the same name
                var groupLayers = GetLayers().GroupBy(x => x.Name);
                // The plain name is the default and is only replaced when the selected member
                // shares its name with another layer.
                _defaultLayer = SelectedMapMember.Name; // will be the default
                // Layers that share a name get numbered keys, e.g. two layers named "Tracks"
                // become "Tracks:1" and "Tracks:2"; a layer with a unique name keeps its plain
                // name as the key.
                foreach (var uniqueGroup in groupLayers) {
                    var gl = uniqueGroup.Select(it => it);
                    if (gl.Count() > 1) {
                        int j = 1;
                        foreach (var lyr in gl) {
                            if (lyr.URI == SelectedMapMember.URI)
                                _defaultLayer = lyr.Name + ":" + j.ToString();
                            // j only advances when the key was added, so if a key already exists
                            // the next layer in the group tries the same number.
                            if (_layers.TryAdd(lyr.Name + ":" + j.ToString(), lyr.URI))
                                j++;
                        }
                    } else {
                        // TryAdd leaves an existing entry in place, so a repeated call keeps the
                        // first URI stored for a name.
                        _layers.TryAdd(gl.FirstOrDefault().Name, gl.FirstOrDefault().URI);
                    }
                }
                //Update the list of fields and possible variables
                bool bFieldsUpdated = await InitializeFieldsAndVariables();
                // Without fields, no series value can be mapped, so the UI is left unpopulated.
                if (!bFieldsUpdated)
                    return;

                //Populate the UI from the chart definition
                var currentCIMChart = await SelectedChart.getCIMChartAsync();
                // Only the first series is read; if it is not a trajectory profile series the cast
                // gives null and the next access throws, which the catch below traces.
                var series = currentCIMChart.Series[0] as CIMChartTrajectoryProfileSeries;

                NotifyPropertyChanged(nameof(DefineFeaturesLabel));
                NotifyPropertyChanged(nameof(IsAOISketchToolVisible));

                // CIM series has a numeric plot type, change it into string label to match the UI
                var type = _seriesTypes.Where(it => it.Value == series.PlotType).Select(it => it.Key).FirstOrDefault();

                // combo box
                SeriesTypeSelectedIndex = SeriesTypes.IndexOf(type);

                if (series.Fields.Length > 0) {
                    // combo box
                    var fieldInfo = XAxisList.ToList().Find(x => x.FieldName.Equals(series.Fields[0], StringComparison.OrdinalIgnoreCase));
                    // If no field matches the stored name, ignoring case, Find returns null and
                    // the index becomes -1.
                    XAxisSelectedIndex = XAxisList.IndexOf(fieldInfo);
                } else {
                    // With no stored field, the second x-axis entry is selected.
                    XAxisSelectedIndex = 1;
                }

                // OrderFields is replaced with a one-element array holding the first field.
                if (series.Fields?.Any() == true)
                    series.OrderFields = new string[] { series.Fields[0] };

                if (!string.IsNullOrEmpty(series.AreaOfInterestURI)) {
                    // The area-of-interest geometry is queried on the QueuedTask thread, which
                    // ArcGIS Pro requires for map and data access.
                    await QueuedTask.Run(async () => {
                        var geom = ChartsModule.DataSourceRasterInternal.QueryGeometryFromBinaryReference(SelectedMapMember.Map.URI, SelectedMapMember.URI, series.AreaOfInterestURI);
                        await AddAOIGeometry(geom);
                    });
                }

                //Variables
                if (series.Variables != null) {
                    foreach (var variable in series.Variables) {
                        var tpVariable = new TrajectoryVariable();
                        tpVariable.IsEnabled = variable.Enabled;
                        tpVariable.Name = variable.Name;
                        //"empty" entry followed by the possible variables
                        var varList = new ObservableCollection<string>(_variables);
                        // Each variable gets its own copy of _variables with a blank entry at
                        // index 0, so a row can show no selection.
                        varList.Insert(0, string.Empty);
                        tpVariable.Variables = varList;
                        tpVariable.Symbol = variable.Symbol;
                        tpVariable.Label = variable.Label;
                        // Matches the VariableMaximum of 10 set at the start.
                        tpVariable.Maximum = 10;
                        VariableCollection.Add(tpVariable);
                    }

                    //"Option-like" with extra collection item - only if 1 or 3
                    if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3) {
                        // Series types 1 and 3 get one extra blank row after the stored variables.
                        AddNewVariable(string.Empty, string.Empty);
                    }

                    NotifyPropertyChanged(nameof(VariableCollection));
                    UpdateVariableToolbarState();
                } else {
                    //Add one if no variable defined yet
                    var varName = _variables.FirstOrDefault();
                    // With no stored variables, the first available variable is passed for both
                    // arguments; if _variables is empty, both are null.
                    AddNewVariable(varName, varName);
                    //for 1 or 3 we add an extra empty for same reason as above
                    if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3) {
                        AddNewVariable(string.Empty, string.Empty);
                    }
                }

                // Stored layers take precedence over stored features; two blank features are added
                // only when neither is stored and the type index is 2.
                if (series.Layers != null) { // Layer selection 
                    AddFeatures(null, series.Layers.ToList());
                } else
                if (series.Features != null) {
                    AddFeatures(series.Features.ToList(), null);
                } else
                if (SeriesTypeSelectedIndex == 2) {
                    await AddNewFeature();
                    await AddNewFeature();
                }

                if (SeriesTypeSelectedIndex == 2) {
                    // For type index 2, variables are validated only after the features above
                    // exist.
                    await ValidateVariables();
                }

                // Aggregation
                AggregationSelectedIndex = series.FieldAggregation?.Length > 0 ? _aggregationKeyWords.IndexOf(series.FieldAggregation[0].ToUpper()) : 0;
                // Any time aggregation type other than EqualIntervalsFromEndTime selects index 1.
                TimeAggregationTypeSelectedIndex = series.TimeAggregationType != ChartTimeAggregationType.EqualIntervalsFromEndTime ? 1 : 0;
                IntervalSize = (int)series.TimeIntervalSize;
                TimeUnitSelectedIndex = TimeUnits.IndexOf(TimeUnits.Find(tu => tu.TimeUnits == series.TimeIntervalUnits));
                // An interval of 5 with a unit named "Days" gives "5 Days ", trailing space
                // included.
                TimeIntervalString = $"{IntervalSize} {TimeUnits[TimeUnitSelectedIndex].Name} ";
                TrimIncompleteIntervals = series.TrimIncompleteTimeInterval;

                // x & y axis

                CalculateAutomaticXMin = currentCIMChart.Axes[0].CalculateAutomaticMinimum;
                CalculateAutomaticXMax = currentCIMChart.Axes[0].CalculateAutomaticMaximum;
                CalculateAutomaticYMin = currentCIMChart.Axes[1].CalculateAutomaticMinimum;
                CalculateAutomaticYMax = currentCIMChart.Axes[1].CalculateAutomaticMaximum;

                // Runs last because the titles read VariableCollection and the selected x-axis and
                // aggregation indices set above.
                UpdateGeneralProperties();
            } catch (Exception ex) {
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateFields: begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data UpdateFields : end ---");
            }
        }

        /// <summary>
        /// Without a chart argument, as called from PopulateUI, only the default-title properties
        /// change; with one, each title whose UseAutomaticTitle is set is overwritten.
        /// </summary>
        internal void UpdateGeneralProperties(CIMChart currentCIMChart = null) {
            // Blank variable names are skipped, e.g. "Temp" and "Salinity" become "Temp,
            // Salinity", which is formatted with the x-axis field alias.
            ChartTitleByDefault = String.Format(Local.ChartTitleTrajectoryProfile, String.Join(", ", VariableCollection.Where(it => !string.IsNullOrEmpty(it.Name)).Select(it => it.Name)), XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldAlias);
            if (currentCIMChart != null && currentCIMChart.GeneralProperties.UseAutomaticTitle)
                currentCIMChart.GeneralProperties.Title = ChartTitleByDefault;
            XAxisTitleByDefault = XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldAlias;
            if (currentCIMChart != null && currentCIMChart.Axes[0].UseAutomaticTitle)
                currentCIMChart.Axes[0].Title = XAxisTitleByDefault;
            string Aggregated = ChartUtils.InitCap(AggregationList.ElementAtOrDefault(AggregationSelectedIndex));
            // The y title is plain "Values" when aggregation is NONE, otherwise the capitalized
            // aggregation formatted with "Values" through Local.Of.
            YAxisTitleByDefault = AggregationList.ElementAtOrDefault(AggregationSelectedIndex) == ChartPaneRes.NONE ? ChartPaneRes.Values : String.Format(Local.Of, Aggregated, ChartPaneRes.Values);
            if (currentCIMChart != null && currentCIMChart.Axes[1].UseAutomaticTitle)
                currentCIMChart.Axes[1].Title = YAxisTitleByDefault;
        }

        /// <summary>
        /// An async void handler, so exceptions are caught here; the finally clause clears
        /// _bMetadataUpdating on every return path.
        /// </summary>
        private async void OnChartMetaDataChanged(ChartMetaDataChangedEventArgs obj) {
            try {
                // Events for any other layer or chart are ignored; a member that is not a
                // TrajectoryLayer makes the cast null and the call throws into the catch.
                if (obj.LayerURI != (SelectedMapMember as TrajectoryLayer).GetPointLayer().URI || obj.ChartName != SelectedChart.ChartName)
                    return;
                _bMetadataUpdating = true;
                // Changes that come from the JS chart only refresh the axis auto-range flags from
                // the CIM; selection, interval and statistics are left alone.
                if (obj.IsUpdatedFromJsChart) {
                    if (obj.MetaData == null && obj.Option != "Axes") {
                        _bMetadataUpdating = false;
                        return;
                    }
                    var currentCIMChart = await SelectedChart.getCIMChartAsync();
                    CalculateAutomaticXMin = currentCIMChart.Axes[0].CalculateAutomaticMinimum;
                    CalculateAutomaticXMax = currentCIMChart.Axes[0].CalculateAutomaticMaximum;
                    CalculateAutomaticYMin = currentCIMChart.Axes[1].CalculateAutomaticMinimum;
                    CalculateAutomaticYMax = currentCIMChart.Axes[1].CalculateAutomaticMaximum;
                    return;
                }

                if (!string.IsNullOrEmpty(obj.MetaData) && obj.Option != "Axes" && obj.ChartName == SelectedChart.ChartName) {
                    OnTrajectoryProfileSelectionChanged(obj.Option);
                }

                // Null metadata clears the statistics and ends the update.
                if (obj.MetaData == null) {
                    StatsCollection = new ObservableCollection<ObservableCollection<StatItem>>();
                    _bMetadataUpdating = false;
                    return;
                }

                // The interval is read by text search, not JSON parsing: for
                // `"interval_size":3,"interval_units":"days"` it yields 3 and "days".
                int index = obj.MetaData.IndexOf("\"interval_size\":");
                if (index >= 0) {
                    index += "\"interval_size\":".Length;
                    int comma = obj.MetaData.IndexOf(",", index);
                    // A value that is not an integer, such as 2.5, makes Parse throw, and the
                    // handler only traces it.
                    int nIntervalSizeVal = Int32.Parse(obj.MetaData.Substring(index, comma - index));
                    // -1 means no default yet, so only the first parsed interval size and unit are
                    // kept as defaults.
                    if(_defaultTimeInterval == -1) _defaultTimeInterval = nIntervalSizeVal;

                    index = obj.MetaData.IndexOf("\"interval_units\":\"");
                    index += "\"interval_units\":\"".Length;
                    comma = obj.MetaData.IndexOf("\"", index);
                    string strIntervalUnitsVal = obj.MetaData.Substring(index, comma - index);

                    IntervalSize = nIntervalSizeVal;
                    if (TimeUnits != null) {
                        // Units are matched on Type here, unlike PopulateUI, which matches on
                        // TimeUnits.
                        TimeUnitSelectedIndex = TimeUnits.FindIndex(tu => tu.Type == strIntervalUnitsVal);
                        if (_defaultTimeUnits == -1) _defaultTimeUnits = TimeUnitSelectedIndex;
                        TimeIntervalString = $"{IntervalSize} {TimeUnits[TimeUnitSelectedIndex].Name} ";
                    }

                }
                // Statistics are refreshed whether or not the metadata held interval values.
                UpdateStatistics(obj.MetaData);
            } catch (Exception ex) {
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data OnChartMetaDataChanged: begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data OnChartMetaDataChanged : end ---");
            } finally {
                _bMetadataUpdating = false;
            }
        }
    }
}
