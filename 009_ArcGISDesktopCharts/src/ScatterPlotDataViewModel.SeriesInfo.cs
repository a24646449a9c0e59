using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Map = ArcGIS.Desktop.Mapping.Map;
using PropertyChangedBase = ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase;
using WrapPanel = System.Windows.Controls.WrapPanel;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows;
using ToolTip = System.Windows.Controls.ToolTip;
using System.Collections;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System.Windows.Forms;
using ArcGIS.Core.Internal.Geometry;
using System.Collections.Concurrent;
using MenuItem = System.Windows.Controls.MenuItem;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataGrid = System.Windows.Controls.DataGrid;
using SelectionMode = System.Windows.Controls.SelectionMode;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Windows.Media.Effects;
using ArcGIS.Desktop.Internal.Editing;
using System.Xml.Serialization;
using FeatureLayer = ArcGIS.Desktop.Mapping.FeatureLayer;

namespace ArcGIS.Desktop.Charts
{
    internal partial class ScatterPlotDataViewModel : ChartViewModelBase
    {
        public int TrendLineFitSelectedIndex
        {
            get { return _trendLineFitSelectedIndex; }
            set
            {
                if (SetProperty(ref _trendLineFitSelectedIndex, value, () => TrendLineFitSelectedIndex))
                {
                    // A new fit type starts without the error flag from the previous fit. Changing
                    // only the order keeps the flag.
                    TrendErrorState = false;
                    UpdateChartProperties(true);
                }
            }
        }

        public int TrendLineOrder
        {
            get { return _trendLineOrder; }
            set
            {
                if (SetProperty(ref _trendLineOrder, value, () => TrendLineOrder))
                {
                    UpdateChartProperties(true);
                }
            }
        }

        public bool TrendErrorState
        {
            get { return _trendErrorState; }
            set { SetProperty(ref _trendErrorState, value, () => TrendErrorState); }
        }

        public string TrendErrorInfo
        {
            get { return _trendErrorInfo; }
            set { SetProperty(ref _trendErrorInfo, value, () => TrendErrorInfo); }
        }

        public SketchToolset SketchToolset { get { return _sketchToolset; } }

        public bool HasCustomAOI
        {
            get
            {
                // Derived from the stored custom geometry; nothing here raises a change
                // notification for it.
                return _customAOIGeom != null;
            }
        }

        public bool UseCustomAOI
        {
            get { return _useCustomAOI; }
            set
            {
                if (SetProperty(ref _useCustomAOI, value, () => UseCustomAOI))
                {
                    UpdateChartProperties(true); // have to recalculate applicable field statistics for the new AOI
                    ToggleCustomLocationGraphicAsync(); // Must do after update to avoid "update with only selection" logic
                }
            }
        }

        public ICommand RemoveCustomAOICmd { get; private set; }

        public int SelectedSymbolSizeType
        {
            get { return _selectedSymbolSizeType; }
            set { SetProperty(ref _selectedSymbolSizeType, value, () => SelectedSymbolSizeType); }
        }

        public double BubbleMinSize
        {
            get { return _bubbleMinSize; }
            set
            {
                if (SetProperty(ref _bubbleMinSize, value, () => BubbleMinSize))
                {
                    // Bubble sizes pass false, like the other style-only settings in this class.
                    UpdateChartProperties(false);
                }
            }
        }

        public double BubbleMaxSize
        {
            get { return _bubbleMaxSize; }
            set
            {
                if (SetProperty(ref _bubbleMaxSize, value, () => BubbleMaxSize))
                {
                    UpdateChartProperties(false);
                }
            }
        }


        public TabPropertyChange OnTabPropertyChange { get; set; }

        /// <summary>
        /// Leaving or entering grid display goes through MultiSeriesChart_GridChart, which sets
        /// _bGridChartReset only when the grid flag actually changes.
        /// </summary>
        private void SelectSeriesDisplayOptionAsync(object param)
        {
            // Ignore events from the combo if First Draw is underway
            if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
                return;

            bool setDisplay = false;
            if (CheckedSeriesDisplay != (SeriesDisplayType)param)
            {
                setDisplay = true;
                CheckedSeriesDisplay = (SeriesDisplayType)param;

                if (CheckedSeriesDisplay != SeriesDisplayType.enumSeriesDisplay_Grid)
                {
                    MultiSeriesChart_GridChart = false;
                }
                else
                {
                    // Gang mode only works in grid, no effect without grid display, but still update the chart
                    MultiSeriesChart_GridChart = true;
                }
            }
            // Switching into or out of grid passes true; switching between two non-grid modes
            // passes false. The flag is cleared after use so the next switch starts fresh.
            if (setDisplay)
            {
                UpdateChartProperties(_bGridChartReset);
                _bGridChartReset = false;
            }
        }

        public bool MultiSeriesChart_GridChart
        {
            get { return _multiSeriesChart_GridChart; }
            set
            {
                if (SetProperty(ref _multiSeriesChart_GridChart, value, () => MultiSeriesChart_GridChart))
                {
                    _bGridChartReset = true;
                    // The third argument tells the listener whether it may act. It is false during
                    // first draw, during metadata updates and before initialization.
                    OnTabPropertyChange?.Invoke("MultiSeriesChart", MultiSeriesChart_GridChart,
                        _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized );
                }
            }
        }

        /// <summary>
        /// A value below 1 is still stored and raised, but it triggers no refresh. Setting 0 leaves
        /// the chart as drawn.
        /// </summary>
        public int MiniChartsPerRow
        {
            get { return _miniChartsPerRow; }
            set
            {
                bool bUpdateChartProperties = (value >= 1);

                if (SetProperty(ref _miniChartsPerRow, value, () => MiniChartsPerRow) && bUpdateChartProperties)
                {
                    UpdateChartProperties(false);
                }
            }
        }

        public bool ShowPreviewChart
        {
            get { return _bShowPreviewChart; }
            set
            {
                if (SetProperty(ref _bShowPreviewChart, value, () => ShowPreviewChart))
                {
                    UpdateChartProperties(false);
                }
            }
        }

        public SeriesDisplayType CheckedSeriesDisplay
        {
            get { return _eCheckedSeriesDisplay; }
            set { SetProperty(ref _eCheckedSeriesDisplay, value, () => CheckedSeriesDisplay); }
        }

        public ObservableCollection<ComboBoxOption<SeriesDisplayType>> SeriesOptionList
        {
            get
            {
                return _seriesOptionList;
            }
            set
            {
                SetProperty(ref _seriesOptionList, value, () => SeriesOptionList);
            }
        }

        public int SeriesDisplaySelectedIndex
        {
            get
            {
                return _seriesDisplaySelectedIndex;
            }
            set
            {
                if (SetProperty(ref _seriesDisplaySelectedIndex, value, () => SeriesDisplaySelectedIndex) && value >= 0)
                {
                    // Forwards the type of the chosen entry. The handler ignores it while the
                    // chart is not ready.
                    SelectSeriesDisplayOptionAsync(SeriesOptionList[value].ItemType);
                }
            }
        }

        /// <summary>
        /// The order of entries sets each combo's indexes. The Pearson's R entry carries an extra
        /// tooltip resource for its disabled state.
        /// </summary>
        internal void CreateDisplayOptionList()
        {
            DisplayOptionList = new ObservableCollection<ComboBoxOption<ArcGIS.Core.CIM.ChartScatterDisplayOption>>();
            DisplayOptionList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartScatterDisplayOption> (ArcGIS.Core.CIM.ChartScatterDisplayOption.Scatterplot, null, LocalResources.ChartPaneRes.SPMDisplayScatterPlots));
            DisplayOptionList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartScatterDisplayOption> (ArcGIS.Core.CIM.ChartScatterDisplayOption.PearsonsR, null, LocalResources.ChartPaneRes.SPMDisplayPearsonsR, "", LocalResources.ChartPaneRes.PearsonsRDisabledTooltip));
            DisplayOptionList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartScatterDisplayOption>(ArcGIS.Core.CIM.ChartScatterDisplayOption.RSquared, null, LocalResources.ChartPaneRes.SPMDisplayRSquared));

            SortByList = new ObservableCollection<ComboBoxOption<ArcGIS.Core.CIM.ChartSPMSortByType>>();
            SortByList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSPMSortByType>(ArcGIS.Core.CIM.ChartSPMSortByType.PearsonsR, null, LocalResources.ChartPaneRes.SPMDisplayPearsonsR));
            SortByList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSPMSortByType>(ArcGIS.Core.CIM.ChartSPMSortByType.RSquared, null, LocalResources.ChartPaneRes.SPMDisplayRSquared));
            SortByList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSPMSortByType>(ArcGIS.Core.CIM.ChartSPMSortByType.Alphabetical, null, LocalResources.ChartPaneRes.SortAlphabetical));
            SortByList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSPMSortByType>(ArcGIS.Core.CIM.ChartSPMSortByType.ValueViewRank, null, LocalResources.ChartPaneRes.SortByCustom));

            SortDirectionList = new ObservableCollection<ComboBoxOption<ArcGIS.Core.CIM.ChartSortDirection>>();
            SortDirectionList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSortDirection>(ArcGIS.Core.CIM.ChartSortDirection.Ascending, null, LocalResources.ChartPaneRes.SortAscending));
            SortDirectionList.Add(new ComboBoxOption<ArcGIS.Core.CIM.ChartSortDirection>(ArcGIS.Core.CIM.ChartSortDirection.Descending, null, LocalResources.ChartPaneRes.SortDescending));
        }

        private async void UpdateClassColors()
        {
            // This is called when the Number of Classes is changed
            if (_displayColorRamp == null)
                return;

            // Colours are generated on the QueuedTask thread. The chart is refreshed only when
            // generation returns a result.
            _displayColors = await QueuedTask.Run(() => ColorFactory.Instance.GenerateColorsFromColorRamp(_displayColorRamp.ColorRamp, NumberOfClasses));

            if (_displayColors != null)
                UpdateChartProperties(false);
        }

        /// <summary>
        /// Pearson's R runs from -1 to 1, so it gets an 11-class diverging ramp. R-squared runs
        /// from 0 to 1, so it gets a 5-class sequential one. Any other display type changes nothing
        /// here.
        /// </summary>
        private async void ApplyDefaultColorRamp(ArcGIS.Core.CIM.ChartScatterDisplayOption displayType)
        {
            // Ignore events from the combo if First Draw is underway
            if (!_canUpdateChart || !ViewModelInitialized)
                return;

            ArcGIS.Desktop.Internal.Mapping.StyleItemInternal styleItem = null;

            if (displayType == ArcGIS.Core.CIM.ChartScatterDisplayOption.RSquared)
            {      
                ColorRampCategories = new ObservableCollection<string> { LocalResources.Local.ColorRampSequential }; // names must be in the Style file
                NumberOfClasses = 5;  // Show the ColorRamp Editor UI with a default number of classes
                styleItem = await QueuedTask.Run(() => {
                    return StyleUtil.LookupStyleItem(StyleItemType.ColorRamp, "ColorBrewer Schemes (RGB)", "Blues (5 Classes)_Sequential_2");                
                });
            }
            else if (displayType == ArcGIS.Core.CIM.ChartScatterDisplayOption.PearsonsR)
            {
                ColorRampCategories = new ObservableCollection<string> { LocalResources.Local.ColorRampDiverging }; // names must be in the Style file
                NumberOfClasses = 11;  // Show the ColorRamp Editor UI with a default number of classes
                styleItem = await QueuedTask.Run(() => {
                    return StyleUtil.LookupStyleItem(StyleItemType.ColorRamp, "ColorBrewer Schemes (RGB)", "Pink-Green (11 Classes)_Diverging_2");
                });
            }

            // The ramp is replaced only when the lookup found the style item.
            if (styleItem != null)
                DisplayColorRamp = new ColorRampItem(styleItem, false);
        }

        public ObservableCollection<ValueInfoWithList> SeriesInfoCollection
        {
            get { return _seriesInfoCollection; }
            set
            {
                SetProperty(ref _seriesInfoCollection, value, () => SeriesInfoCollection);
            }
        }

        /// <summary>
        /// Remembers the last non-negative index even while the grid shows no selection. Setting 2
        /// and then -1 leaves the last valid index at 2, and a second -1 leaves it there too.
        /// </summary>
        public int SeriesInfoCollectionSelectedIndex
        {
            get
            {
                return _seriesInfoCollectionSelectedIndex;
            }
            set
            {
                if (value >= 0)
                {
                    _seriesInfoCollectionLastValidSelectedIndex = value;
                }
                else if (_seriesInfoCollectionSelectedIndex >= 0)
                {
                    _seriesInfoCollectionLastValidSelectedIndex = _seriesInfoCollectionSelectedIndex;
                }
                SetProperty(ref _seriesInfoCollectionSelectedIndex, value, () => SeriesInfoCollectionSelectedIndex);
            }
        }

        public string SelectionCountText
        {
            get { return _selectionCountText; }
            set { SetProperty(ref _selectionCountText, value, () => SelectionCountText); }
        }

        /// <summary>
        /// Keeps item handlers in step with the collection and hands each new row the shared value
        /// list and collection.
        /// </summary>
        private void OnSeriesInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Unsubscribe from removed items
            if (e.OldItems != null)
            {
                foreach (System.ComponentModel.INotifyPropertyChanged item in e.OldItems)
                {
                    item.PropertyChanged -= OnSeriesInfo_ItemPropertyChanged;
                }
            }
            // Subscribe to added items
            if (e.NewItems != null)
            {
                foreach (System.ComponentModel.INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += OnSeriesInfo_ItemPropertyChanged;
                    (item as ValueInfoWithList).Init(_seriesValuesList, SeriesInfoCollection);
                }
            }
            // Only the first removed item is checked. Removing a row with a value refreshes the
            // chart; removing the blank row does not.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // In the "Remove" case, newitems is always null and values are in the olditems, so a refresh is needed.
                var infoItem = e.OldItems?[0] as ValueInfoWithList;
                if (infoItem != null && infoItem.Value.Length > 0)
                {
                    UpdateChartProperties(true);
                }
            }
        }

        /// <summary>
        /// The handler is detached while Label is copied from Value. Otherwise Label's own change
        /// notification would re-enter here and cause a second refresh.
        /// </summary>
        private void OnSeriesInfo_ItemPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Image, tooltip and selection changes are display-only, so they must not refresh the
            // chart.
            if (e.PropertyName == "IsSelected" || e.PropertyName == "DataLabelTextImage" || e.PropertyName == "DataLabelTextProps" || 
                e.PropertyName == "Symbol" || e.PropertyName == "SymbolImage" || e.PropertyName == "ColorToolTip")
                return;
            // Update the Label whenever the value changes
            if (e.PropertyName == "Value")
            {
                (sender as ValueInfoWithList).PropertyChanged-= OnSeriesInfo_ItemPropertyChanged;
                (sender as ValueInfoWithList).Label = (sender as ValueInfoWithList).Value;
                (sender as ValueInfoWithList).PropertyChanged += OnSeriesInfo_ItemPropertyChanged;
            }

            // changes to symbol color dont need to reload the unique values
            if ( e.PropertyName == "Value")
            {
                // A Value change alters which category the row draws, so it takes the full refresh
                // and stops here.
                UpdateChartProperties(true);
                return;
            }
            UpdateChartProperties(false);
        }

        /// <summary>
        /// Fire-and-forget entry that always resets navigation. The Task overload defaults to
        /// leaving navigation alone.
        /// </summary>
        private async void LoadUniqueValuesAndSeriesInfo(FieldInfo previousCategorySelectedItem)
        {
            await LoadUniqueValuesAndSeriesInfo(previousCategorySelectedItem, true);
        }

        /// <summary>
        /// Returns false only when no unique values came back, after the previous category has been
        /// restored. Returns true otherwise. That includes the case where the user declines the
        /// many-values warning: the previous category is restored and no refresh happens.
        /// </summary>
        private async Task<bool> LoadUniqueValuesAndSeriesInfo(FieldInfo previousCategorySelectedItem, bool resetNavigation=false)
        {
            string[] uniqueValues = new string[0];
            if (_canUpdateChart)
            {
                // Wait for the CIM call to complete before spinning off the async chart calls to get NumClotherVals and UniqueValues            
                string fieldForUVals;
                // An expression category is passed to the unique-value query as serialized CIM XML
                // instead of a field name. The serialization runs on the QueuedTask thread.
                if (_categorySelectedItem.Expression != null)
                    fieldForUVals = await QueuedTask.Run(() => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_categorySelectedItem.Expression));
                else
                    fieldForUVals = _categorySelectedItem.FieldName;

                // An empty field name yields no values. That still counts as a successful load and
                // leaves the grid with no rows.
                if (fieldForUVals.Length > 0)
                    uniqueValues = await SelectedChart.getUniqueValuesAsync(fieldForUVals);
                else
                    uniqueValues = new string[0];         // null can occur, if user selects an invalid field type

                if (uniqueValues == null)
                {
                    // User for some reason selected a field before the valid category types were loaded (ex. Date type, but some other dataset processing is going on with the TOC right now)
                    SetProperty(ref _categorySelectedItem, previousCategorySelectedItem, () => CategorySelectedItem);  // put back the last value in the earlier selection...
                    return false;
                }

                // Ten is the threshold. With 12 unique values the warning shows 10 and 12, and
                // answering No keeps the previous category.
                if (uniqueValues.Length > 10)
                {
                    // Pop up a warning
                    if (ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(string.Format(LocalResources.ChartPaneRes.Warning_UniqueValueCount, 10, uniqueValues.Length),
                        LocalResources.ChartPaneRes.WarningHeader, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        SetProperty(ref _categorySelectedItem, previousCategorySelectedItem, () => CategorySelectedItem);  // put back the last value in the earlier selection...
                        return true;
                    }
                }

                try
                {
                    _cvPairs = await ChartUtils.GetCVDPairsAsync(SelectedMapMember, _categorySelectedItem.FieldName);
                    // With coded-value pairs, each value is replaced by its description and null
                    // values are dropped. Without them, the raw values are used as they are. If
                    // the lookup throws, the raw values are used as well.
                    _seriesValuesList = _cvPairs == null ? uniqueValues.ToList() : uniqueValues.Where(v => v != null).Select(v => _cvPairs[v]).ToList();
                }
                catch (Exception)
                {
                    _seriesValuesList = uniqueValues.ToList();
                }
                _bSeriesInfoListPopulated = true;
                // Rows are built before the blank entry is inserted, so no row exists for it. Each
                // row shares the list, though, and so sees the blank at index 0. For values A and
                // B the rows are A and B, and the list is "", A, B.
                SeriesInfoCollection.Clear();
                for (int i = 0; i < _seriesValuesList.Count; i++)
                {
                    SeriesInfoCollection.Add(new ValueInfoWithList(_seriesValuesList[i], _seriesValuesList[i], null, _seriesValuesList, SeriesInfoCollection));
                }
                _seriesValuesList.Insert(0, "");
                // Clears the grid selection; the setter keeps the last valid index.
                SeriesInfoCollectionSelectedIndex = -1;
            }

            // uniqueValues starts as an empty array, so this also runs when the chart cannot
            // update yet.
            if (uniqueValues != null)
            {
                if (resetNavigation && OnTabPropertyChange != null)
                {
                    await OnTabPropertyChange.Invoke("CategorySelectedIndex", _categorySelectedItem,
                        _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized);
                }
                UpdateChartProperties(true);
            }
            return true;
        }

        public bool SeriesColorsFromLayer
        {
            get { return _bSeriesColorsFromLayer; }
            set { SetProperty(ref _bSeriesColorsFromLayer, value, () => SeriesColorsFromLayer); }
        }

        public bool MixedColorSwatches
        {
            get { return _bMixedColorSwatches; }
            set { SetProperty(ref _bMixedColorSwatches, value, () => MixedColorSwatches); }
        }

        public bool IsColorMatch
        {
            get { return _bIsColorMatch; }
            set { SetProperty(ref _bIsColorMatch, value, () => IsColorMatch); }
        }

        public string ValueColumnHeader
        {
            get { return _valueColumnHeader; }
            set { SetProperty(ref _valueColumnHeader, value, () => ValueColumnHeader); }
        }

        public ICommand SeriesSelectionChangeCmd
        {
            get { return _seriesSelectionChangeCmd; }
        }

        /// <summary>
        /// A null sender is ignored. Anything that is not a list counts as zero selected rows and
        /// clears every row's selection.
        /// </summary>
        private async Task OnSeriesSelectionChange (object sender)
        {
            if (sender == null)
                return;
            var items = sender as IList;
            SelectionCountText = string.Format(LocalResources.ChartPaneRes.SelectedRows, items == null ? 0 : items.Count);
            if (items == null)
            {
                foreach (var item in SeriesInfoCollection)
                    item.IsSelected = false;
            }
            else
            {
                // Load the 'Other' field values now if needed.
                if (!_bSeriesInfoListPopulated)
                {
                    // The value list is built lazily here when rows are selected before any
                    // category load. It is marked populated only if it ends up non-empty.
                    string[] uniqueValues = null;
                    if (_categorySelectedItem?.FieldName?.Length > 0)
                    {
                        // The user manually selected some rows, but we need to load the Category field values now if needed.
                        uniqueValues = await SelectedChart.getUniqueValuesAsync(_categorySelectedItem.FieldName);
                    }

                    if (uniqueValues != null)
                    {
                        try
                        {
                            _cvPairs = await ChartUtils.GetCVDPairsAsync(SelectedMapMember, _categorySelectedItem.FieldName);
                            _seriesValuesList = _cvPairs == null ? uniqueValues.ToList() : uniqueValues.Where(v => v != null).Select(v => _cvPairs[v]).ToList();
                        }
                        catch (Exception)
                        {
                            _seriesValuesList = uniqueValues.ToList();
                        }
                        _seriesValuesList.Insert(0, "");
                    }
                    _bSeriesInfoListPopulated = (_seriesValuesList?.Count() > 0);
                }

                foreach (var item in SeriesInfoCollection)
                {
                    // Every row gets the same list instance, so a later insert into it shows in
                    // all rows.
                    item.ValueList = _seriesValuesList; // list could be built for row Insert or Series rows selected to populate the list of possible series values
                    if (items.Count != 0) // carefull to avoid highlighting the new empty row
                        item.IsSelected = items.Contains(item);
                }
            }
            ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);
        }

        public ICommand SeriesRowEditingCmd
        {
            get { return _seriesRowEditingCmd; }
        }

        private Task OnSeriesRowEditing (object args)
        {
            // We dont allow manual value changes, rather user select the categories from the MD. so no need to do anything here
            return Task.FromResult(0);
        }

        public DataGridToolbar SeriesToolbar { get { return _seriesToolbar; } set { SetProperty(ref _seriesToolbar, value, () => SeriesToolbar); } }

        /// <summary>
        /// Rebuilds the chart's Series array from the rows that stay unselected, then replaces the
        /// row collection. For rows A, B and C with B selected, the new array holds the series from
        /// indexes 0 and 2.
        /// </summary>
        private async Task DeleteSeriesInfo()
        {
            // Ignore events from the combo if First Draw is underway
            if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null) return;
            // Only a selected row with a value means a chart series goes away. Deleting only the
            // blank row changes the grid but leaves the chart alone.
            var bUpdateChart = SeriesInfoCollection.Any(si => si.IsSelected && si.Value.Length > 0);

            // Stays true until the end, including when the commit throws, so the brush logic waits
            // until the chart holds the new series.
            _bSeriesUpdating = true;  // Don't refresh the fields in the Mixed colors Page becuase the changes not yet applied to the chart (delays brush logic until End)
            // Need to delete the displayed rows from our UI (fieldsForSeriesInfo) as well as from the  cim chart
            var siList = SeriesInfoCollection.Where(si => si.Value != "").ToList(); // to determine the list of series to update.
            var siOtherList = SeriesInfoCollection.Where(si => si.Value != "" && !si.IsSelected).ToList();

            // Get the Series[] from the selected chart
            ArcGIS.Core.CIM.CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

            // Delete the appropriate Series from the Series[] and create a new Series[]
            var chartSeries = new ArcGIS.Core.CIM.CIMChartSeries[siOtherList.Count()];
            int i = 0;
            foreach (var si in siOtherList)
            {
                // Position among the non-empty rows is used as the index into the chart's Series
                // array. Rows with a value and chart series must therefore stay in the same order
                // and count. The blank row is left out of both.
                var ndx = siList.IndexOf(si);
                chartSeries[i++] = CurrentCIMChart.Series[ndx];
            }
            CurrentCIMChart.Series = chartSeries;

            // create a new collection where all those whose IsSelected are false. 
            SeriesInfoCollection = new ObservableCollection<ValueInfoWithList>(SeriesInfoCollection.Where(si => si.IsSelected == false)); // replace with this list
            // The new collection instance has no handler yet. Without this, later adds and removes
            // would neither update subscriptions nor refresh the chart. Items carried over from
            // the old collection keep their own property handlers.
            _seriesInfoCollection.CollectionChanged += OnSeriesInfo_CollectionChanged;
            ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);

            if (bUpdateChart)
            {

                // Update the map (including chart rebuildSeriesLabelsAsync, chart update, chart glyph refresh) with the modified CIM - should rebuild the fields (but not always)
                try
                {
                    // When every valued series is deleted, the empty Series array is not written
                    // back here. The full refresh rebuilds the chart instead.
                    if (siOtherList.Count() == 0)
                    {
                        // must call UpdateChartProperties to rebuild the fields, otherwise editing prints - for some odd reason (e.g. Mixed & Graduated), Update ...below only rebuilds the fields.
                        // And possibly another rarely observed error ("SDKN_RendererDef error, rebuild fields")
                        UpdateChartProperties(true);
                    }
                    else
                    {
                        // some specific cases where rebuilding Fields fixes an unhandled exception later.
                        siList = SeriesInfoCollection.Where(si => si.Value != "").ToList(); // Note: Must reload after the collection has been updated
                        if (siList.Count() == 0)
                        {
                            // Must have a member for recreating the Fields, otherwise the chart is left in an illegal state
                            siList.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));
                        }
                        if (Cancelled) // If the user cancels an add operation - we should cancel the whole thing.
                            await SelectedChart.setDataChanged(false);

                        // The trimmed CIM is written back before the commit, so the commit sees
                        // the reduced series.
                        await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                        await SelectedChart.CommitAsync(false);
                    }
                }
                catch (Exception e)
                {
                    _bSeriesUpdating = false;
                    Trace.WriteLine("--- Line Chart Properties Data DeleteSeriesInfo : begin ---");
                    Trace.WriteLine(e.Message);
                    Trace.WriteLine("--- Line Chart Properties Data DeleteSeriesInfo : end ---");
                }
            }
            _bSeriesUpdating = false;
        }

        public ICommand OnResetSeriesInfo { get; private set; }

        /// <summary>
        /// Rebuilds the rows from the value list and resets every chart series to layer colours, no
        /// data labels and circle markers of width and height 7. Then it runs a full refresh.
        /// </summary>
        private async void ResetSeriesInfo()
        {
            // Put back the series info list to initial conditions
            SeriesInfoCollection.Clear();

            if (!_bSeriesInfoListPopulated)
            {
                // Load the Series List now
                if (_categorySelectedItem.FieldName.Length > 0)
                {
                    string[] uniqueValues = await SelectedChart.getUniqueValuesAsync(_categorySelectedItem.FieldName);
                    try
                    {
                        _cvPairs = await ChartUtils.GetCVDPairsAsync(SelectedMapMember, _categorySelectedItem.FieldName);
                        _seriesValuesList = _cvPairs == null ? uniqueValues.ToList() : uniqueValues.Where(v => v != null).Select(v => _cvPairs[v]).ToList();
                    }
                    catch (Exception)
                    {
                        _seriesValuesList = uniqueValues?.ToList() ?? new List<string>();
                    }
                    _seriesValuesList.Insert(0, "");
                    _bSeriesInfoListPopulated = true;
                }
                else // no xaxis or yaxis - default series value
                {
                    _seriesValuesList = new List<string>() { _xAxisSelectedItem.FieldAlias + " & " + _yAxisSelectedItem.FieldAlias };
                    _bSeriesInfoListPopulated = true;
                }
            }

            ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);
            // Starts at 1 to skip the blank entry kept at index 0 of the value list.
            for (int i = 1; i < _seriesValuesList.Count; i++)
            {
                SeriesInfoCollection.Add(new ValueInfoWithList(_seriesValuesList[i], _seriesValuesList[i], null, _seriesValuesList, SeriesInfoCollection));
            }

            // We no longer will remember any AttrRenderDefinition of Fields
            // Plan is to reset the chart series[] to colors from the style
            CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
            if (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length != 0)
            {
                for (int i = 0; i < CurrentCIMChart.Series.Length; i++)
                {
                    CurrentCIMChart.Series[i].ColorType = ChartColorType.ColorMatch;

                    // clear the other props that are changed in mixed mode but tobe reset in normal mode  
                    CurrentCIMChart.Series[i].DataLabelText = null;
                    CIMChartMarkerSymbolProperties marker = (CurrentCIMChart.Series[i] as CIMChartScatterSeries).MarkerSymbolProperties;
                    if(marker != null)
                    {
                        marker.Style = ChartMarkerSymbolStyle.Circle;
                        marker.Width = marker.Height = 7;
                    }
                }
            }
            UpdateChartProperties(true);
        }

        public System.Windows.Input.ICommand OnMoveUpSeriesInfo { get; private set; }
    }

}
