/*
 * Manages the sketched locations, profile options and default series of a dimensional profile
 * chart's view model. OnLocationSelected turns a finished map sketch into a Location with a
 * palette colour and chart and map symbols. InitializeLocation then registers the Location's
 * overlay graphic, gives it its label and hooks OnLocationItemChanged. OnLocationCollectionChanged
 * and OnLocationItemChanged keep the overlay graphics, spatial aggregation choice, select-all flag
 * and chart in step with the locations. Setting PlotTypeSelectedIndex clears the locations, resets
 * the label and colour counters, and rebuilds default series from variables, bands or dimension
 * values; AddNewSeries pages each series' value list by _pageSize. Most chart refreshes wait until
 * ViewModelInitialized is true.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Charts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using static ArcGIS.Desktop.Charts.ViewModels.ChartViewModel;
using static ArcGIS.Desktop.Mapping.Charts.ChartBase;
using static ArcGIS.Desktop.Mapping.Charts.DimensionalChart;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Range = System.Range;
using Microsoft.Win32;
using static ArcGIS.Desktop.Charts.ViewModels.TrainingSampleViewModel;
using ArcGIS.Desktop.DataSourcesRaster;
using System.Drawing;
using System.Collections;
using System.Text.RegularExpressions;
using Point = System.Drawing.Point;
using ArcGIS.Desktop.Charts.Controls;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        #region Location settings
        /// <summary>
        /// An empty selection clears the previous IsSelected flags.
        /// </summary>
        private void OnLocationSelectionChanged(object sender)
        {
            // A null sender is ignored, so the IsSelected flags keep their previous values.
            if (sender == null)
                return;

            // The sender must be an IList; any other type leaves the flags unchanged.
            var locationList = sender as IList;
            if (locationList == null)
                return;
            // The foreach casts every entry to Location, so the list may hold only Location items;
            // each selected location's overlay graphic is flashed by its ID.
            foreach (Location item in locationList)
            {
                SketchToolset?.FlashOverlayGraphicAsync(item.ID);
            }

            // IsSelected is recomputed from list membership for every location, so a location
            // selected earlier but missing from this list is cleared.
            foreach (Location item in LocationCollection)
            {
                item.IsSelected = locationList.Contains(item);
            }

            // Runs after the flags are set, so the toolbar sees the new selection.
            UpdateLocationToolbarState();
        }

        /// <summary>
        /// Holds the sketched locations. OnLocationCollectionChanged is attached to this collection
        /// and detached from it around each clear in this class.
        /// </summary>
        public ObservableCollection<Location> LocationCollection
        {
            get { return _locationCollection; }

            set
            {
                SetProperty(ref _locationCollection, value, () => LocationCollection);
            }
        }

        /// <summary>
        /// Mirrors whether every location is enabled; it is recomputed after each add, collection
        /// change and item change. Setting it only raises a notification; locations are enabled or
        /// disabled by OnSelectAllLocationsChanged.
        /// </summary>
        public bool IsSelectAllLocationsChecked
        {
            get { return _isSelectAllLocationsChecked; }
            set
            {
                SetProperty(ref _isSelectAllLocationsChecked, value, () => IsSelectAllLocationsChecked);
            }
        }

        /// <summary>
        /// Builds a Location from a finished sketch; a null sketchInfo adds nothing.
        /// </summary>
        private async Task OnLocationSelected(SketchInfo sketchInfo)
        {
            if (sketchInfo == null)
                return;

            // In change detection the sketch tool is turned off after each sketch, so every
            // activation yields one location.
            if (IsChangeDetection)
            {
                await SketchToolset.DeactivateToolAsync();
            }

            // _locationColorIndex is advanced in InitializeLocation, so each new location takes
            // the next palette colour; PlotTypeSelectedIndex resets it to 0.
            Tuple<uint, uint, uint> locationColorTuple = ChartUtils.GetPaletteColor(_locationColorIndex);
            CIMColor locationColor = CIMColor.CreateRGBColor(locationColorTuple.Item1, locationColorTuple.Item2, locationColorTuple.Item3);
            // The chart symbol uses the helper's default size. The map symbol passes 7 for point
            // sketches and 1 otherwise, in the argument slot that MapSize fills later.
            CIMSymbolReference locationSymbol = await ChartUtils.GetSymbol(sketchInfo.SketchSymbol?.Symbol, locationColor);
            CIMSymbolReference locationMapSymbol = null;

            // The type is compared exactly, so only a CIMPointSymbol itself takes the first
            // branch.
            if (sketchInfo.SketchSymbol.Symbol.GetType() == typeof(CIMPointSymbol))
            {
                locationMapSymbol = await ChartUtils.GetSymbol(sketchInfo.SketchSymbol?.Symbol, locationColor, 7);
            }
            else
            {
                locationMapSymbol = await ChartUtils.GetSymbol(sketchInfo.SketchSymbol?.Symbol, locationColor, 1);
            }
            
            // If either symbol cannot be built, the sketch is dropped before any counter moves or
            // any overlay graphic is added.
            if (locationSymbol == null || locationMapSymbol == null)
                return;

            Location loc = new Location();
            loc.IsEnabled = true;
            loc.Geometry = sketchInfo.FinishedSketch;
            loc.MapSymbol = locationMapSymbol;
            loc.Symbol = locationSymbol;
            loc.SizeEnabled = true;

            // Unique value colorizers start locations at size 20 with maximum 20; others, and a
            // mosaic sub-layer as for LocationMaximum, at size 1 with maximum 10.
            if ((await ChartUtils.GetColorizerAsync(SelectedMapMember as ArcGIS.Desktop.Mapping.Layer)).GetType() == typeof(CIMRasterUniqueValueColorizer) && !(SelectedMapMember is ImageMosaicSubLayer))
            {
                loc.Maximum = 20;
                loc.Size = 20;
            }
            else
            {
               loc.Maximum = 10;
               loc.Size = 1;
            }

            // In these single-location modes a new sketch replaces every existing location. The
            // handler is detached during the clear so that clearing triggers no chart update or
            // spatial aggregation reset, and the stats are then emptied as well.
            if ((!IsDimensionProfile && !IsChangeDetection && PlotTypeSelectedIndex == 0) ||
                (IsChangeDetection && PlotTypeSelectedIndex == 0))
            { 
                LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
                ClearLocationCollection();
                LocationCollection.CollectionChanged += OnLocationCollectionChanged;
                StatsCollection.Clear();            
            }

            // Runs before Add, so the ID, label and PropertyChanged hook are already set when
            // OnLocationCollectionChanged and the chart update read the location.
            await InitializeLocation(loc);

            //add new location
            LocationCollection.Add(loc);
            // Raised explicitly so that bindings reading the location list refresh after the add.
            NotifyPropertyChanged(() => LocationCollection);

            //update IsSelectAllLocationsChecked accordingly
            if (LocationCollection.All(it => it.IsEnabled == true))
                IsSelectAllLocationsChecked = true;
            else
                IsSelectAllLocationsChecked = false;

            //update toolbar button enabled states
            UpdateLocationToolbarState();

            //Add the new series if the location has changed
            if (PlotType == ChartDimensionalProfilePlotType.Hovmoeller)
            {
                // A Hovmoeller plot gets one series list per location. The new list holds one
                // empty series, and its own change handler is attached before the list joins
                // SeriesCollection.
                ObservableCollection<Series> seriesList = new ObservableCollection<Series>();
                seriesList.CollectionChanged += OnSeriesCollectionChanged;
                AddNewSeries(seriesList, string.Empty, string.Empty);
                SeriesCollection.Add(seriesList);
                NotifyPropertyChanged(()=>SeriesCollection);
            }
            // Raised on every path through here, since adding a location can change whether a
            // series may be added.
            NotifyPropertyChanged(() =>IsAddSeriesEnabled);

        }

        /// <summary>
        /// An async void event handler, so the awaits below resume on the raising context and the
        /// raiser does not wait for them.
        /// </summary>
        private async void OnLocationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //location renderer's property changed event handlers remove
            if (e.Action != NotifyCollectionChangedAction.Move && e.OldItems != null)
            {
                // Removed or replaced items are unhooked and their overlay graphics are removed by
                // ID. A Move keeps the same items, so it is excluded here.
                foreach (Location item in e.OldItems)
                {
                    item.PropertyChanged -= OnLocationItemChanged;
                    SketchToolset.RemoveOverlayGraphic(item.ID);
                }
            }

            // Only actions that carry item lists reach this block.
            if (e.OldItems != null || e.NewItems != null)
            {
                //for remove all
                NotifyPropertyChanged(() => LocationCollection);

                //if all the locations are polygons, point symbology not available
                if (LocationCollection.Any(it => it.Symbol.Symbol.GetType() != typeof(CIMPointSymbol)))
                {
                    // If any location uses a non-point symbol and aggregation is still at index 0,
                    // it switches to 1 for a unique value colorizer or to 3 otherwise; a non-zero
                    // index is kept. For example, a point plus a polygon moves index 0 to 1 or 3.
                    if (SpatialAggregationSelectedIndex == 0)
                    {
                        if (await ChartUtils.GetColorizerAsync(SelectedMapMember as ArcGIS.Desktop.Mapping.Layer) is CIMRasterUniqueValueColorizer)
                            SpatialAggregationSelectedIndex = 1;
                        else
                            SpatialAggregationSelectedIndex = 3;
                    }
                }
                else
                {
                    // Reached when every location is a point symbol or the collection is empty;
                    // aggregation returns to index 0.
                    SpatialAggregationSelectedIndex = 0;
                }

                
                //update IsSelectAllLocationsChecked accordingly
                IsSelectAllLocationsChecked = LocationCollection.All(it => it.IsEnabled == true);

                //update the chart if the locations have changed
                if (e.OldItems != null || (e.NewItems != null && (PlotType == ChartDimensionalProfilePlotType.LineGraph ||
                    PlotType == ChartDimensionalProfilePlotType.StackedArea || PlotType == ChartDimensionalProfilePlotType.ScatterPlot)))
                {
                    // Removals always refresh the chart. Additions refresh it only for line,
                    // stacked area and scatter plots, because Hovmoeller additions are handled
                    // through series in OnLocationSelected.
                    if (e.Action != NotifyCollectionChangedAction.Move)
                    {
                        // Adds and removes do a full refresh (true), and are skipped in change
                        // detection.
                        if (ViewModelInitialized && !IsChangeDetection)
                        {
                            UpdateChartProperties(true);
                        }
                    }
                    else
                    {
                        // A reorder refreshes the chart with the default arguments, in change
                        // detection too.
                        if (ViewModelInitialized)
                        {
                            UpdateChartProperties();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Registers the overlay graphic and keeps the ID it returns; later visibility, flashing
        /// and removal all go through that ID.
        /// </summary>
        private async Task InitializeLocation(Location loc)
        {
            //add new location
            loc.ID = await SketchToolset.AddOverlayGraphicAsync(loc.Geometry, loc.MapSymbol);          
            // OriginalLabel always holds the numbered default text, whatever Label ends up being.
            loc.OriginalLabel = string.Format(ChartPaneRes.DimensionalProfileLocation, _locationIndex);
            Regex r = new Regex("^" + ChartPaneRes.DimensionalProfileLocation + "\\s\\d*$");
            // An empty label, or one matching the default pattern built from the resource text, is
            // renumbered; a label typed by the user is kept.
            if (string.IsNullOrEmpty(loc.Label) || r.Match(loc.Label).Success)
            {
                loc.Label = string.Format(ChartPaneRes.DimensionalProfileLocation, _locationIndex);
            }

            // A location that arrives disabled is hidden on the map straight away.
            if (loc.IsEnabled == false)
            {
                SketchToolset.HideOverlayGraphic(loc.ID);
            }

            loc.PropertyChanged += OnLocationItemChanged;

            // Both counters advance once per location. After a plot type reset, the first location
            // gets number 1 and palette index 0, and the second gets 2 and 1.
            _locationIndex++;
            _locationColorIndex++;
        }

        /// <summary>
        /// Every item change notifies LocationCollection; selection and image changes stop after
        /// that, since they affect neither the map nor the chart.
        /// </summary>
        private async void OnLocationItemChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(() => LocationCollection);

            if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage" || e.PropertyName == "MapSymbolImage")
                return;

            Location loc = sender as Location;

            // Enabling or disabling a location shows or hides its overlay graphic by ID.
            if (e.PropertyName == "IsEnabled")
            {
                if (loc.IsEnabled)
                {
                    await SketchToolset.ShowOverlayGraphicAsync(loc.ID);
                }
                else
                {
                    SketchToolset.HideOverlayGraphic(loc.ID);
                }
            }

            //update IsSelectAllLocationsChecked accordingly
            IsSelectAllLocationsChecked = LocationCollection.All(it => it.IsEnabled == true);

            // These are display properties, so the chart is refreshed with (false, true). Any
            // other property is treated as a data change and gets a full (true, true) refresh,
            // except in change detection.
            if (e.PropertyName == "Symbol" || e.PropertyName == "MapSymbol" || e.PropertyName == "Size" || e.PropertyName == "SizeEnabled" || e.PropertyName == "MapSize" || e.PropertyName == "Label" || e.PropertyName == "IsEnabled")
            {
                if (e.PropertyName == "MapSize")
                {
                    //retain the original symbol color
                    CIMSymbolReference mapSymbol = await ChartUtils.GetSymbol(loc.MapSymbol.Symbol, loc.MapSymbol.Symbol.GetColor(), loc.MapSize);

                    // The overlay graphic is replaced rather than restyled: the old one is removed
                    // and the new ID is stored, so later calls reach the new graphic.
                    SketchToolset.RemoveOverlayGraphic(loc.ID);
                    loc.ID = await SketchToolset.AddOverlayGraphicAsync(loc.Geometry, mapSymbol);
                }
                else
                {
                    // Turning size on while Size is 0 sets it to 1. That raises a "Size" change,
                    // which re-enters this handler and refreshes the chart again.
                    if (e.PropertyName == "SizeEnabled" && loc.Size == 0)
                    {
                        loc.Size = 1;
                    }
                    UpdateChartProperties(false, true);
                }
            }
            else
            {
                if (!IsChangeDetection)
                {
                    UpdateChartProperties(true, true);
                }       
            }
        }
        #endregion

        #region Select all locations

        public ICommand SelectAllLocationsCommand { get; set; }
        /// <summary>
        /// isChecked must be a boxed bool. Each IsEnabled assignment fires OnLocationItemChanged,
        /// so overlays are toggled and the chart is refreshed once per location that changes.
        /// </summary>
        private void OnSelectAllLocationsChanged(object isChecked)
        {
            foreach (Location item in LocationCollection)
            {
                item.IsEnabled = (bool)isChecked;
            }
            NotifyPropertyChanged(() => LocationCollection);
        }
        #endregion

        #region Options view
        /// <summary>
        /// Driven by MessageLabelText: visible exactly when that text is non-empty.
        /// </summary>
        public bool IsMessageLabelVisible
        {
            get { return _isMessageLabelVisible; }
            set
            {
                SetProperty(ref _isMessageLabelVisible, value, () => IsMessageLabelVisible);
            }
        }

        public string MessageLabelText
        {
            get { return _messageLabelText; }
            set
            {
                SetProperty(ref _messageLabelText, value, () => MessageLabelText);
                // Set after the text is stored, so clearing the text also hides the label.
                IsMessageLabelVisible = !string.IsNullOrEmpty(MessageLabelText) ? true : false;
            }
        }

        //X-Axis(Time)
        public List<FieldInfo> XAxisList
        {
            get
            {
                return _xAxisList;
            }

            set
            {
                SetProperty(ref _xAxisList, value, () => XAxisList);
            }
        }

        /// <summary>
        /// Setting an unchanged value does nothing.
        /// </summary>
        public int XAxisSelectedIndex
        {
            get
            {
                return _xAxisSelectedIndex;
            }
            set
            {
                if (SetProperty(ref _xAxisSelectedIndex, value, () => XAxisSelectedIndex))
                {
                    // An out-of-range index yields null, and null compared with Date is false, so
                    // UseTimeIntervals becomes false.
                    UseTimeIntervals = (XAxisList.ElementAtOrDefault(value))?.FieldType_ == ArcGIS.Core.Data.FieldType.Date;
                    // The third argument tells the listener whether the chart may update now. If
                    // no listener is attached, the ?. skips the whole chain, including the
                    // continuation. Otherwise UpdateChartProperties(true, true) runs on the UI
                    // context after the returned task, whatever the flag was.
                    OnTabPropertyChange?.Invoke("XAxisSelectedIndex", _xAxisList.ElementAtOrDefault(XAxisSelectedIndex),
                        _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized).ContinueWith(t => { UpdateChartProperties(true, true); },
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        //Profile Type
        public List<string> PlotTypes
        {
            // Keys starting with "dummy" are hidden here, but PlotTypeSelectedIndex indexes into
            // every key of _plotTypes, so list positions match only while hidden keys follow the
            // visible ones.
            get { return _plotTypes.Keys.Where(it => !it.StartsWith("dummy")).ToList(); }
        }

        /// <summary>
        /// Every set runs the full reset below, even for an unchanged value. The location clear is
        /// skipped only while the stored index is still -1.
        /// </summary>
        public int PlotTypeSelectedIndex
        {
            get { return _plotTypeSelectedIndex; }
            set
            {
                if (_plotTypeSelectedIndex != -1)
                {
                    LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
                    ClearLocationCollection();
                    LocationCollection.CollectionChanged += OnLocationCollectionChanged;
                    UpdateLocationToolbarState();
                }

                SetProperty(ref _plotTypeSelectedIndex, value, () => PlotTypeSelectedIndex);
                // Each plot type change resets the create button to the same text.
                CreateChartButtonText = ChartPaneRes.DimensionalProfileSeriesCCDCLandTrendrCreate;
                NotifyPropertyChanged(() => CreateChartButtonText);

                // Location size and series widths return to their defaults only after
                // initialization, so the initial load keeps the loaded values.
                if (ViewModelInitialized)
                {
                    LocationSize = 0;
                    SeriesWidth = 1;
                    SeriesWidth1 = 1;
                }

                // Labels restart at 1, and location and line colours restart at palette index 0.
                _locationIndex = 1;
                _locationColorIndex = 0;
                _lineColorIndex = 0;
                PlotType = _plotTypes.ElementAt(value).Value;
                NotifyPropertyChanged(() => IsPlotTypeVisible);
                NotifyPropertyChanged(() => IsVariableVisible);
                NotifyPropertyChanged(() => IsDimensionVisible);
                NotifyPropertyChanged(() => IsDimensionValuesVisible);
                NotifyPropertyChanged(() => IsSeriesSymbolVisible);
                NotifyPropertyChanged(() => IsSeriesSymbolVisible1);

                // Both series collections are emptied before the defaults for the new plot type
                // are built below.
                ClearSeriesCollection();
                ClearSeriesCollection1();


                // Default series are rebuilt only after initialization.
                if (ViewModelInitialized)
                {
                    string varName, varDesc;
                    // The default is the active slice's variable if set, otherwise the first
                    // variable with a non-empty name.
                    GetDefaultVariable(out varName, out varDesc);
                    if (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional && !string.IsNullOrEmpty(varName) && !string.IsNullOrEmpty(varDesc))
                    {
                        // This set schedules InitializeVariable through VariableSelectedIndex.
                        VariableSelectedIndex = Variables.IndexOf(_variables.FirstOrDefault(it => it.DisplayName == varName && it.Description == varDesc).DisplayName);
                    }

                    // A line graph starts with one series for the default variable. At index 0 it
                    // also gets an empty series.
                    if (PlotType == ChartDimensionalProfilePlotType.LineGraph)
                    {
                        ObservableCollection<Series> seriesList = new ObservableCollection<Series>();
                        seriesList.CollectionChanged += OnSeriesCollectionChanged;

                        AddNewSeries(seriesList, varName, varDesc);
                      
                        if (_plotTypeSelectedIndex == 0)
                        {
                            AddNewSeries(seriesList, string.Empty, string.Empty);
                        }

                        SeriesCollection.Add(seriesList);

                        //dimension values for dimension profile
                        if (DimensionSelectedIndex >= 1)
                        {
                            // For a dimension profile, the secondary collection gets a series for
                            // the default dimension value, plus an empty one when
                            // PlotTypeSelectedIndex is 1.
                            ObservableCollection<string> dimensionValueList = QueryDimensionValues(varName, Dimensions.ElementAtOrDefault(DimensionSelectedIndex));
                            string dimensionValue = GetDefaultDimensionValue(dimensionValueList.ToList());
                            AddNewSeries1(SeriesCollection1, dimensionValue, dimensionValue);
                            if (PlotTypeSelectedIndex == 1)
                            {
                                AddNewSeries1(SeriesCollection1, string.Empty, string.Empty);
                            }
                        }
                    }
                    else if (PlotType == ChartDimensionalProfilePlotType.StackedArea)
                    {
                        // Bands are refreshed first, so the default band comes from the current
                        // layer.
                        UpdateBands();
                        ObservableCollection<Series> seriesList = new ObservableCollection<Series>();
                        seriesList.CollectionChanged += OnSeriesCollectionChanged;

                        string bandName, bandDesc;
                        GetDefaultBand(out bandName, out bandDesc);
                        AddNewSeries(seriesList, bandName, bandDesc);
                        if (_plotTypeSelectedIndex == 0)
                        {
                            AddNewSeries(seriesList, string.Empty, string.Empty);
                        }
                        SeriesCollection.Add(seriesList);

                        //dimension values for dimension profile
                        if (DimensionSelectedIndex >= 1)
                        {
                            ObservableCollection<string> dimensionValueList = QueryDimensionValues(varName, Dimensions.ElementAtOrDefault(DimensionSelectedIndex));
                            string dimensionValue = GetDefaultDimensionValue(dimensionValueList.ToList());
                            AddNewSeries1(SeriesCollection1, dimensionValue, dimensionValue);
                            // A stacked area always gets two secondary entries, the default value
                            // and an empty one.
                            AddNewSeries1(SeriesCollection1, string.Empty, string.Empty);
                        }
                    }
                    else if (PlotType == ChartDimensionalProfilePlotType.Hovmoeller)
                    {
                        // For Hovmoeller, SeriesCollection ends up empty; OnLocationSelected adds
                        // one series list per sketched location.
                        ObservableCollection<Series> seriesList = new ObservableCollection<Series>();
                        seriesList.CollectionChanged += OnSeriesCollectionChanged;

                        string dimensionValue = GetDefaultDimensionValue(_dimensionValues.ToList());
                        AddNewSeries(seriesList, dimensionValue, dimensionValue);
                        ClearSeriesCollection();

                        // The asterisk depends on both PlotType and DimensionSelectedIndex, so it
                        // is refreshed here.
                        NotifyPropertyChanged(() => IsDimensionAsteriskVisible);
                    }
                    
                    NotifyPropertyChanged(() => SeriesCollection);
                    NotifyPropertyChanged(() => SeriesCollection1);

                    //validate input
                    ValidateInput();
                }
            }
        }

        public ChartDimensionalProfilePlotType PlotType
        {
            get { return _plotType; }
            set
            {
                SetProperty(ref _plotType, value, () => PlotType);
            }
        }

        /// <summary>
        /// Hidden in change detection and for line graphs.
        /// </summary>
        public bool IsVariableVisible
        {
            get { return (!IsChangeDetection) ? (PlotType != ChartDimensionalProfilePlotType.LineGraph) : false; }
        }

        public bool IsVariableEnabled
        {
            get { return _isVariableEnabled; }
            private set
            {
                SetProperty(ref _isVariableEnabled, value, () => IsVariableEnabled);
            }
        }

        /// <summary>
        /// After initialization, every set, even an unchanged one, schedules InitializeVariable
        /// after 200 ms on a new DelayedInvoker.
        /// </summary>
        public int VariableSelectedIndex
        {
            get { return _variableSelectedIndex; }
            set
            {
                SetProperty(ref _variableSelectedIndex, value, () => VariableSelectedIndex);

                if (ViewModelInitialized)
                {
                    new DelayedInvoker(200).InvokeTask(async () => { await InitializeVariable(VariableSelectedIndex); });
                }
            }
        }

        //Dimension Profile
        public bool IsDimensionVisible
        {
            get
            {
                // True for Hovmoeller or non-multidimensional data, or for a multidimensional time
                // profile outside change detection with more than one dimension.
                if (PlotType == ChartDimensionalProfilePlotType.Hovmoeller || Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional ||
                    (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional && !IsChangeDetection && !IsDimensionProfile &&
                     PlotType != ChartDimensionalProfilePlotType.Hovmoeller && _dimensions.Count > 1))
                    return true;
                else
                    return false;
            }
        }

        public bool IsDimensionAsteriskVisible
        {
            get
            {
                // Shown only for Hovmoeller while the first dimension (index 0) is selected.
                if (PlotType == ChartDimensionalProfilePlotType.Hovmoeller && DimensionSelectedIndex == 0)
                    return true;
                else
                    return false;
            }
        }

        public int DimensionSelectedIndex
        {
            get { return _dimensionSelectedIndex; }
            set
            {
                // Only a real change refreshes the chart and the asterisk.
                if (SetProperty(ref _dimensionSelectedIndex, value, () => DimensionSelectedIndex))
                {
                    if (ViewModelInitialized && !IsChangeDetection)
                    {
                        UpdateChartProperties(true, true);
                    }

                    NotifyPropertyChanged(() => IsDimensionAsteriskVisible);
                }

                // For non-multidimensional data, the list is paged by row. Picking the load-more
                // entry removes it, then loads more rows for the current variable after 200 ms. An
                // index of -1 (no selection) is skipped.
                if (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
                {
                    //load more caused selectIndex changed
                    if (value != -1)
                    {
                        if (_dimensions.ElementAt(value).Key == ChartPaneRes.DimensionalProfileLoadMore)
                        {
                            new DelayedInvoker(200).InvokeTask(async () =>
                            {
                                _dimensions.Remove(ChartPaneRes.DimensionalProfileLoadMore);
                                string varName = _variables.ElementAt(_variableSelectedIndex).DisplayName;
                                await LoadRows(varName);
                            });
                        }
                    }

                    // Returns early, so the dimension value handling below applies only to
                    // multidimensional data.
                    return;
                }

                // dimension values
                UpdateDimensionValues();
                // Runs even when the index did not change. SeriesCollection1 is rebuilt with the
                // default value, plus an empty series when PlotTypeSelectedIndex is 1.
                if (_dimensionValues != null)
                {
                    SeriesCollection1.Clear();
                    string dimensionValue = GetDefaultDimensionValue(_dimensionValues.ToList());
                    AddNewSeries1(SeriesCollection1, dimensionValue, dimensionValue);

                    if (PlotTypeSelectedIndex == 1)
                    {
                        AddNewSeries1(SeriesCollection1, string.Empty, string.Empty);
                    }

                    NotifyPropertyChanged(() => SeriesCollection1);
                }
            }
        }

        /// <summary>
        /// Builds a new collection of display names on each read, so later changes to _variables
        /// are not pushed through an earlier copy.
        /// </summary>
        public ObservableCollection<string> Variables
        {
            get { return new ObservableCollection<string>(_variables.Select(it => it.DisplayName)); }
        }

        /// <summary>
        /// A new collection of the dimension keys, rebuilt on every read.
        /// </summary>
        public ObservableCollection<string> Dimensions
        {
            get { return new ObservableCollection<string>(_dimensions.Keys); }
        }

        public bool IsPlotTypeVisible
        {
            get
            {
                // Visible for non-multidimensional data, for the first change detection method, or
                // for multidimensional data outside change detection.
                return IsNonMultidimensional ||
                    ((IsChangeDetection && ChangeDetectionMethodSelectedIndex == 0)) ||
                    ((Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional) && !IsChangeDetection);
            }
        }

        public bool IsDimensionValuesVisible
        {
            get
            {
                // Shown only for a multidimensional time profile, outside change detection, other
                // than Hovmoeller, with more than one dimension.
                if (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional && !IsChangeDetection &&
                    !IsDimensionProfile && PlotType != ChartDimensionalProfilePlotType.Hovmoeller && _dimensions.Count > 1)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region Change detection mode
        /// <summary>
        /// Runs on the QueuedTask thread. Returns empty text when the layer is not an image service
        /// layer, has no table or has no service info; otherwise it formats MaxMosaicImageCount
        /// into the message.
        /// </summary>
        private async Task<string> GetMessageLabelText()
        {
            return await QueuedTask.Run(() =>
            {
                var imsLayer = SelectedMapMember as IInternalImageServiceLayer;
                if (imsLayer == null)
                    return string.Empty;

                if (!(imsLayer as IInternalLayer).HasTable)
                    return string.Empty;

                var nProps = imsLayer.GetServiceInfo();
                if (nProps == null)
                    return string.Empty;

                var iMosaicMax = (int)nProps.GetValue("MaxMosaicImageCount");
                return string.Format(ChartPaneRes.DimensionalProfileMessageLabel, iMosaicMax);
            }, TaskCreationOptions.None);
               
            }
        #endregion

        #region Common
        /// <summary>
        /// A null seriesList adds nothing. A null symbol falls back to the default line symbol.
        /// </summary>
        private void AddNewSeries(ObservableCollection<Series> seriesList, string value, string label, CIMSymbolReference symbol = null)
        {
            if (seriesList == null)
                return;

            if (symbol == null)
                symbol = GetLineSymbol(null);


            // The series is linked to SeriesCollection and takes the current PlotType, whichever
            // list it joins.
            Series series = new Series()
            {
                SeriesCollection = SeriesCollection,
                PlotType = PlotType,
                Symbol = symbol,
            };

            // Empty value or label strings leave the Series defaults in place.
            if (!string.IsNullOrEmpty(value))
                series.Value = value;

            if (!string.IsNullOrEmpty(label))
                series.Label = label;

            // The end index is exclusive, so Take(range) yields the first _pageSize values.
            // With _pageSize 20, items 0 to 19 are listed (20 entries).
            Index start = new Index(0);
            Index end = new Index(_pageSize);
            Range range = start..end;

            // ValueIndex moves forward one page to mark where the next page starts. A load-more
            // entry is appended only while items remain: with _pageSize 20 and 15 bands, a series
            // starting at ValueIndex 0 lists all 15 bands with no load-more entry.
            series.ValueIndex += _pageSize;
            if (PlotType == ChartDimensionalProfilePlotType.LineGraph ||
                PlotType == ChartDimensionalProfilePlotType.ScatterPlot)
            {
                // Variables is rebuilt on each access, so the list and the count both reflect the
                // current _variables.
                ObservableCollection<string> variableList = new ObservableCollection<string>(Variables.ToList().Take(range));
                if (series.ValueIndex < Variables.Count())
                {
                    variableList.Add(ChartPaneRes.DimensionalProfileLoadMore);
                }
                series.ValueList = variableList;
            }
            else if (PlotType == ChartDimensionalProfilePlotType.StackedArea ||
                PlotType == ChartDimensionalProfilePlotType.AreaChart || PlotType == ChartDimensionalProfilePlotType.Ridgeline)
            {
                ObservableCollection<string> bandList = new ObservableCollection<string>(_bands.ToList().Take(range));
                if (series.ValueIndex < _bands.Count())
                {
                    bandList.Add(ChartPaneRes.DimensionalProfileLoadMore);
                }
                series.ValueList = bandList;
            }
            else if (PlotType == ChartDimensionalProfilePlotType.Hovmoeller)
            {
                ObservableCollection<string> dimensionValueList = new ObservableCollection<string>(_dimensionValues.ToList().Take(range));
                if (series.ValueIndex < _dimensionValues.Count())
                {
                    dimensionValueList.Add(ChartPaneRes.DimensionalProfileLoadMore);
                }
                series.ValueList = dimensionValueList;

            }

            // Added last, so listeners on seriesList see the fully built series.
            seriesList.Add(series);

        }


        /// <summary>
        /// Picks the numeric value closest to zero, and skips strings that do not parse. Ties keep
        /// the first: for "-5", "2", "-2" and "abc", the absolute values are 5, 2 and 2, so "2"
        /// wins. A list with no numbers gives an empty string.
        /// </summary>
        private string GetDefaultDimensionValue(List<string> dimensionValuesList)
        {
            double minValue = double.NaN;
            string minValueString = string.Empty;

            foreach (string dimensionValue in dimensionValuesList)
            {
                double result = double.NaN;
                if (double.TryParse(dimensionValue, out result))
                {
                    result = Math.Abs(result);
                    if (double.IsNaN(minValue) || result < minValue)
                    {
                        minValue = result;
                        minValueString = dimensionValue;
                    }
                }
            }

            // If the active slice defines a range on this variable and dimension, the range
            // minimum replaces the computed value. VariableSelectedIndex and
            // DimensionSelectedIndex must be valid indexes here.
            if (_activeSliceDef != null && _activeSliceDef.HasRangeDimension &&
                _activeSliceDef.VariableName == _variables.ElementAt(VariableSelectedIndex).DisplayName)
            {
                if (_activeSliceDef.RangeDimensionName == _dimensions.ElementAt(DimensionSelectedIndex).Key)
                {
                    minValueString = _activeSliceDef.RangeDimensionValue.Min.ToString();
                }
            }
            return minValueString;
        }

        /// <summary>
        /// Both outputs stay empty when there are no variables.
        /// </summary>
        private void GetDefaultVariable(out string varName, out string varDesc)
        {
            varName = varDesc = string.Empty;

            if (_variables == null || _variables.Count == 0)
            {
                return;
            }

            //default
            VariableInfo variableInfo = _variables.FirstOrDefault(it => !string.IsNullOrEmpty(it.DisplayName));

            //active slice definition
            if (_activeSliceDef != null && _activeSliceDef.VariableName != "*")
            {
                // Any VariableName other than "*" selects the variable with that display name
                // instead of the first named one.
                variableInfo = _variables.FirstOrDefault(it => it.DisplayName == _activeSliceDef.VariableName);
            }

            varName = variableInfo.DisplayName;
            varDesc = variableInfo.Description;
        }

        /// <summary>
        /// The first non-empty band supplies both name and description. If every band is null or
        /// empty, FirstOrDefault returns null and both outputs become null.
        /// </summary>
        private void GetDefaultBand(out string bandName, out string bandDesc)
        {
            bandName = bandDesc = string.Empty;

            if (_bands == null || _bands.Count == 0)
            {
                return;
            }

            //default
            string variableInfo = _bands.Where(it => !string.IsNullOrEmpty(it)).FirstOrDefault();

            bandName = bandDesc = variableInfo;
        }
        #endregion

    }
}
