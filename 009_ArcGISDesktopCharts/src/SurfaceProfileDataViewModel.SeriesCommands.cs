/*
 * Manages the series grid of a surface profile chart. Commands add, delete, reorder, reset, resize
 * and drag series, and the toolbar enabled flags are kept in step with the selection.
 * SeriesCollection is the shared state. OnSeriesCollectionChanged attaches OnSeriesItemChanged to
 * series entering it and detaches it from series leaving it, and asks for a chart update when a
 * series carrying Value1 or Value2 enters or leaves. SourceTypeSelectedIndex picks the mode: in
 * mode 0 series describe slices of the selected map member, while in mode 1 each series' Value
 * keys _layers and the first row is held in place by delete and move. After delete or reset,
 * default series are seeded from dimension, time or band defaults, usually followed by a blank
 * trailing row, and then UpdateSeriesToolbarState and UpdateChartProperties run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Charts;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Charts.LocalResources;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// SurfaceProfileChartTabView data side
    /// </summary>
    internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Check with the internal function if allcache has been calculated.
        /// If not, check the number of dimension and time values. If not larger than the page size, return false;
        /// </summary>
        /// <returns>Based on the checking, needs to use region of interest(return true) or not(return false)</returns>
        private async Task<bool> ExceedsMaxSlices()
        {
            // Without multidimensional info there are no slices to count, so the answer is false.
            // The same holds when the internal raster module is unavailable.
            if (_multidimensionalInfo == null)
                return false;
            IInternalDataSourcesRasterModule datasourcesRaster = ChartsModule.DataSourceRasterInternal;
            if (datasourcesRaster == null)
                return false;
            // Mode 0 checks only the selected map member. Mode 1 checks the layer behind each
            // series whose Value is set and returns true on the first one that exceeds. Any other
            // index falls through to false.
            if (SourceTypeSelectedIndex == 0)
            {
                // Only sources lacking a transpose are counted. A source is too large when either
                // its dimension value list or its StdTime list is longer than _pageSize, for
                // example 120 time values against a page size of 100.
                if (!await datasourcesRaster.HasMultidimensionalTransposeAsync(Project.Current.GetID(), SelectedMapMember.Map?.URI, SelectedMapMember.URI))
                {
                    if ((_stdDimensionValues.ContainsKey(SelectedMapMember.URI) && _stdDimensionValues[SelectedMapMember.URI].Count() > _pageSize) ||
                        (_stdTimeValues.ContainsKey(SelectedMapMember.URI) && _stdTimeValues[SelectedMapMember.URI].Count() > _pageSize))
                        return true;
                }
            }
            else if (SourceTypeSelectedIndex == 1)
            {
                // Series with an empty Value, such as the blank entry row, name no layer and are
                // skipped. Each Value maps through _layers to the key used by _stdDimensionValues
                // and _stdTimeValues.
                foreach (var series in SeriesCollection.Where(it => !string.IsNullOrEmpty(it.Value)))
                {
                    if (!await datasourcesRaster.HasMultidimensionalTransposeAsync(Project.Current.GetID(), SelectedMapMember.Map?.URI, _layers[series.Value]))
                    {
                        if ((_stdDimensionValues.ContainsKey(_layers[series.Value]) && _stdDimensionValues[_layers[series.Value]].Count() > _pageSize) ||
                            (_stdTimeValues.ContainsKey(_layers[series.Value]) && _stdTimeValues[_layers[series.Value]].Count() > _pageSize))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Add Series Command
        /// </summary>
        public ICommand AddSeriesCommand { get; private set; }

        /// <summary>
        /// Add new series to chart.
        /// It would be added to the end of current series collection
        /// </summary>
        /// <param name="sender">parameter where series add can be requested from</param>
        private void OnAddSeries(object sender)
        {
            if (sender == null)
                return;

            // Empty layer, values and label produce a blank entry row.
            this.AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
            // The collection itself is renotified so bindings on SeriesCollection refresh after
            // the row is added.
            this.NotifyPropertyChanged(@"SeriesCollection");
        }

        /// <summary>
        /// Delete Series Command
        /// </summary>
        public ICommand DeleteSeriesCommand { get; private set; }

        /// <summary>
        /// Delete all selected series in chart.
        /// </summary>
        /// <param name="sender">parameter where series delete can be requested from</param>
        private void OnDeleteSeries(object sender)
        {
            try
            {
                if (sender == null)
                    return;

                // Selected rows are snapshotted into a list so the collection can be rebuilt from
                // it. In mode 1 the first row is withheld from deletion even when it is selected,
                // so the default layer row survives.
                var deletedItems = SeriesCollection.Where(it => it.IsSelected).ToList();
                if (SourceTypeSelectedIndex == 1)
                    deletedItems.Remove(SeriesCollection.First());

                // The collection is rebuilt rather than edited item by item.
                // OnSeriesCollectionChanged is therefore detached first, and the handler
                // detachment it would do for removed rows is done by hand here. Rows that stay
                // keep their OnSeriesItemChanged subscription. Building the new collection raises
                // no change event, and the handler is reattached to the new instance so later
                // changes to it are observed.
                SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;
                foreach (var item in deletedItems)
                    item.PropertyChanged -= OnSeriesItemChanged;
                SeriesCollection = new ObservableCollection<Series>(SeriesCollection.Except(deletedItems));
                SeriesCollection.CollectionChanged += OnSeriesCollectionChanged;

                // When mode 0 loses every row, a default series is reseeded. Dimension and time
                // defaults are preferred. Bands are used only when the source is not
                // multidimensional or has neither value list.
                if (SourceTypeSelectedIndex == 0 && SeriesCollection.Count == 0)
                {
                    if (IsMultidimensional && (_stdDimensionValues != null || _stdTimeValues != null))
                    {
                        // ElementAtOrDefault yields null when DimensionSelectedIndex is outside
                        // DimensionList, and "StdTime" requests the time default for the same
                        // member.
                        var dimention = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
                        var stdTime = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
                        if (!string.IsNullOrEmpty(dimention) && !string.IsNullOrEmpty(stdTime))
                        {
                            // With both a dimension and a time default, the series is labelled
                            // with the profile counter, for example the label text followed by "
                            // 3", and the counter then moves to 4 for the next seeded profile. A
                            // blank trailing row is appended only when every row has both values
                            // filled.
                            AddNewSeries(SeriesCollection, string.Empty, dimention, stdTime, ChartPaneRes.SurfaceProfileLabel + " " + _profileIndex.ToString(), null);
                            _profileIndex++;
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1) && !string.IsNullOrEmpty(it.Value2)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                        }
                        else if (!string.IsNullOrEmpty(dimention))
                        {
                            // With only one default, that value also serves as the label, and the
                            // blank row needs only the matching value filled in every row.
                            AddNewSeries(SeriesCollection, string.Empty, dimention, string.Empty, dimention, null);
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                        }
                        else if (!string.IsNullOrEmpty(stdTime))
                        {
                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, stdTime, stdTime, null);
                            if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value2)))
                                AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                        }
                    }
                    else if (_bands != null)
                    {
                        // Without dimension data, the default band of the selected member supplies
                        // Value1 and its name supplies the label.
                        GetDefaultBand(SelectedMapMember.URI, out string bandValue, out string bandName);
                        AddNewSeries(SeriesCollection, string.Empty, bandValue, string.Empty, bandName, null);
                        if (SeriesCollection.All(it => !string.IsNullOrEmpty(it.Value1)))
                            AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                    }
                }
                else if (SourceTypeSelectedIndex == 1 && SeriesCollection.Count == 1 && _layers != null)
                {
                    // In mode 1 a lone remaining row is the protected first row, so a blank row is
                    // appended after it for new entry.
                    AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                }

                // bNoValue stays true only when no row has Value1 or Value2. It becomes the first
                // argument to UpdateChartProperties, so an empty grid and a grid with values take
                // different update calls.
                var bNoValue = true;
                foreach (var series in SeriesCollection)
                {
                    if (!string.IsNullOrEmpty(series.Value1) || !string.IsNullOrEmpty(series.Value2))
                    {
                        bNoValue = false;
                        break;
                    }
                }
                this.NotifyPropertyChanged(@"SeriesCollection");
                UpdateSeriesToolbarState();
                if (bNoValue)
                    UpdateChartProperties(true, true);
                else
                    UpdateChartProperties(false, true);
            }
            catch (Exception ex)
            {
                // A failure during delete is written to the trace listeners and swallowed, so the
                // command returns without the notifications below.
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data DeleteSeries : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data DeleteSeries : end ---");
            }
        }

        /// <summary>
        /// Move Up Series Command
        /// </summary>
        public ICommand MoveUpSeriesCommand { get; private set; }

        /// <summary>
        /// Moves each selected series up one row. Rows are taken top-down so a block of adjacent
        /// selections shifts together: with rows 2 and 3 selected, row 2 moves to 1 and then row 3
        /// moves to 2.
        /// </summary>
        private void OnMoveUpSeries(object sender)
        {
            try
            {
                if (sender == null)
                    return;

                var selectedItems = SeriesCollection.Where(si => si.IsSelected).ToList();
                if (selectedItems.Count() == 0)
                    return;

                foreach (var selectedItem in selectedItems)
                {
                    var index = SeriesCollection.IndexOf(selectedItem);
                    // In mode 1 row 0 is fixed, so index 1 is as high as a row may go. Rows are
                    // handled top-down, and an earlier move never shifts a lower row's index, so
                    // only the first selected row can be at index 1 here. The return therefore
                    // happens before any move. For row 0 itself, UpdateSeriesToolbarState keeps
                    // move up disabled.
                    if (SourceTypeSelectedIndex == 1 & index == 1)
                        return;

                    SeriesCollection.Move(index, index - 1);
                }

                this.NotifyPropertyChanged(@"SeriesCollection");
                UpdateSeriesToolbarState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data MoveUpSeries : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data MoveUpSeries : end ---");
            }
        }

        /// <summary>
        /// Move Down Series Command
        /// </summary>
        public ICommand MoveDownSeriesCommand { get; private set; }

        /// <summary>
        /// Moves each selected series down one row, bottom-up, so adjacent selections keep their
        /// order: with rows 3 and 4 selected, row 4 moves to 5 before row 3 moves to 4.
        /// </summary>
        private void OnMoveDownSeries(object sender)
        {
            try
            {
                if (sender == null)
                    return;

                var selectedItems = SeriesCollection.Where(si => si.IsSelected);
                if (selectedItems.Count() == 0)
                    return;

                // Reverse buffers the lazy selection query before the loop starts, so the Move
                // calls do not alter the sequence being iterated.
                foreach (var selectedItem in selectedItems.Reverse())
                {
                    var index = SeriesCollection.IndexOf(selectedItem);
                    // In mode 1 the fixed first row is skipped rather than ending the command, so
                    // the other selected rows still move down.
                    if (SourceTypeSelectedIndex == 1 && index == 0)
                        continue;

                    SeriesCollection.Move(index, index + 1);
                }

                this.NotifyPropertyChanged(@"SeriesCollection");
                UpdateSeriesToolbarState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data MoveDownSeries : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data MoveDownSeries : end ---");
            }
        }

        /// <summary>
        /// Reset Series Command
        /// </summary>
        public ICommand ResetSeriesCommand { get; private set; }

        /// <summary>
        /// Rebuilds the grid from scratch. ClearSeriesCollection runs first, then a default series
        /// for the current mode is seeded and a blank entry row appended. Unlike delete, the blank
        /// row is appended whenever a seeding branch runs, without checking whether the rows are
        /// filled.
        /// </summary>
        private void OnResetSeries(object sender)
        {
            if (sender == null)
                return;

            ClearSeriesCollection();
            if (_sourceTypeSelectedIndex == 0)
            {
                if (IsMultidimensional && (_stdDimensionValues != null || _stdTimeValues != null))
                {
                    var dimention = GetDefaultDimensionValue(SelectedMapMember.URI, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
                    var stdTime = GetDefaultDimensionValue(SelectedMapMember.URI, "StdTime");
                    if (!string.IsNullOrEmpty(dimention) && !string.IsNullOrEmpty(stdTime))
                    {
                        AddNewSeries(SeriesCollection, string.Empty, dimention, stdTime, ChartPaneRes.SurfaceProfileLabel + " " + _profileIndex.ToString(), null);
                        _profileIndex++;
                    }
                    else if (!string.IsNullOrEmpty(dimention))
                        AddNewSeries(SeriesCollection, string.Empty, dimention, string.Empty, dimention, null);
                    else if (!string.IsNullOrEmpty(stdTime))
                        AddNewSeries(SeriesCollection, string.Empty, string.Empty, stdTime, stdTime, null);
                    // The blank row is added even when neither default exists, so a
                    // multidimensional reset can leave only the blank row.
                    AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                }
                else if (_bands != null)
                {
                    GetDefaultBand(SelectedMapMember.URI, out string bandValue, out string bandName);
                    AddNewSeries(SeriesCollection, string.Empty, bandValue, string.Empty, bandName, null);
                    AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                }
            }
            else if (_sourceTypeSelectedIndex == 1 && _layers != null)
            {
                // In mode 1 the defaults come from the layer named by _defaultLayer, and that name
                // is both the Value and, for dimension or time defaults, the label of the seeded
                // series. No profile counter is used here.
                if (IsMultidimensional && (_stdDimensionValues != null || _stdTimeValues != null))
                {
                    var dimention = GetDefaultDimensionValue(_layers[_defaultLayer], DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
                    var stdTime = GetDefaultDimensionValue(_layers[_defaultLayer], "StdTime");
                    if (!string.IsNullOrEmpty(dimention) && !string.IsNullOrEmpty(stdTime))
                        AddNewSeries(SeriesCollection, _defaultLayer, dimention, stdTime, _defaultLayer, null);
                    else if (!string.IsNullOrEmpty(dimention))
                        AddNewSeries(SeriesCollection, _defaultLayer, dimention, string.Empty, _defaultLayer, null);
                    else if (!string.IsNullOrEmpty(stdTime))
                        AddNewSeries(SeriesCollection, _defaultLayer, string.Empty, stdTime, _defaultLayer, null);
                    AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                }
                else if (_bands != null)
                {
                    GetDefaultBand(_layers[_defaultLayer], out string bandValue, out string bandName);
                    AddNewSeries(SeriesCollection, _defaultLayer, bandValue, string.Empty, bandValue, null);
                    AddNewSeries(SeriesCollection, string.Empty, string.Empty, string.Empty, string.Empty, null);
                }
            }
            // This is the same empty-grid test as in delete and chooses the first
            // UpdateChartProperties argument the same way.
            var bNoValue = true;
            foreach (var series in SeriesCollection)
            {
                if (!string.IsNullOrEmpty(series.Value1) || !string.IsNullOrEmpty(series.Value2))
                {
                    bNoValue = false;
                    break;
                }
            }
            this.NotifyPropertyChanged(@"SeriesCollection");
            UpdateSeriesToolbarState();
            if (bNoValue)
                UpdateChartProperties(true, true);
            else
                UpdateChartProperties(false, true);
        }

        /// <summary>
        /// Recomputes the toolbar flags from the selection. dSelectedItems is a lazy query that is
        /// re-run on each use, so it reflects the current IsSelected flags. For example, 4 rows
        /// with rows 1 and 3 selected enable delete and move up but disable move down, because the
        /// last selection sits at index 3.
        /// </summary>
        private void UpdateSeriesToolbarState()
        {
            var dSelectedItems = SeriesCollection.Where(si => si.IsSelected);

            IsDeleteSeriesEnabled = dSelectedItems.Count() != 0;
            IsMoveUpSeriesEnabled = dSelectedItems.Count() != 0 && SeriesCollection.IndexOf(dSelectedItems.FirstOrDefault()) != 0;
            IsMoveDownSeriesEnabled = dSelectedItems.Count() != 0 && SeriesCollection.IndexOf(dSelectedItems.LastOrDefault()) != (SeriesCollection.Count() - 1);
            IsResetSeriesEnabled = SeriesCollection.Count() > 0;
            // IsSeriesAsteriskVisible is computed from the row count and has no setter to raise a
            // change, so its notification is raised here.
            this.NotifyPropertyChanged(@"IsSeriesAsteriskVisible");
        }

        /// <summary>
        /// Delete Series toolbar item property
        /// </summary>
        public bool IsDeleteSeriesEnabled
        {
            get => _bDeleteSeriesEnabled;
            set => SetProperty(ref _bDeleteSeriesEnabled, value, () => IsDeleteSeriesEnabled);
        }

        /// <summary>
        /// Move Up Series toolbar item property
        /// </summary>
        public bool IsMoveUpSeriesEnabled
        {
            get => _bMoveUpSeriesEnabled;
            set => SetProperty(ref _bMoveUpSeriesEnabled, value, () => IsMoveUpSeriesEnabled);
        }

        /// <summary>
        /// Move Down Series toolbar item property
        /// </summary>
        public bool IsMoveDownSeriesEnabled
        {
            get => _bMoveDownSeriesEnabled;
            set => SetProperty(ref _bMoveDownSeriesEnabled, value, () => IsMoveDownSeriesEnabled);
        }

        /// <summary>
        /// Reset Series toolbar item property
        /// </summary>
        public bool IsResetSeriesEnabled
        {
            get => _bResetSeriesEnabled;
            set => SetProperty(ref _bResetSeriesEnabled, value, () => IsResetSeriesEnabled);
        }

        /// <summary>
        /// Indicates whether the series * column in the Series collection view should be visible or not.
        /// </summary>
        public bool IsSeriesAsteriskVisible => SeriesCollection.Count == 0;

        public int SeriesWidth
        {
            get
            {
                return _seriesWidth;
            }
            set
            {
                SetProperty(ref _seriesWidth, value, () => SeriesWidth);
                return;
            }
        }

        public ICommand SeriesWidthChangedCommand { get; private set; }

        /// <summary>
        /// Copies SeriesWidth onto every series through a ToList snapshot, then renotifies the
        /// collection so the grid picks up the new widths.
        /// </summary>
        private void OnSeriesWidthChanged()
        {
            SeriesCollection.ToList().ForEach(it => it.Width = SeriesWidth);
            this.NotifyPropertyChanged(@"SeriesCollection");
            return;
        }

        /// <summary>
        /// Series DragDrop Command
        /// </summary>
        public ICommand SeriesDragDropCmd { get; private set; }

        /// <summary>
        /// Expects the grid to pass the dragged rows with a target row index. Any other parameter
        /// is ignored. Each dragged row still in the collection is moved to the same target in
        /// turn.
        /// </summary>
        private void OnSeriesDragDrop(object sender)
        {
            try
            {
                if (!(sender is Tuple<List<IDataGridInfo>, int?> tuple))
                    return;

                foreach (Series si in tuple.Item1)
                {
                    if (SeriesCollection.Contains(si))
                    {
                        var originalIndex = SeriesCollection.IndexOf(si);
                        var index = tuple.Item2.Value;
                        // A drop on the trailing entry line or past the end lands before it. For
                        // example, with 5 rows a target of 4 or 5 becomes 3.
                        if (index >= SeriesCollection.Count - 1)
                            index = (SeriesCollection.Count - 2);  // Always put it at the end but not the processing line
                        SeriesCollection.Move(originalIndex, index);
                    }
                }
                this.NotifyPropertyChanged(@"SeriesCollection");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data DragDrop : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(@"--- Surface Profile Chart Properties Data DragDrop : end ---");
            }
        }

        /// <summary>
        /// Series selection changed Command
        /// </summary>
        public ICommand SeriesSelectionChangedCommand { get; set; }

        private void OnSeriesSelectionChanged(object sender)
        {
            if (sender == null)
                return;

            // A missing selection returns early, so the previous IsSelected flags stay as they
            // are. An empty selection clears every flag.
            var selectedItems = (sender as System.Collections.IList);
            if (selectedItems == null)
                return;

            // Every row's flag is rewritten, so rows dropped from the grid selection are cleared
            // in the same pass.
            foreach (var si in SeriesCollection)
                si.IsSelected = selectedItems.Contains(si);

            UpdateSeriesToolbarState();
        }

        /// <summary>
        /// Series Collection
        /// </summary>
        public ObservableCollection<Series> SeriesCollection
        {
            get => _seriesCollection;
            set => SetProperty(ref _seriesCollection, value, () => SeriesCollection);
        }

        /// <summary>
        /// The header follows the selected map member. A member with dimension values shows the
        /// selected dimension's name, one with bands shows the band header, and any other member
        /// gets an empty header. Only the presence of the keys matters; the looked-up arrays are
        /// not used.
        /// </summary>
        public string Value1ColumnHeader
        {
            get
            {
                if (_stdDimensionValues.TryGetValue(SelectedMapMember.URI, out string[] values))
                {
                    return DimensionList.ElementAtOrDefault(DimensionSelectedIndex);
                }
                else if (_bands.TryGetValue(SelectedMapMember.URI, out string[] _))
                {
                    return ChartPaneRes.HeaderBand;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Chart Series Collection Changed
        /// </summary>
        /// <param name="sender">The object which raised this event</param>
        /// <param name="e">Series Collection change arguments</param>
        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // bUpdate is set only when a series holding Value1 or Value2 enters or leaves, so
            // adding or removing blank entry rows triggers no chart update.
            bool bUpdate = false;
            if (e.OldItems != null)
            {
                // Old items are detached before new ones are attached. A Move lists the same
                // series in both lists, so it ends with exactly one OnSeriesItemChanged
                // subscription. A Reset notification carries no OldItems, so nothing is detached
                // or counted for it.
                foreach (var item in e.OldItems)
                {
                    var si = item as Series;
                    if (si != null)
                    {
                        si.PropertyChanged -= OnSeriesItemChanged;
                        if (!string.IsNullOrEmpty(si.Value1) || !string.IsNullOrEmpty(si.Value2))
                            bUpdate = true;
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var si = item as Series;
                    if (si != null)
                    {
                        si.PropertyChanged += OnSeriesItemChanged;
                        if (!string.IsNullOrEmpty(si.Value1) || !string.IsNullOrEmpty(si.Value2))
                            bUpdate = true;
                    }
                }
            }
            if (bUpdate)
            {
                this.NotifyPropertyChanged(@"SeriesCollection");
                // Moves pass false as the first UpdateChartProperties argument and other changes
                // pass true. Either call is skipped until ViewModelInitialized is true, so series
                // added during setup do not update the chart.
                if (e.Action != NotifyCollectionChangedAction.Move)
                {
                    if (ViewModelInitialized)
                        UpdateChartProperties(true, false);
                }
                else if (ViewModelInitialized)
                {
                    UpdateChartProperties(false, false);
                }
            }
        }
    }
}
