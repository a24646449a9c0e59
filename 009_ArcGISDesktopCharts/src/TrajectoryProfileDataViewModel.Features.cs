/*
 * Keeps the trajectory profile chart's list of features in step with the map and the stored chart
 * definition, and exposes the color-picker, aggregation and time-interval settings for the view.
 * AddFeatures builds TrajectoryFeature items from stored CIM feature or layer definitions by
 * reading rows on a QueuedTask; which sublayer and fields it reads depends on
 * SeriesTypeSelectedIndex. InitializeFeature gives each item its defaults, label and layer
 * choices, then subscribes OnFeatureItemChanged, which removes features with duplicate or empty
 * layers, revalidates variables and pushes chart updates. GetFeatureSymbol hands out palette
 * colors in sequence through the shared _featureColorIndex. The color popup runs in order:
 * OnFeatureColorClicked stores _featureItem, the FeatureColor setter closes the popup, and
 * OnFeatureColorPickerPopupClosed rebuilds that item's symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using System.Windows;
using System.ComponentModel;

namespace ArcGIS.Desktop.Charts
{
    internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase
    {
        #region Properties

        /// <summary>
        /// Raises the FeatureCollection notification before any filtering, so bindings refresh even
        /// for properties that are ignored after it, such as selection, symbol image and the layer
        /// list.
        /// </summary>
        async private void OnFeatureItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("FeatureCollection");
            if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage" || e.PropertyName == "Layers")
                return;
            TrajectoryFeature feature = sender as TrajectoryFeature;
            if (feature == null)
                return;
            // A Layer already used by another feature is not allowed: the duplicate is
            // unsubscribed before its Layer is blanked, so the blanking does not re-enter this
            // handler, and it is then removed with every other empty-layer feature.
            if (e.PropertyName == "Layer")
            {
                if (feature != null && (from TrajectoryFeature it in FeatureCollection.Where(it => it != feature) where it.Layer == feature.Layer select it).Any())
                {
                    feature.PropertyChanged -= OnFeatureItemChanged;
                    feature.Layer = string.Empty;
                }
                // The query is lazy: ToList evaluates it for unsubscribing and Except evaluates it
                // again against the old collection. Example: A(L1), B(L2), C("") gives a new
                // collection of [A, B].
                var toBeRemoved = FeatureCollection.Where(it => string.IsNullOrEmpty(it.Layer));
                toBeRemoved.ToList().ForEach(it => it.PropertyChanged -= OnFeatureItemChanged);
                // The handler is moved from the old collection to the new one, so building the
                // replacement does not fire it and later edits to the new collection do.
                FeatureCollection.CollectionChanged -= OnFeatureCollectionChanged;
                FeatureCollection = new ObservableCollection<TrajectoryFeature>(FeatureCollection.Except(toBeRemoved));
                FeatureCollection.CollectionChanged += OnFeatureCollectionChanged;
                NotifyPropertyChanged("FeatureCollection");
                // Runs after the removal, so only the remaining features' layers are checked;
                // GetSelection is then called with null.
                await ValidateVariables();
                await GetSelection(null);
            }
            // Only symbol, size, label and enabled changes go on to a chart update; a Layer change
            // returns here after the handling above.
            if (e.PropertyName != "Symbol" && e.PropertyName != "SizeEnabled" && e.PropertyName != "Size" &&
                e.PropertyName != "Label" && e.PropertyName != "IsEnabled")
                return;
            // Series types 1 and 3 take point symbols in GetFeatureSymbol. Enabling size there
            // with a size of 0 raises it to 1, and that assignment re-enters this handler through
            // the Size branch.
            if (e.PropertyName == "SizeEnabled")
            {
                if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
                {
                    if (feature.Size == 0)
                    {
                        feature.Size = 1;
                    }
                }
            }
            UpdateChartProperties(false, true);
        }

        /// <summary>
        /// Must run before a feature is added to the collection, because it ends by subscribing
        /// OnFeatureItemChanged; each call adds one more subscription.
        /// </summary>
        private void InitializeFeature(TrajectoryFeature feature)
        {
            feature.Maximum = 10;
            // Line-symbol series types 0 and 2 start with size 1 and size enabled. These are set
            // before the subscription, so they cause no chart update.
            if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
            {
                feature.Size = 1;
                feature.SizeEnabled = true;
            }
            // OriginalLabel always holds the ID as text, whatever Label ends up being.
            feature.OriginalLabel = feature.ID.ToString();
            // An existing label is kept. Otherwise the order is: layer name, then the ID for
            // series type 3, then the time range.
            if (string.IsNullOrEmpty(feature.Label))
            {
                if (!string.IsNullOrEmpty(feature.Layer))
                {
                    feature.Label = feature.Layer;
                }
                else if (SeriesTypeSelectedIndex == 3)
                {
                    feature.Label = feature.ID.ToString();
                }
                else if (!string.IsNullOrEmpty(feature.Time))
                {
                    // Time is "start-end" as built in AddFeatures. Example: "1/5/2020 10:00:00
                    // AM-1/6/2020 9:00:00 AM" gives "1/5/2020-1/6/2020" with en-US short dates. A
                    // failed parse leaves DateTime.MinValue, whose short date is printed instead.
                    string[] parts = feature.Time.Split("-");
                    DateTime.TryParse(parts[0], out DateTime start);
                    DateTime.TryParse(parts[1], out DateTime end);
                    feature.Label = start.ToShortDateString() + "-" + end.ToShortDateString();
                }
            }
            // Layer choices are the keys of _layers with an empty entry first. Choosing the empty
            // entry makes OnFeatureItemChanged remove the feature.
            var layerList = new ObservableCollection<string>(_layers.Select(it => it.Key));
            layerList.Insert(0, string.Empty);
            feature.Layers = layerList;
            feature.PropertyChanged += OnFeatureItemChanged;
        }

        /// <summary>
        /// Each feature is unsubscribed before the collection is cleared, so no handler stays
        /// attached to a discarded item. The work is marshalled through Utilities.RunOnUIThread.
        /// </summary>
        private void ClearFeatureCollection()
        {
            Utilities.RunOnUIThread(() =>
            {
                foreach (TrajectoryFeature feature in FeatureCollection)
                {
                    feature.PropertyChanged -= OnFeatureItemChanged;
                }
                FeatureCollection.Clear();
            });
        }

        public ICommand FeatureColorClickedCommand { get; set; }
        public bool ShowFeatureColorPickerPopup
        {
            get { return _bShowFeatureColorPickerPopup; }
            set { SetProperty(ref _bShowFeatureColorPickerPopup, value, () => ShowFeatureColorPickerPopup); }
        }
        public UIElement FeatureColorButton
        {
            get { return _featureColorButton; }
            set { SetProperty(ref _featureColorButton, value, () => FeatureColorButton); }
        }
        /// <summary>
        /// The popup closes and the symbol is rebuilt only when SetProperty reports a change.
        /// </summary>
        public CIMColor FeatureColor
        {
            get
            {
                return _featureColor;
            }
            set
            {
                if (SetProperty(ref _featureColor, value, () => FeatureColor))
                {
                    ShowFeatureColorPickerPopup = false;
                    OnFeatureColorPickerPopupClosed();
                }
            }
        }

        /// <summary>
        /// The command parameter must be an object array with the feature at index 0 and the
        /// popup's anchor element at index 1.
        /// </summary>
        private void OnFeatureColorClicked(object sender)
        {
            object[] parameters = (object[])sender;
            _featureItem = parameters[0] as TrajectoryFeature;
            if (_featureItem == null)
                return;

            // Writes the backing field and not the property, so showing the feature's current
            // color does not close the popup or rebuild its symbol.
            _featureColor = SymbolUtil.GetColor(_featureItem.Symbol.Symbol, false);
            NotifyPropertyChanged("FeatureColor");

            FeatureColorButton = parameters[1] as UIElement;
            // Setting false and then true makes the popup reopen even if it was already flagged
            // open.
            ShowFeatureColorPickerPopup = false;
            ShowFeatureColorPickerPopup = true;
        }

        /// <summary>
        /// Assigning the rebuilt Symbol raises PropertyChanged on the feature, and
        /// OnFeatureItemChanged turns that into a chart update.
        /// </summary>
        async private void OnFeatureColorPickerPopupClosed()
        {
            if (_featureItem == null)
                return;

            // The feature's current symbol is rebuilt with the picked color and the feature's own
            // size.
            var symbol = await ChartUtils.GetSymbol(_featureItem.Symbol.Symbol, FeatureColor, _featureItem.Size);
            _featureItem.Symbol = symbol.Symbol.MakeSymbolReference();
        }

        /// <summary>
        /// Appends a CIM feature definition with the next palette symbol. Nothing is appended when
        /// GetFeatureSymbol yields no symbol.
        /// </summary>
        async private Task AddFeature(List<CIMChartTrajectoryProfileFeature> features, long id, long trajectoryID = -1)
        {
            var symbol = await GetFeatureSymbol();
            if (symbol == null)
                return;

            var newfeature = new CIMChartTrajectoryProfileFeature();
            newfeature.ID = id;
            newfeature.Symbol = symbol;

            features.Add(newfeature);
        }

        /// <summary>
        /// Same as AddFeature, but for a layer entry that also stores the layer URI.
        /// </summary>
        async private Task AddLayer(List<CIMChartTrajectoryProfileLayer> layers, string layerURI, long id)
        {
            var symbol = await GetFeatureSymbol();
            if (symbol == null)
                return;

            var newLayer = new CIMChartTrajectoryProfileLayer();
            newLayer.URI = layerURI;
            newLayer.ID = id;
            newLayer.Symbol = symbol;

            layers.Add(newLayer);
        }

        /// <summary>
        /// Returns early when both lists are empty or the selected map member is not a
        /// TrajectoryLayer. Object IDs come from features whenever that list is non-null; otherwise
        /// they come from layers.
        /// </summary>
        async private void AddFeatures(List<CIMChartTrajectoryProfileFeature> features, List<CIMChartTrajectoryProfileLayer> layers)
        {
            if (features == null || features.Count() == 0)
            {
                if (layers == null || layers.Count() == 0)
                    return;
            }
            var trajectoryLayer = SelectedMapMember as TrajectoryLayer;
            if (trajectoryLayer == null)
                return;
            var queryFilter = new QueryFilter();
            List<long> IDs = new List<long>();
            if (features != null)
            {
                features.ForEach(it => IDs.Add(it.ID));
            }
            else if (layers != null)
            {
                layers.ForEach(it => IDs.Add(it.ID));
            }
            queryFilter.ObjectIDs = IDs.AsReadOnly();
            RowCursor featureCursor = null;
            // Series types 0 and 1 read footprint rows. Each row takes the symbol of the stored
            // definition with the same ID.
            if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1)
            {
                await QueuedTask.Run(() =>
                {
                    featureCursor = trajectoryLayer.GetFootprintLayer().Search(queryFilter);
                    while (featureCursor.MoveNext())
                    {
                        Row current = featureCursor.Current;
                        long id = current.GetObjectID();
                        var symbol = features.FirstOrDefault(it => it.ID == id).Symbol;
                        var feature = new TrajectoryFeature();
                        feature.ID = id;
                        feature.Symbol = symbol;
                        // A field index of -1 leaves its value null. With both times missing, Time
                        // becomes "-".
                        var start = _startTimeFieldIndex != -1 ? current.GetOriginalValue(_startTimeFieldIndex)?.ToString() : null;
                        var end = _endTimeFieldIndex != -1 ? current.GetOriginalValue(_endTimeFieldIndex)?.ToString() : null;
                        feature.Time = start + "-" + end;
                        if (_cycleFieldIndex != -1)
                        {
                            // Cycle and Pass are set only when the stored value parses as a long;
                            // otherwise they keep their defaults.
                            bool parsed = long.TryParse(current.GetOriginalValue(_cycleFieldIndex)?.ToString(), out long cycleValue);
                            if (parsed)
                                feature.Cycle = cycleValue;
                        }
                        if (_passFieldIndex != -1)
                        {
                            bool parsed = long.TryParse(current.GetOriginalValue(_passFieldIndex)?.ToString(), out long passValue);
                            if (parsed)
                                feature.Pass = passValue;
                        }
                        feature.Sensor = _sensorFieldIndex != -1 ? current.GetOriginalValue(_sensorFieldIndex)?.ToString() : null;
                        InitializeFeature(feature);
                        // Rows are read on the QueuedTask, but each item is added to
                        // FeatureCollection through the UI thread.
                        Utilities.RunOnUIThread(() => FeatureCollection.Add(feature));
                    }
                    featureCursor.Dispose();
                    // After loading, the same object IDs are selected on the footprint sublayer.
                    trajectoryLayer.GetFootprintLayer().Select(queryFilter);
                });
            }
            else if (SeriesTypeSelectedIndex == 2)
            {
                // Series type 2 starts from an empty collection and builds one entry per stored
                // layer. Map layers that no longer match a stored URI are skipped.
                ClearFeatureCollection();
                var mapLayers = GetLayers();
                await QueuedTask.Run(() =>
                {
                    foreach (var layer in layers)
                    {
                        var trajectoryLayer = mapLayers.FirstOrDefault(it => it.URI == layer.URI) as TrajectoryLayer;
                        if (trajectoryLayer == null)
                            continue;
                        var footprintSubLayer = trajectoryLayer.GetFootprintLayer();
                        queryFilter = new QueryFilter();
                        queryFilter.ObjectIDs = new List<long>() { layer.ID }.AsReadOnly();
                        featureCursor = footprintSubLayer.Search(queryFilter);
                        // Field indexes are looked up by name for each layer instead of using the
                        // cached indexes, since each layer's footprint table is searched
                        // separately.
                        int cycleFieldIndex = featureCursor.FindField("CycleNumber");
                        int passFieldIndex = featureCursor.FindField("PassNumber");
                        int sensorFieldIndex = featureCursor.FindField("SensorName");
                        int startTimeFieldIndex = featureCursor.FindField("StartTime");
                        int endTimeFieldIndex = featureCursor.FindField("EndTime");
                        // Only the first row for the stored ID is used. If there is none, the
                        // entry keeps its layer and symbol but gets no ID, time, cycle, pass or
                        // sensor.
                        featureCursor.MoveNext();
                        Row trajectory = featureCursor.Current;
                        TrajectoryFeature feature = new TrajectoryFeature();
                        // The display name comes from a reverse lookup of _layers by URI value.
                        feature.Layer = _layers.FirstOrDefault(it => it.Value == layer.URI).Key;
                        feature.Symbol = layer.Symbol;
                        feature.Maximum = 10;
                        if (trajectory != null)
                        {
                            long id = trajectory.GetObjectID();
                            feature.ID = id;
                            var start = startTimeFieldIndex != -1 ? trajectory.GetOriginalValue(startTimeFieldIndex)?.ToString() : null;
                            var end = endTimeFieldIndex != -1 ? trajectory.GetOriginalValue(endTimeFieldIndex)?.ToString() : null;
                            feature.Time = start + "-" + end;
                            if (cycleFieldIndex != -1)
                            {
                                bool parsed = long.TryParse(trajectory.GetOriginalValue(cycleFieldIndex)?.ToString(), out long cycleValue);
                                if (parsed)
                                    feature.Cycle = cycleValue;
                            }
                            if (passFieldIndex != -1)
                            {
                                bool parsed = long.TryParse(trajectory.GetOriginalValue(passFieldIndex)?.ToString(), out long passValue);
                                if (parsed)
                                    feature.Pass = passValue;
                            }
                            feature.Sensor = sensorFieldIndex != -1 ? trajectory.GetOriginalValue(sensorFieldIndex)?.ToString() : null;
                        }
                        InitializeFeature(feature);
                        // Inserting at the stored position, capped at the current count, keeps the
                        // stored order even when layers were skipped. Example: stored index 3 with
                        // one item present inserts at 1.
                        Utilities.RunOnUIThread(() => FeatureCollection.Insert(Math.Min(layers.IndexOf(layer), FeatureCollection.Count), feature));
                        footprintSubLayer.Select(queryFilter);
                        featureCursor.Dispose();
                    }
                });
            }
            else if (SeriesTypeSelectedIndex == 3)
            {
                // Series type 3 reads point rows. The size comes from each row's stored symbol,
                // and time comes from the point row itself.
                await QueuedTask.Run(() =>
                {
                    featureCursor = trajectoryLayer.GetPointLayer().Search(queryFilter);
                    while (featureCursor.MoveNext())
                    {
                        Row current = featureCursor.Current;
                        long id = current.GetObjectID();
                        var symbol = features.FirstOrDefault(it => it.ID == id).Symbol;
                        var feature = new TrajectoryFeature();
                        feature.ID = id;
                        feature.Symbol = symbol;
                        feature.Size = SymbolUtil.GetSymbolSize(symbol.Symbol);
                        feature.Maximum = 10;
                        feature.Time = _timeFieldIndex != -1 ? current[_timeFieldIndex]?.ToString() : null;
                        // Cycle, pass and sensor are read from the parent footprint row, found
                        // through the point's trajectory ID field.
                        if (_trajectoryIDFieldIndex != -1)
                        {
                            bool parsed = long.TryParse(current[_trajectoryIDFieldIndex]?.ToString(), out long trajectoryIDValue);
                            if (parsed)
                            {
                                var trajectoryQueryFilter = new QueryFilter();
                                trajectoryQueryFilter.ObjectIDs = new List<long>() { trajectoryIDValue }.AsReadOnly();
                                var trajectoryFeatureCursor =  trajectoryLayer.GetFootprintLayer().Search(trajectoryQueryFilter);
                                trajectoryFeatureCursor.MoveNext();
                                Row trajectory = trajectoryFeatureCursor.Current;
                                if (_cycleFieldIndex != -1)
                                {
                                    bool cycleReadValue = long.TryParse(trajectory.GetOriginalValue(_cycleFieldIndex)?.ToString(), out long cycleValue);
                                    if (cycleReadValue)
                                        feature.Cycle = cycleValue;
                                }
                                if (_passFieldIndex != -1)
                                {
                                    bool passReadValue = long.TryParse(trajectory.GetOriginalValue(_passFieldIndex)?.ToString(), out long passValue);
                                    if (passReadValue)
                                        feature.Pass = passValue;
                                }
                                feature.Sensor = _sensorFieldIndex != -1 ? trajectory.GetOriginalValue(_sensorFieldIndex)?.ToString() : null;
                                trajectoryFeatureCursor.Dispose();
                                feature.TrajectoryID = trajectoryIDValue;
                            }
                        }
                        InitializeFeature(feature);
                        Utilities.RunOnUIThread(() => FeatureCollection.Add(feature));
                    }
                    featureCursor.Dispose();
                    trajectoryLayer.GetPointLayer().Select(queryFilter);
                });
            }
            if (SeriesTypeSelectedIndex == 2)
            {
                // After loading, series type 2 appends one more entry. The collection is then
                // non-empty, so that entry gets no layer from AddNewFeature.
                await AddNewFeature();
            }
            NotifyPropertyChanged("FeatureCollection");
            UpdateFeatureToolbarState();
        }

        /// <summary>
        /// Without a color, the palette color at _featureColorIndex is used and the index advances,
        /// so successive calls give successive palette colors; the alpha passed is 100.
        /// </summary>
        private Task<CIMSymbolReference> GetFeatureSymbol(CIMColor color = null)
        {
            CIMColor lineColor = color;
            if (lineColor == null)
            {
                Tuple<uint, uint, uint> colorItems = ChartUtils.GetPaletteColor(_featureColorIndex);
                lineColor = CIMColor.CreateRGBColor(colorItems.Item1, colorItems.Item2, colorItems.Item3, 100);
                _featureColorIndex++;
            }
            // Types 0 and 2 get the default line symbol at FeatureSize. Types 1 and 3 get the
            // default point symbol on a QueuedTask: type 1 at FeatureSize and type 3 with -1. Any
            // other index returns null.
            if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
            {
                return ChartUtils.GetSymbol(SymbolFactory.Instance.DefaultLineSymbol, lineColor, FeatureSize);
            }
            else if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
            {
                return QueuedTask.Run(() => ChartUtils.GetSymbol(SymbolFactory.Instance.DefaultPointSymbol, lineColor, SeriesTypeSelectedIndex == 1 ? FeatureSize : -1));
            }
            return null;
        }

        /// <summary>
        /// Only a feature added to an empty collection gets _defaultLayer; later ones start with an
        /// empty Layer and a label chosen by InitializeFeature.
        /// </summary>
        async private Task AddNewFeature()
        {
            var symbol = await GetFeatureSymbol();
            if (symbol == null)
                return;

            var newfeature = new TrajectoryFeature();
            newfeature.Symbol = symbol;
            newfeature.Size = SymbolUtil.GetSymbolSize(symbol.Symbol);
            if (FeatureCollection.Count == 0)
            {
                newfeature.Layer = _defaultLayer;
            }
            InitializeFeature(newfeature);
            FeatureCollection.Add(newfeature);
            NotifyPropertyChanged("FeatureCollection");
            UpdateFeatureToolbarState();
        }

        /// <summary>
        /// Collects each variable that GetVariable cannot resolve on at least one feature's layer,
        /// listing each name once. Features without a layer are skipped.
        /// </summary>
        async private Task ValidateVariables()
        {
            List<string> variableList = new List<string>();
            foreach (TrajectoryVariable variable in VariableCollection)
            {
                string variableName = variable.Name;
                foreach (TrajectoryFeature feature1 in FeatureCollection.Where(it => !string.IsNullOrEmpty(it.Layer)))
                {
                    var trajectoryLayer = GetLayers().FirstOrDefault(it => Equals(it.URI, _layers[feature1.Layer])) as TrajectoryLayer;
                    if (trajectoryLayer != null)
                    {
                        var fieldDescription = await QueuedTask.Run(() => trajectoryLayer.GetVariable(variableName, SelectedMapMember as MapMember, out var scaleFactor));
                        if (fieldDescription == null && !variableList.Contains(variableName))
                        {
                            variableList.Add(variableName);
                        }
                    }
                }
            }
            // The message is cleared first and set only when variables, features and missing names
            // all exist. Example: with Temp and Salinity, and one layer lacking Salinity, the
            // message lists "Salinity".
            MessageLabelText = string.Empty;
            if (VariableCollection.Count > 0 && FeatureCollection.Count > 0 && variableList.Count > 0)
            {
                MessageLabelText = string.Format(ChartPaneRes.TrajectoryProfileVariableError, string.Join(",", variableList));
            }
        }

        public bool UseTimeIntervals
        {
            get { return _bUseTimeIntervals; }
            set
            {
                // OnTabPropertyChange is invoked on every set, even when the value is unchanged.
                SetProperty(ref _bUseTimeIntervals, value, () => UseTimeIntervals);
                OnTabPropertyChange?.Invoke("UseTimeIntervals", value, true);
            }
        }
        public List<string> AggregationList
        {
            get { return _aggregationList; }
            set { SetProperty(ref _aggregationList, value, () => AggregationList); }
        }
        public int AggregationSelectedIndex
        {
            get { return _aggregationSelectedIndex; }
            set
            {
                // Acts only on an actual change to an index inside AggregationList. Time intervals
                // are turned on when the selected x-axis field is a date, and the chart updates
                // only after initialization.
                if (SetProperty(ref _aggregationSelectedIndex, value, () => AggregationSelectedIndex) && value >= 0)
                {
                    if (value < (AggregationList?.Count() ?? 0))
                    {
                        UseTimeIntervals = XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldType_ == FieldType.Date;
                        if (ViewModelInitialized)
                        {
                            UpdateChartProperties(true, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The keyword and localized lists run in the same order, so Zip pairs them. For example,
        /// the localized MEAN label maps to "MEAN" and NONE maps to an empty string. ToDictionary
        /// throws if two localized labels are equal.
        /// </summary>
        private void InitializeAggregationList()
        {
            _aggregationKeyWords = new List<string>() { string.Empty, "SUM", "MEAN", "MEDIAN", "MIN", "MAX" };
            AggregationList = new List<string>() { ChartPaneRes.NONE, ChartPaneRes.SUM, ChartPaneRes.MEAN, ChartPaneRes.MEDIAN, ChartPaneRes.MIN, ChartPaneRes.MAX };
            _aggregationFunctions = AggregationList.Zip(_aggregationKeyWords, (localized, keyWord) => new { localized, keyWord }).ToDictionary(x => x.localized, x => x.keyWord);
        }
        public string TimeIntervalString
        {
            get { return _timeIntervalString; }
            set { SetProperty(ref _timeIntervalString, value, () => TimeIntervalString); }
        }
        public ICommand TimeIntervalPopupCommand { get; private set; }

        /// <summary>
        /// The false-then-true toggle makes the time interval UI show again even if the flag was
        /// already true.
        /// </summary>
        private void OnShowTimeIntervalPopup()
        {
            ShowTimeIntervalUI = false;
            ShowTimeIntervalUI = true;
        }

        public bool ShowTimeIntervalUI
        {
            get { return _bShowTimeIntervalUI; }
            set { SetProperty(ref _bShowTimeIntervalUI, value, () => ShowTimeIntervalUI); }
        }
        public ICommand TimeIntervalPopupClosedCommand { get; private set; }
        #endregion
    }
}
