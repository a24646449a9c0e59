/*
 * Manages the first data series of a dimensional profile chart, along with its statistics table,
 * trend-line settings and time dimension. Series rows are built by AddNewSeries1 and offer a paged
 * list of dimension values ending in a load-more entry. OnSeriesCollectionChanged1 and
 * OnSeriesItemChanged1 attach and detach item listeners and call UpdateChartProperties whenever a
 * series that carries a value changes. Colour editing works in two steps: a click stores the
 * target series and opens a popup, and a later Color1 assignment rebuilds that series' symbol.
 * Statistics are read from the chart's JSON metadata and kept as one StatItem group per series id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;

using System.Text.Json;
using System.Diagnostics;
using System.Windows.Media;

using System.Collections;
using System.Globalization;
using ArcGIS.Desktop.Internal.Core;
using Range = System.Range;
using ArcGIS.Desktop.DataSourcesRaster.Properties;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {

        #region Series 1
        #region Series 1 Change handling
        /// <summary>
        /// Rebuilds the given collection from scratch with a series set to the default dimension
        /// value, then appends a blank row to SeriesCollection1. Listeners are detached first so
        /// that clearing raises no per-item handlers.
        /// </summary>
        private void OnResetSeries1(object sender)
        {
            if (sender == null)
                return;
            var obsCollection = sender as ObservableCollection<Series>;
            if (obsCollection == null)
                return;
            foreach (Series item in obsCollection)
            {
                item.PropertyChanged -= OnSeriesItemChanged1;
            }
            obsCollection.Clear();
            //Add MD Dimension as Series
            string value = GetDefaultDimensionValue(_dimensionValues.ToList());
            AddNewSeries1(obsCollection, value, value);
            
            AddNewSeries1(SeriesCollection1, string.Empty, string.Empty);

            // The first argument to UpdateChartProperties is true only when no row in
            // SeriesCollection1 has a value, and it is skipped in change detection mode. When a
            // valued row exists, the redraw always runs with false.
            bool updatechartProperties = true;
            if (SeriesCollection1.Where(it => !string.IsNullOrEmpty(it.Value)).Count() > 0)
            {
                updatechartProperties = false;
            }
            NotifyPropertyChanged("SeriesCollection1");
            if (updatechartProperties)
            {
                if (!IsChangeDetection)
                    UpdateChartProperties(true, true);
            }
            else
                UpdateChartProperties(false, true);
        }

        /// <summary>
        /// Added or removed items may be single series or whole series lists. The chart is redrawn
        /// only when at least one affected series has a non-empty value, so adding or removing
        /// blank rows changes nothing on the chart.
        /// </summary>
        private void OnSeriesCollectionChanged1(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool updatechartProperties = false;
            if (e.OldItems != null)
            {
                //Remove Property Changed listener
                foreach (var item in e.OldItems)
                {
                    var seriesList = item as ObservableCollection<Series>;
                    var series = item as Series;
                    // For a nested list, its series lose the listener, and any series with a value
                    // forces a redraw.
                    if (seriesList != null)
                    {
                        foreach (Series it in seriesList)
                        {
                            it.PropertyChanged -= OnSeriesItemChanged1;

                            if (!string.IsNullOrEmpty(it.Value))
                                updatechartProperties = true;
                        }
                    }
                    else if (series != null)
                    {
                        series.PropertyChanged -= OnSeriesItemChanged1;

                        if (!string.IsNullOrEmpty(series.Value))
                            updatechartProperties = true;
                    }
                }
            }
            if (e.NewItems != null)
            {
                //Add Property Changed listener
                foreach (var item in e.NewItems)
                {
                    var seriesList = item as ObservableCollection<Series>;
                    var series = item as Series;
                    // Series inside an added list are only checked for values here; the listener
                    // is attached only to series added directly.
                    if (seriesList != null)
                    {
                        foreach (Series it in seriesList)
                        {
                            if (!string.IsNullOrEmpty(it.Value))
                                updatechartProperties = true;
                        }
                    }
                    else if (series != null)
                    {
                        series.PropertyChanged += OnSeriesItemChanged1;

                        if (!string.IsNullOrEmpty(series.Value))
                            updatechartProperties = true;
                    }
                }
            }
            if (updatechartProperties)
            {
                NotifyPropertyChanged("SeriesCollection1");
                // A reorder (Move) redraws with false as the first argument even in change
                // detection mode, as long as the view model is initialized. Adds and removes pass
                // true and are skipped in change detection mode.
                if (e.Action == NotifyCollectionChangedAction.Move)
                {
                    if (ViewModelInitialized)
                        UpdateChartProperties(false, false);
                }
                else
                {
                    if (ViewModelInitialized && !IsChangeDetection)
                        UpdateChartProperties(true, false);
                }
            }
        }

        /// <summary>
        /// Reacts to edits of a single series. The collection is re-announced first so bound views
        /// refresh even for the purely visual properties that return right after.
        /// </summary>
        private void OnSeriesItemChanged1(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("SeriesCollection1");

            if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage" || e.PropertyName == "ColorToolTip")
                return;

            var series = sender as Series;

            // When every row has a value and PlotTypeSelectedIndex is 1, a blank row is appended
            // so another value can be picked. Each blank row that gets a value therefore produces
            // the next one.
            if (SeriesCollection1.All(si => si.Value.Length > 0) && PlotTypeSelectedIndex == 1)
                AddNewSeries1(SeriesCollection1, string.Empty, string.Empty);
            if (e.PropertyName == "Value")
            {
                // A value that is not in the series' own paged list is reset to empty. The
                // listener is detached around the reset so clearing does not re-enter this
                // handler.
                if (!series.ValueList.Contains(series.Value))
                {
                    series.PropertyChanged -= OnSeriesItemChanged1;
                    series.Value = string.Empty;
                    series.PropertyChanged += OnSeriesItemChanged1;
                    return;
                }
                // Picking the load-more marker swaps in the next page. For example, with 25
                // dimension values, _pageSize 10 and ValueIndex 10, the list becomes values 0 to
                // 19 plus the marker and ValueIndex becomes 20. The new Value is taken at index
                // Count - 2, which is value 19. On the last page no marker is appended, so Count -
                // 2 lands on the second-to-last value.
                if (series.Value == ChartPaneRes.DimensionalProfileLoadMore)
                {
                    Index startIndex = series.ValueIndex;
                    // The range starts where the previous page ended and its end is exclusive. With
                    // _pageSize 10 and ValueIndex 10 it is 10..20, so the next entries of the
                    // dimension values are appended to the list after the load-more entry is removed.
                    Index endIndex = series.ValueIndex + _pageSize;
                    Range taken = new(startIndex, endIndex);
                    series.ValueIndex += _pageSize;
                    List<string> tList = series.ValueList.ToList();
                    tList.Remove(ChartPaneRes.DimensionalProfileLoadMore);
                    tList.AddRange(_dimensionValues.Take(taken));
                    if (series.ValueIndex < _dimensionValues.Count())
                        tList.Add(ChartPaneRes.DimensionalProfileLoadMore);
                    series.ValueList = new ObservableCollection<string>(tList);
                    // Assigning Value here raises PropertyChanged again while the listener is
                    // attached, so the new value passes back through this handler.
                    series.Value = series.ValueList.ElementAtOrDefault(series.ValueList.Count - 2);
                }

                // The label follows the chosen value. The listener is removed around the
                // assignment so the Label change does not trigger a second redraw.
                series.PropertyChanged -= OnSeriesItemChanged1;
                series.Label = series.Value;
                series.PropertyChanged += OnSeriesItemChanged1;
            }

            // Symbol, Width and Label only restyle the chart, so the first argument is false.
            // Since the property name cannot be "Value" in this branch, the second argument is
            // always true here.
            if (e.PropertyName == "Symbol" || e.PropertyName == "Width" || e.PropertyName == "Label")
            {
                UpdateChartProperties(false, e.PropertyName != "Value");
                return;
            }

            // Other properties, including Value, redraw with true as the first argument unless in
            // change detection mode. A Value change passes false as the second argument.
            if (!IsChangeDetection)
            {
                UpdateChartProperties(true, e.PropertyName != "Value");
            }


        }

        /// <summary>
        /// Builds a series with the current plot type and symbol (a default line symbol when none
        /// is given) and adds it to seriesList. Each new series starts with only the first page of
        /// dimension values.
        /// </summary>
        private void AddNewSeries1(ObservableCollection<Series> seriesList, string value, string label, CIMSymbolReference symbol = null)
        {
            if (seriesList == null)
                return;
            if (symbol == null)
                symbol = GetLineSymbol1(null);

            var series = new Series();
            series.PlotType = PlotType;
            // This full list is replaced by the paged list below, but it is the list in place
            // while Value and Label are assigned.
            series.ValueList = _dimensionValues;
            series.Symbol = symbol;
            series.SeriesCollection = new ObservableCollection<ObservableCollection<Series>> { SeriesCollection1 };
            if (!string.IsNullOrEmpty(value))
                series.Value = value;
            if (!string.IsNullOrEmpty(label))
                series.Label = label;

            // The end is exclusive, so the first page holds _pageSize values. With _pageSize
            // 10 that is 10 values, plus the load-more marker when more values remain.
            Range firstPage = new(0, _pageSize);
            // ValueIndex records where the next load-more page starts. With 25 values and
            // _pageSize 10 it becomes 10 (from a zero start), and 10 < 25 adds the marker. With 8
            // values no marker is added.
            series.ValueIndex += _pageSize;
            var pagedValues = new ObservableCollection<string>(_dimensionValues.ToList().Take(firstPage));
            if (series.ValueIndex < _dimensionValues.Count())
                pagedValues.Add(ChartPaneRes.DimensionalProfileLoadMore);
            series.ValueList = pagedValues;
            seriesList.Add(series);
        }
        #endregion

        #region Series 1 Selection Changed
        public ICommand SeriesSelectionChangedCommand1 { get; set; }
        /// <summary>
        /// Marks exactly the series found in the selected list as selected. An empty or null
        /// selection returns early and leaves the previous IsSelected flags unchanged.
        /// </summary>
        private void OnSeriesSelectionChanged1(object sender)
        {
            if (sender == null)
                return;
            var obsCollection = sender as IList;
            if (obsCollection == null || obsCollection.Count == 0)
                return;
            foreach (Series item in SeriesCollection1)
            {
                item.IsSelected = obsCollection.Contains(item);
            }
        }
        #endregion

        #region Series 1 Width
        public int SeriesWidth1
        {
            get => _seriesWidth1;
            set => SetProperty(ref _seriesWidth1, value, () => SeriesWidth1);
        }

        public ICommand SeriesWidth1ChangedCommand { get; private set; }

        /// <summary>
        /// Applies the shared width to every row. Each series carrying the OnSeriesItemChanged1
        /// listener then redraws through the Width branch of that handler.
        /// </summary>
        private void OnSeriesWidth1Changed()
        {
            foreach (Series item in SeriesCollection1)
            {
                item.Width = SeriesWidth1;
            }
            NotifyPropertyChanged("SeriesCollection1");
        }
        #endregion

        #region Series 1 DragDrop
        public ICommand SeriesDragDropCmd1 { get; private set; }
        /// <summary>
        /// Expects a tuple of the dragged series and a target index. The target is clamped to Count
        /// - 2 so nothing can move past the last row: with 4 rows, a target of 3 or more becomes 2.
        /// Any exception, including a null target, is only traced.
        /// </summary>
        private void OnSeriesDragDrop1(object sender)
        {
            try
            {
                var argsObj = sender as Tuple<List<IDataGridInfo>, int?>;
                if (argsObj == null)
                    return;

                foreach (Series item in argsObj.Item1)
                {
                    int oldIndex = SeriesCollection1.IndexOf(item);
                    int targetIndex = argsObj.Item2.Value;
                    if (targetIndex >= SeriesCollection1.Count - 1) targetIndex = SeriesCollection1.Count - 2;
                    // Move raises a Move collection change, which OnSeriesCollectionChanged1
                    // handles by redrawing when a moved series has a value.
                    SeriesCollection1.Move(oldIndex, targetIndex);
                }
                NotifyPropertyChanged("SeriesCollection1");
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : begin ---");
                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : end ---");
            }
        }
        #endregion

        #region Series 1 Color change

        public ObservableCollection<Series> SeriesCollection1
        {
            get => _seriesCollection1;
            set => SetProperty(ref _seriesCollection1, value, () => SeriesCollection1);
        }

        public ICommand ColorClickedCommand1 { get; set; }
        /// <summary>
        /// The sender is an array holding the clicked series and the button the popup anchors to.
        /// The colour is written to the field rather than to Color1, so opening the picker does not
        /// trigger the symbol rebuild in the Color1 setter.
        /// </summary>
        private void OnColorClicked1(object sender)
        {
            var obj = (object[])sender;
            _colorItem1 = obj[0] as Series;
            if (_colorItem1 == null)
                return;

            _color1 = SymbolUtil.GetColor(_colorItem1.Symbol.Symbol);
            NotifyPropertyChanged("Color1");

            ColorButton1 = obj[1] as UIElement;
            // Setting the flag to false and then to true makes the popup open and raise a change
            // notification even if the flag was already true.
            ShowColorPickerPopup1 = false;
            ShowColorPickerPopup1 = true;
        }

        public UIElement ColorButton1
        {
            get { return _colorButton1; }
            set
            {
                SetProperty(ref _colorButton1, value, () => ColorButton1);
            }
        }

        public bool ShowColorPickerPopup1
        {
            get { return _bShowColorPickerPopup1; }
            set
            {
                SetProperty(ref _bShowColorPickerPopup1, value, () => ShowColorPickerPopup1);
            }
        }

        public CIMColor Color1
        {
            get => _color1;
            set
            {
                // Only a real change closes the popup and rebuilds the symbol; picking the same
                // colour again leaves the popup open.
                if (SetProperty(ref _color1, value, () => Color1))
                {
                    ShowColorPickerPopup1 = false;
                    OnColorPickerPopupClosed1();
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored series' symbol with the chosen colour and its current width.
        /// Assigning Symbol then reaches OnSeriesItemChanged1, which redraws the chart.
        /// </summary>
        private async void OnColorPickerPopupClosed1()
        {
            if (_colorItem1 == null)
                return;
            var symbol = await ChartUtils.GetSymbol(_colorItem1.Symbol.Symbol, Color1, _colorItem1.Width);
            _colorItem1.Symbol = symbol;
        }
        #endregion
        #endregion

        #region Statistics

        /// <summary>
        /// Statistics are shown only for non-categorical plots outside change detection mode.
        /// Because this is computed, its change notifications must come from wherever those flags
        /// change.
        /// </summary>
        public bool IsStatisticsVisible {
            get
            {
                return !IsCategoricalPlot && !IsChangeDetection;
            }
        }

        public ObservableCollection<ObservableCollection<StatItem>> StatsCollection
        {
            get { return _statsCollection; }
            set
            {
                SetProperty(ref _statsCollection, value, () => StatsCollection);
            }
        }

        /// <summary>
        /// Reads the chart's metadata, fetching the CIM chart when none is passed, and takes its
        /// "series" list. A metadata string means new series results, and they are appended.
        /// Without one, the existing groups are relabelled and pruned. Any failure, such as
        /// malformed JSON or a missing "series" key, is swallowed.
        /// </summary>
        private async void UpdateStatistics(string metadata, CIMChart cimChart) {
            try
            {
                if (cimChart == null)
                    cimChart = await SelectedChart.getCIMChartAsync();
                if (cimChart == null)
                    return;
                var chartMetadata = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(cimChart.MetaData);
                List<Dictionary<string, object>> seriesItems = null;
                chartMetadata.TryGetValue("series", out seriesItems);
                if (!string.IsNullOrEmpty(metadata))
                {
                    var metadataDic = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(metadata);
                    object netdataValue = null;
                    metadataDic.TryGetValue("series", out netdataValue);
                    // The "series" value arrives as a JSON element, so it is turned back into text
                    // and parsed again as a list of dictionaries.
                    var newMetadata = System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, object>>>(netdataValue.ToString());
                    AddStatistics(seriesItems, newMetadata);
                }
                else
                    ModifyStatistics(seriesItems);

            }
            catch { }
        }

        /// <summary>
        /// For each non-empty series entry whose id has no group in StatsCollection yet, looks up
        /// the chart series with the same id for its label and builds a group of up to six
        /// statistics. An id already present is skipped, so repeated updates do not duplicate
        /// groups.
        /// </summary>
        private void AddStatistics(object chartMetadata, object seriesMetadata) {
            try
            {
                List<Dictionary<string, object>> chartItems = chartMetadata as List<Dictionary<string, object>>;
                List<Dictionary<string, object>> metadataItems = seriesMetadata as List<Dictionary<string, object>>;

                foreach (Dictionary<string, object> item in metadataItems.Where(it => it.Count > 0))
                {
                    object idObj;
                    item.TryGetValue("id", out idObj);

                    bool foundId = false;
                    var _idToProcess = idObj;

                    foreach (var items in StatsCollection) {
                        if (items.Where(it => it.Name == idObj.ToString()).Count() > 0)
                        {
                            foundId = true;
                        }
                    }
                    if (!foundId)
                    {
                        var metadata = chartItems.Where(it => it["id"].ToString()== _idToProcess.ToString()).FirstOrDefault();
                        if (metadata != null)
                        {
                            using JsonDocument document = JsonDocument.Parse(item["statistics"].ToString());
                            JsonElement statistics = document.RootElement;
                            var statItems = new ObservableCollection<StatItem>();
                            double val = double.NaN;

                            var MinObj = statistics.GetProperty("min").ToString();
                            if (!String.IsNullOrEmpty(MinObj) && MinObj != null)
                            {
                                // Numbers are parsed with the invariant culture and rounded to
                                // three decimals, then formatted in the current culture, so
                                // 12.34567 is shown as 12.346 in an English locale. A value that
                                // fails to parse is left out of the group.
                                if (double.TryParse(MinObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatMin, idObj.ToString(),
                                        metadata["label"].ToString(), Math.Round(val, 3).ToString(), "", "", false, false, null, null));
                                }
                            };

                            val = double.NaN;

                            var MaxObj = statistics.GetProperty("max").ToString();
                            if (!String.IsNullOrEmpty(MaxObj) && MaxObj != null)
                            {
                                if (double.TryParse(MaxObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatMax, idObj.ToString(),
                                        metadata["label"].ToString() , Math.Round(val,3).ToString(), "", "", false, false, null, null));
                                }
                            };

                            val = double.NaN;

                            var MeanObj = statistics.GetProperty("mean").ToString();
                            if (!String.IsNullOrEmpty(MeanObj) && MeanObj != null)
                            {
                                if (double.TryParse(MeanObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatMean, idObj.ToString(),
                                        metadata["label"].ToString(), Math.Round(val, 3).ToString(), "", "", false, false, null, null));
                                }
                            };

                            val = double.NaN;

                            var MedianObj = statistics.GetProperty("median").ToString();
                            if (!String.IsNullOrEmpty(MedianObj) && MedianObj != null)
                            {
                                if (double.TryParse(MedianObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatMedian, idObj.ToString(),
                                        metadata["label"].ToString(), Math.Round(val, 3).ToString(), "", "", false, false, null, null));
                                }
                            };
                            val = double.NaN;

                            var SumObj = statistics.GetProperty("sum").ToString();
                            if (!String.IsNullOrEmpty(SumObj) && SumObj != null)
                            {
                                if (double.TryParse(SumObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatSum, idObj.ToString(),
                                        metadata["label"].ToString(), Math.Round(val, 3).ToString(), "", "", false, false, null, null));
                                }
                            };
                            val = double.NaN;

                            var StdDevObj = statistics.GetProperty("stddev").ToString();
                            if (!String.IsNullOrEmpty(StdDevObj) && StdDevObj != null)
                            {
                                if (double.TryParse(StdDevObj, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                                {
                                    statItems.Add(new StatItem(ChartPaneRes.StatStdDev, idObj.ToString(),
                                        metadata["label"].ToString(), Math.Round(val, 3).ToString(), "", "", false, false, null, null));
                                }
                            };
                            StatsCollection.Add(statItems);
                        }
                    }
                }
            }
            catch { }

        }
        /// <summary>
        /// Rebuilds StatsCollection in chart order, keeping one group per chart series id and
        /// updating each StatItem's ValueLabel to the series' current label. Groups whose id is no
        /// longer in the chart metadata are dropped. The StatItem objects are reused, not copied.
        /// </summary>
        private void ModifyStatistics(object chartMetadata)
        {
            try
            {
                List<Dictionary<string, object>> chartItems = chartMetadata as List<Dictionary<string, object>>;
                ObservableCollection<ObservableCollection<StatItem>> tCollection = new ObservableCollection<ObservableCollection<StatItem>>();
                foreach (Dictionary<string, object> item in chartItems)
                {
                    object idObj;
                    item.TryGetValue("id", out idObj);

                    // This lookup searches the same list being iterated, so it returns the first
                    // entry with this id.
                    var metadata = chartItems.Where(it => it["id"].ToString() == idObj.ToString()).FirstOrDefault();
                    if (metadata != null)
                    {
                        foreach (var items in StatsCollection)
                        {
                            var tItems = new ObservableCollection<StatItem>();
                            foreach (StatItem statItem in items.Where(it => it.Name == idObj.ToString()))
                            {
                                statItem.ValueLabel = metadata["label"].ToString();
                                tItems.Add(statItem);
                            }

                            bool foundId = false;

                            foreach (var itms in tCollection)
                            {
                                if (itms.Where(it => it.Name == idObj.ToString()).Count() > 0)
                                {
                                    foundId = true;
                                }
                            }
                            // The id check keeps only the first matching group for an id, and
                            // empty groups from non-matching collections are ignored.
                            if (!foundId && tItems.Count > 0)
                            {
                                tCollection.Add(tItems);
                            }
                        }
                    }
                }
                // Replacing the whole collection through the setter raises a single change
                // notification for the table.
                StatsCollection = tCollection;
            }
            catch { }

        }

        public ICommand CopyTableCommand { get; private set; }
        /// <summary>
        /// Copies one statistics group to the clipboard as tab-separated text. The first line is
        /// two tabs followed by the series label, then one line per statistic. An empty group
        /// throws at index 0, and the catch swallows it.
        /// </summary>
        private void OnCopyTable(object sender)
        {
            try
            {
                var obsCollection = sender as ObservableCollection<StatItem>;
                if (obsCollection == null)
                    return;
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine($"\t\t{obsCollection[0].ValueLabel}");
                foreach (StatItem item in obsCollection)
                {
                    // The standard deviation row uses one tab between name and value where the
                    // other rows use two.
                    if (item.StatName == ChartPaneRes.StatStdDev)
                        stringBuilder.AppendLine($"{item.StatName}\t{item.Value}");
                    else
                        stringBuilder.AppendLine($"{item.StatName}\t\t{item.Value}");
                }
                Clipboard.SetText(stringBuilder.ToString());
            }
            catch { }
        }
        #endregion

        #region Trend Line
        public Dictionary<string, ChartTrendLineFitType> RegressionTypes { get; set; }

        public int RegressionMethodSelecectedIndex
        {
            get { return _regressionMethodSelecectedIndex; }
            set
            {
                // Index 1 is the only choice that shows the trend order control. The chart is
                // redrawn only after initialization and while the trend line is shown.
                if (SetProperty(ref _regressionMethodSelecectedIndex, value, () => RegressionMethodSelecectedIndex))
                {
                    if (_regressionMethodSelecectedIndex == 1) IsTrendOrderVisible = true;
                    else IsTrendOrderVisible = false;

                    if (ViewModelInitialized && ShowTrendLine)
                        UpdateChartProperties(true, true);
                }
            }
        }

        public UIElement TrendColorButton
        {
            get { return _trendColorButton; }
            set { SetProperty(ref _trendColorButton, value, () => TrendColorButton); }
        }

        public bool ShowTrendColorPickerPopup
        {
            get { return _showTrendColorPickupPopup; }
            set { SetProperty(ref _showTrendColorPickupPopup, value, () => ShowTrendColorPickerPopup); }
        }

        public CIMColor TrendColor
        {
            get => _trendColor;
            set
            {
                // On a real change, the swatch symbol is rebuilt through a DelayedInvoker created
                // with 200. The rebuild keeps the symbol's size, closes the popup, and redraws
                // when the trend line is shown.
                if (SetProperty(ref _trendColor, value, () => TrendColor))
                {
                    new DelayedInvoker(200).InvokeTask(async () =>
                    {
                        var symbol = await ChartUtils.GetSymbol(TrendLineSwatchesHelper.ColorSwatchesSymbol, _trendColor, SymbolUtil.GetSymbolSize(TrendLineSwatchesHelper.ColorSwatchesSymbol));
                        TrendLineSwatchesHelper.ColorSwatchesSymbol = symbol.Symbol;
                        ShowTrendColorPickerPopup = false;
                        if (ShowTrendLine) UpdateChartProperties(false, true);
                    });
                }
            }
        }

        public ColorSwatchesHelper TrendLineSwatchesHelper
        {
            get => _trendLineSwatchesHelper;
            set { SetProperty(ref _trendLineSwatchesHelper, value, () => TrendLineSwatchesHelper); }
        }


        public double TrendWidth
        {
            get { return _trendWidth; }
            set { if (SetProperty(ref _trendWidth, value, () => TrendWidth) && ShowTrendLine) UpdateChartProperties(false, true); }
        }

        public ICommand TrendSymbolImageClickedCmd { get; private set; }
        /// <summary>
        /// Works like OnColorClicked1 for the trend swatch: the colour is written to the field so
        /// the TrendColor setter does not run, and the popup flag is reset to reopen it.
        /// </summary>
        private void OnTrendSymbolImageClicked(object sender)
        {
            var obj = (object[])sender;
            var se = obj[0] as ColorSwatchesHelper;
            if (se == null)
                return;
            TrendColorButton = obj[1] as UIElement;
            _trendColor = se.ColorSwatchesSymbol.GetColor();
            NotifyPropertyChanged("TrendColor");
            ShowTrendColorPickerPopup = false;
            ShowTrendColorPickerPopup = true;
        }

        public int TrendOrder
        {
            get { return _trendOrder; }
            // An order change redraws with true as the first argument, while width and colour
            // changes pass false.
            set { if (SetProperty(ref _trendOrder, value, () => TrendOrder) && ShowTrendLine) UpdateChartProperties(true, true); }
        }

        public bool IsTrendOrderVisible
        {
            get { return _isTrendOrderVisible; }
            set
            {
                SetProperty(ref _isTrendOrderVisible, value, () => IsTrendOrderVisible);
            }
        }

        public bool ShowTrendLine
        {
            get { return _showTrendLine; }
            // Toggling the trend line always redraws with both arguments true, whether it is
            // turned on or off.
            set { if (SetProperty(ref _showTrendLine, value, () => ShowTrendLine)) UpdateChartProperties(true, true); }
        }

        #endregion
        public string TrendLabel
        {
            get {

                if (IsChangeDetection)
                    return ChartPaneRes.DimensionalProfileChangeDetectionTrend;
                return ChartPaneRes.ShowTrend;
            }
        }
        /// <summary>
        /// When the data has time values, the dimension list is replaced by an empty entry and
        /// "StdTime", and index 1 selects "StdTime". The time defaults to the first value.
        /// </summary>
        private void UpdateTimeValues()
        {
            TimeValues = GetTimeValues(null);
            NotifyPropertyChanged(nameof(TimeValues));
            if (TimeValues != null && TimeValues.Count() > 0)
            {
                _dimensions = new Dictionary<string, string>();
                _dimensions.Add(string.Empty, string.Empty);
                _dimensions.Add("StdTime", "StdTime");
                NotifyPropertyChanged(nameof(Dimensions));

                DimensionSelectedIndex = 1;
                TimeValue = TimeValues.FirstOrDefault();
                // When the active slice has a start time, the value whose parsed date equals it
                // exactly is chosen instead. Parsing uses the current culture, and if no value
                // matches, TimeValue becomes null rather than keeping the first value.
                if (_activeSliceDef != null && _activeSliceDef.TimeValue != null)
                {
                    TimeExtent val = _activeSliceDef.TimeValue;
                    if (val.StartTimeSpecified)
                    {
                        TimeValue = TimeValues.Where(it => DateTime.Parse(it).CompareTo(val.StartTime) == 0).FirstOrDefault();
                    }
                }
            }
        }
    }
}
