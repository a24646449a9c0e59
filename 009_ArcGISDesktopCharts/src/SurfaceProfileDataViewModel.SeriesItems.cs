/*
 * Handles edits to the rows of a surface profile's series table and the multidimensional raster
 * choices that feed those rows. OnSeriesItemChanged reacts to each row's property changes: it
 * blanks values not in the row's pick lists, fills dimension, time or band lists for a chosen
 * layer, and extends paged lists when the load-more entry is picked. It also clears empty or
 * duplicate rows, appends a blank row once all rows are filled, sets labels and decides whether to
 * redraw. The getters derive variable and dimension lists and picker visibility from dictionaries
 * keyed by the selected map member's URI. Setting VariableSelectedIndex re-queries dimensions and
 * sets DimensionSelectedIndex, which clears and rebuilds the rows, and UpdateStatistics hands the
 * chart metadata's "series" entries on for statistics.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Editing;
using LocalResources = ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping.Charts;
using ArcGIS.Desktop.Internal.Mapping;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ArcGIS.Desktop.Charts
{
    internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Attached to each Series' PropertyChanged. Whenever it writes back to the row, it first
        /// detaches itself and reattaches afterwards, so its own writes do not re-enter it. Only
        /// Value, Value1 and Value2 changes go through list handling. Symbol, Width and Label
        /// changes go straight to a chart update. Any other property name only raises the
        /// notification below.
        /// </summary>
        private async void OnSeriesItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raised before the early returns, so bindings on the collection refresh for every row
            // change, including selection and appearance changes.
            NotifyPropertyChanged("SeriesCollection");

            // These properties only affect the table display and need no list handling or chart
            // update.
            if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage"|| e.PropertyName == "ColorToolTip")
                return;

            // Set to true only when the edited row holds every value its source needs; the chart
            // is redrawn at the end only in that case.
            bool bRedraw = false;

            if (e.PropertyName == "Value" || e.PropertyName == "Value1" || e.PropertyName == "Value2")
            {
                var series = sender as Series;
                // A value that is not in the row's pick list is blanked and nothing else is done
                // for this change. Detaching the handler keeps the blanking from coming back here
                // as a new Value change.
                if (e.PropertyName == "Value" && series.ValueList != null && !series.ValueList.Contains(series.Value))
                {
                    series.PropertyChanged -= OnSeriesItemChanged;
                    series.Value = string.Empty;
                    series.PropertyChanged += OnSeriesItemChanged;
                    return;
                }
                if (e.PropertyName == "Value1" && series.ValueList1 != null && !series.ValueList1.Contains(series.Value1))
                {
                    series.PropertyChanged -= OnSeriesItemChanged;
                    series.Value1 = string.Empty;
                    series.PropertyChanged += OnSeriesItemChanged;
                    return;
                }
                if (e.PropertyName == "Value2" && series.ValueList2 != null && !series.ValueList2.Contains(series.Value2))
                {
                    series.PropertyChanged -= OnSeriesItemChanged;
                    series.Value2 = string.Empty;
                    series.PropertyChanged += OnSeriesItemChanged;
                    return;
                }

                // In source mode 1, Value names a layer, and _layers maps that name to the key
                // used by the value dictionaries. Choosing a layer rebuilds the row's Value1 and
                // Value2 lists from that layer's entries. Each list starts with an empty entry
                // that stands for no selection.
                if (SourceTypeSelectedIndex == 1 && e.PropertyName == "Value" && !string.IsNullOrEmpty(series.Value))
                {
                    _stdDimensionValues.TryGetValue(_layers[series.Value], out var dimValues);
                    _stdTimeValues.TryGetValue(_layers[series.Value], out var stdTimeVaues);
                    _bands.TryGetValue(_layers[series.Value], out var bandValues);

                    if (dimValues != null || stdTimeVaues != null)
                    {
                        // A System.Range end is exclusive, so this takes _pageSize values.
                        // With _pageSize 50, that is indices 0 to 49.
                        System.Range range = 0.._pageSize;
                        if (dimValues != null)
                        {
                            var result = new ObservableCollection<string>(dimValues.Take(range));
                            result.Insert(0, string.Empty);
                            // The paging position starts after this first page, so the next
                            // load-more call reaches further into the values.
                            series.ValueIndex1 = _pageSize;
                            // Example: with 120 dimension values and _pageSize 50, the list holds
                            // the empty entry, values 0 to 49 and the load-more entry, since 50 <
                            // 120. With 40 values, no load-more entry is added.
                            if (series.ValueIndex1 < dimValues.Count())
                                result.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                            series.ValueList1 = result;
                        }
                        if (stdTimeVaues != null)
                        {
                            var stdTimeList = new ObservableCollection<string>(stdTimeVaues.Take(range));
                            stdTimeList.Insert(0, string.Empty);
                            series.ValueIndex2 = _pageSize;
                            if (series.ValueIndex2 < stdTimeVaues.Count())
                                stdTimeList.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                            series.ValueList2 = stdTimeList;
                        }
                    }
                    else if (bandValues != null)
                    {
                        // Band names are listed in full, without paging.
                        var result = new ObservableCollection<string>(bandValues);
                        result.Insert(0, string.Empty);
                        series.ValueList1 = result;
                    }

                    await QueuedTask.Run(async () =>
                    {
                    });
                }

                // Picking the load-more entry in one of the three columns appends the next page of
                // that column's values in place of the entry.
                if (series.Value == LocalResources.ChartPaneRes.DimensionalProfileLoadMore)
                {
                    // The range is taken from the index before it advances, so each call covers
                    // the next _pageSize values.
                    System.Range range = series.ValueIndex..(series.ValueIndex + _pageSize);
                    series.ValueIndex += _pageSize;
                    List<string> newList = series.ValueList.ToList();
                    newList.Remove(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    string[] dimValues = null;
                    if (SourceTypeSelectedIndex == 0)
                    {
                        _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out dimValues);
                    }
                    else if (SourceTypeSelectedIndex == 1)
                    {
                        _stdDimensionValues.TryGetValue(series.Value, out dimValues);
                    }
                    newList.AddRange(dimValues.Take(range));
                    if (series.ValueIndex < _stdDimensionValues.Count())
                        newList.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    series.ValueList = new ObservableCollection<string>(newList);
                    // Count - 2 is the element before the last one, which is the newest loaded
                    // value while the load-more entry stays at the end of the list.
                    series.Value = series.ValueList.ElementAtOrDefault(series.ValueList.Count - 2);
                }
                else if (series.Value1 == LocalResources.ChartPaneRes.DimensionalProfileLoadMore)
                {
                    // Example: ValueIndex1 50 and _pageSize 50 give range 50..100. The load-more
                    // entry is removed, values 50 to 99 are appended and the index becomes 100.
                    // With 120 values, 100 < 120, so the entry is appended again and Value1
                    // becomes the value at index 99.
                    System.Range range = series.ValueIndex1..(series.ValueIndex1 + _pageSize);
                    List<string> newList = series.ValueList1.ToList();
                    newList.Remove(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    string[] stdTimeVaues = null;
                    if (SourceTypeSelectedIndex == 0)
                    {
                        _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out stdTimeVaues);
                    }
                    else if (SourceTypeSelectedIndex == 1)
                    {
                        _stdDimensionValues.TryGetValue(_layers[series.Value], out stdTimeVaues);
                    }
                    newList.AddRange(stdTimeVaues.Take(range));
                    series.ValueIndex1 += _pageSize;
                    if (series.ValueIndex1 < stdTimeVaues.Count())
                        newList.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    series.ValueList1 = new ObservableCollection<string>(newList);
                    series.Value1 = series.ValueList1.ElementAtOrDefault(series.ValueList1.Count - 2);
                }
                else if (series.Value2 == LocalResources.ChartPaneRes.DimensionalProfileLoadMore)
                {
                    // Same paging as the Value1 column above, reading from the StdTime values.
                    System.Range range = series.ValueIndex2..(series.ValueIndex2 + _pageSize);
                    List<string> newList = series.ValueList2.ToList();
                    newList.Remove(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    string[] stdTimeVaues = null;
                    if (SourceTypeSelectedIndex == 0)
                    {
                        _stdTimeValues.TryGetValue(SelectedMapMember.URI, out stdTimeVaues);
                    }
                    else if (SourceTypeSelectedIndex == 1)
                    {
                        _stdTimeValues.TryGetValue(_layers[series.Value], out stdTimeVaues);
                    }
                    newList.AddRange(stdTimeVaues.Take(range));
                    series.ValueIndex2 += _pageSize;
                    if (series.ValueIndex2 < stdTimeVaues.Count())
                        newList.Add(LocalResources.ChartPaneRes.DimensionalProfileLoadMore);
                    series.ValueList2 = new ObservableCollection<string>(newList);
                    series.Value2 = series.ValueList2.ElementAtOrDefault(series.ValueList2.Count - 2);
                }

                // A row with nothing selected is cleared, and so is a row whose Value equals a
                // non-empty Value of another row in SeriesCollection. All four fields are reset with the handler
                // detached, and nothing is redrawn.
                if (string.IsNullOrEmpty(series.Value) && string.IsNullOrEmpty(series.Value1) && string.IsNullOrEmpty(series.Value2) ||
                    SeriesCollection.Where(it => !string.IsNullOrEmpty(it.Value)).Any(it => it != series && it.Value == series.Value))
                {
                    series.PropertyChanged -= OnSeriesItemChanged;
                    series.Value = string.Empty;
                    series.Value1 = string.Empty;
                    series.Value2 = string.Empty;
                    series.Label = string.Empty;
                    series.PropertyChanged += OnSeriesItemChanged;
                    return;
                }

                // Detached up to the end of this block, so the default band and label written here
                // do not re-enter the handler.
                series.PropertyChanged -= OnSeriesItemChanged;
                // For a non-multidimensional layer in mode 1, an empty band column is filled with
                // the layer's default band, so the row can be drawn.
                if (string.IsNullOrEmpty(series.Value1) && SourceTypeSelectedIndex == 1 && !IsMultidimensional)
                {
                    this.GetDefaultBand(_layers[series.Value], out var bandName, out var displayName);
                    series.Value1 = bandName;
                }

                // In mode 0, every row uses the selected map member, so completeness is judged on
                // Value1 and Value2, depending on which of the selected dimension and StdTime have
                // defaults. Once every row is complete, a blank row is appended so there is always
                // one free row. Example: with only a dimension in use, rows with Value1 "10" and
                // "20" are both complete, so a blank row is added.
                if (SourceTypeSelectedIndex == 0)
                {
                    _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out var dimValues);
                    _stdTimeValues.TryGetValue(SelectedMapMember.URI, out var stdTimeVaues);
                    _bands.TryGetValue(SelectedMapMember.URI, out var bandValues);

                    if (dimValues != null || stdTimeVaues != null)
                    {
                        // An empty default value is treated as that dimension not applying to the
                        // current variable.
                        var dimName = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
                        var stdTimeName = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
                        if (!string.IsNullOrEmpty(dimName) && !string.IsNullOrEmpty(stdTimeName))
                        {
                            if (!string.IsNullOrEmpty(series.Value1) && !string.IsNullOrEmpty(series.Value2))
                                bRedraw = true;
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1) && !string.IsNullOrEmpty(it.Value2)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                        else if (!string.IsNullOrEmpty(dimName))
                        {
                            if (!string.IsNullOrEmpty(series.Value1))
                                bRedraw = true;
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                        else if (!string.IsNullOrEmpty(stdTimeName))
                        {
                            if (!string.IsNullOrEmpty(series.Value2))
                                bRedraw = true;
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value2)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                    }
                    else if (bandValues != null)
                    {
                        if (!string.IsNullOrEmpty(series.Value1))
                            bRedraw = true;
                        if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                }
                else if (SourceTypeSelectedIndex == 1 && _layers != null && !string.IsNullOrEmpty(series.Value))
                {
                    _stdDimensionValues.TryGetValue(_layers[series.Value], out var dimValues);
                    _stdTimeValues.TryGetValue(_layers[series.Value], out var stdTimeVaues);
                    _bands.TryGetValue(_layers[series.Value], out var bandValues);

                    if (dimValues != null || stdTimeVaues != null)
                    {
                        if (!string.IsNullOrEmpty(series.Value))
                            bRedraw = true;
                        if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value)))
                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                    else if (bandValues != null)
                    {
                        if (!string.IsNullOrEmpty(series.Value1))
                            bRedraw = true;
                        if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value) && !string.IsNullOrEmpty(it.Value1)))
                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                }

                // When both dimension and StdTime apply, and in every mode 1 row, the label is the
                // profile text plus _profileIndex, and the counter then advances. Example:
                // _profileIndex 3 gives the label with "3" and leaves the counter at 4. Otherwise
                // the row is labelled with its chosen dimension or time value.
                if (SourceTypeSelectedIndex == 0)
                {
                    if (_stdDimensionValues.ContainsKey(SelectedMapMember.URI) && _stdTimeValues.ContainsKey(SelectedMapMember.URI))
                    {
                        series.Label = $"{LocalResources.ChartPaneRes.SurfaceProfileLabel} {_profileIndex}";
                        _profileIndex++;
                    }
                    else if (_stdDimensionValues.ContainsKey(SelectedMapMember.URI) && !string.IsNullOrEmpty(series.Value1))
                    {
                        series.Label = series.Value1;
                    }
                    else if (_stdTimeValues.ContainsKey(SelectedMapMember.URI) && !string.IsNullOrEmpty(series.Value2))
                    {
                        series.Label = series.Value2;
                    }
                    else
                    {
                        series.Label = series.Value1;
                    }
                }
                else if (SourceTypeSelectedIndex == 1)
                {
                    series.Label = $"{LocalResources.ChartPaneRes.SurfaceProfileLabel} {_profileIndex}";
                    _profileIndex++;
                }
                series.PropertyChanged += OnSeriesItemChanged;
            }

            // The second argument is true only for names other than Value, Value1 and Value2. In
            // this branch it is therefore always true. In the else branch bRedraw can only be true
            // after a value edit, so there it is always false.
            if (e.PropertyName == "Symbol" || e.PropertyName == "Width" || e.PropertyName == "Label")
            {
                UpdateChartProperties(false, e.PropertyName != "Value" && e.PropertyName != "Value1" && e.PropertyName != "Value2");
            }
            else
            {
                if (bRedraw)
                    UpdateChartProperties(true, e.PropertyName != "Value" && e.PropertyName != "Value1" && e.PropertyName != "Value2");
            }
        }

        /// <summary>
        /// Gets whether the data source is multidimension.
        /// </summary>
        public bool IsMultidimensional
        {
            // True only when the selected member is an internal basic raster layer that reports
            // itself as multidimensional. Any other member type, and null, gives false.
            get
            {
                if (SelectedMapMember is IInternalBasicRasterLayer rasterlayer)
                {
                    if (rasterlayer.IsMultidimensional)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets whether the control of variable is enabled or not
        /// </summary>
        public bool IsVariableVisible
        {
            get
            {
                // The variable picker shows only for a multidimensional source in mode 0.
                if (IsMultidimensional && SourceTypeSelectedIndex == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Gets whether the control of dimension is enabled or not
        /// </summary>
        public bool IsDimensionVisible
        {
            get
            {
                // The dimension picker also needs more than two cached dimensions for the selected
                // member. With two or fewer, or none cached, it stays hidden.
                _dimensions.TryGetValue(SelectedMapMember.URI, out var values);
                if (IsMultidimensional && SourceTypeSelectedIndex == 0 && values != null && values.Count > 2)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Gets the variable list.
        /// </summary>
        public ObservableCollection<string> VariableList
        {
            get
            {
                if (_variables.TryGetValue(SelectedMapMember.URI, out var variables))
                {
                    // Builds a new collection on each get, holding display names rather than
                    // names. VariableSelectedIndex indexes into this list, and the setters map a
                    // display name back to its variable.
                    return new ObservableCollection<string>(variables.Select(it => it.DisplayName));
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the dimension list.
        /// </summary>
        public ObservableCollection<string> DimensionList
        {
            get
            {
                if (_dimensions.TryGetValue(SelectedMapMember.URI, out var dimensions))
                {
                    // The keys of the cached dimension dictionary, in that dictionary's order.
                    // DimensionSelectedIndex indexes into this list. Null when nothing is cached
                    // for the member.
                    return new ObservableCollection<string>(dimensions.Keys);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected Variable. Altering this property causes the model to be recalculated.
        /// </summary>
        public int VariableSelectedIndex
        {
            get { return _variableSelectedIndex; }
            set
            {
                // Acts only when the index changes. It finds the variable whose display name sits
                // at the new index and queries its dimensions.
                if (SetProperty(ref _variableSelectedIndex, value, () => VariableSelectedIndex))
                {
                    if (_variables.TryGetValue(SelectedMapMember.URI, out var vars))
                    {
                        var result = QueryDimensions(SelectedMapMember.URI, vars.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name);
                        if (result != null)
                        {
                            // TryAdd does not overwrite an existing key, so the old entry is
                            // removed first to replace it.
                            if (_dimensions.ContainsKey(SelectedMapMember.URI))
                                _dimensions.Remove(SelectedMapMember.URI);
                            _dimensions.TryAdd(SelectedMapMember.URI, result);
                        }

                        NotifyPropertyChanged("DimensionList");
                        NotifyPropertyChanged("IsDimensionVisible");

                        // When a default dimension exists, its position in the refreshed
                        // DimensionList becomes the selected index, which runs the dimension
                        // setter below. Otherwise only the message text is cleared.
                        this.GetDefaultDimension(SelectedMapMember.URI, out var dimName, out var stdTime);
                        // SetProperty only acts on a changed value, so the stored index is reset
                        // first to make the dimension values reload for the new variable.
                        if (!string.IsNullOrEmpty(dimName))
                        {
                            _dimensionSelectedIndex = int.MinValue;
                            DimensionSelectedIndex = DimensionList.IndexOf(result?.Where(it => it.Key == dimName).FirstOrDefault().Key);
                        }
                        else
                            MessageLabelText = string.Empty;
                        // The chart is redrawn only after the view model has finished
                        // initializing.
                        if (ViewModelInitialized)
                        {
                            UpdateChartProperties(true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected Dimension. Altering this property causes the model to be recalculated.
        /// </summary>
        public int DimensionSelectedIndex
        {
            get { return _dimensionSelectedIndex; }
            set
            {
                // On a change, all rows are cleared. Then values for the chosen dimension and for
                // StdTime are queried for the selected variable.
                if (SetProperty(ref _dimensionSelectedIndex, value, () => DimensionSelectedIndex))
                {
                    ClearSeriesCollection();
                    if (_variables.TryGetValue(SelectedMapMember.URI, out var vars))
                    {
                        var dimensionValues = QueryDimensionValues(SelectedMapMember.URI, vars.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
                        var timeValues = QueryDimensionValues(SelectedMapMember.URI, vars.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name, "StdTime");
                        // In mode 0, fresh values replace the cached entries for the member, again
                        // removing before TryAdd. A first row is added with the default values,
                        // followed by a blank row. If neither query returns values, only the blank
                        // row is added.
                        if (SourceTypeSelectedIndex == 0)
                        {
                            if (dimensionValues != null)
                            {
                                if (_stdDimensionValues.ContainsKey(SelectedMapMember.URI))
                                    _stdDimensionValues.Remove(SelectedMapMember.URI);
                                _stdDimensionValues.TryAdd(SelectedMapMember.URI, dimensionValues);
                            }
                            if (timeValues != null)
                            {
                                if (_stdTimeValues.ContainsKey(SelectedMapMember.URI))
                                    _stdTimeValues.Remove(SelectedMapMember.URI);
                                _stdTimeValues.TryAdd(SelectedMapMember.URI, timeValues);
                            }

                            var defaultValue1 = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(_dimensionSelectedIndex));
                            var defaultValue2 = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
                            // Label choice: both sets present give a numbered profile label and
                            // advance the counter. Only dimension values give the default
                            // dimension value as label, and only time values give the default time
                            // value.
                            if (dimensionValues != null && timeValues != null)
                            {
                                AddNewSeries(SeriesCollection, string.Empty, defaultValue1, defaultValue2, $"{LocalResources.ChartPaneRes.SurfaceProfileLabel} {_profileIndex}");
                                _profileIndex++;
                            }
                            else if (dimensionValues != null)
                            {
                                AddNewSeries(SeriesCollection, string.Empty, defaultValue1, defaultValue2, defaultValue1);
                            }
                            else if (timeValues != null)
                            {
                                AddNewSeries(SeriesCollection, string.Empty, defaultValue1, defaultValue2, defaultValue2);
                            }

                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                        MessageLabelText = string.Empty;
                        // Lets the table and the Value1 column header refresh after the rows and
                        // dimension changed.
                        NotifyPropertyChanged(() => SeriesCollection);
                        NotifyPropertyChanged(() => Value1ColumnHeader);
                    }
                }
            }
        }

        /// <summary>
        /// Statistics shown per series, one inner collection of items per group. Setting it raises
        /// the property notification.
        /// </summary>
        public ObservableCollection<ObservableCollection<StatItem>> StatsCollection
        {
            get { return _statsCollection; }
            set { SetProperty(ref _statsCollection, value, () => StatsCollection); }
        }

        /// <summary>
        /// Uses the given chart, or fetches the selected chart's CIM definition when none is
        /// passed, and stops if there is still none. The chart's MetaData JSON is read as a map of
        /// lists of entries. With new metadata, its "series" entries and the existing ones are both
        /// passed to AddStatistics. Without it, the existing entries go to ModifyStatistics. Any
        /// exception during fetching or parsing ends the method without further changes.
        /// </summary>
        private async void UpdateStatistics(string metadata, CIMChart cimChart = null)
        {
            try
            {
                if (cimChart == null)
                {
                    cimChart = await SelectedChart.getCIMChartAsync();
                }
                if (cimChart == null)
                    return;

                var baseMetadata = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(cimChart.MetaData);
                List<Dictionary<string, object>> baseSerie = null;
                // Gets stats for "series"
                baseMetadata.TryGetValue("series", out baseSerie);
                if (!string.IsNullOrEmpty(metadata))
                {
                    object serieObj;
                    var dictMetadata = JsonSerializer.Deserialize<Dictionary<string, object>>(metadata);
                    dictMetadata.TryGetValue("series", out serieObj);
                    // Read as object, the "series" value is a JsonElement. Its ToString gives the
                    // element's JSON text, which is parsed again as a list of entries.
                    var newSerie = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(serieObj.ToString());
                    AddStatistics(baseSerie, newSerie);
                }
                else
                {
                    ModifyStatistics(baseSerie);
                }
            }
            catch
            { }
        }
    }
}
