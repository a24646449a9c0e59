using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// View model for the TrajectoryProfile data tab.
    /// </summary>
    internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase
    {
        #region Private Variables

        /// <summary>
        /// -1 means no area-of-interest graphic is currently drawn.
        /// </summary>
        private int _aoiGraphicID = -1;
        private Geometry _selectionGeometry = null;
        private Geometry _aoiGraphicGeometry = null;

        /// <summary>
        /// These field indexes stay -1 until the matching field is located in the layer.
        /// </summary>
        private int _cycleFieldIndex = -1;
        private int _passFieldIndex = -1;
        private int _timeFieldIndex = -1;
        private int _startTimeFieldIndex = -1;
        private int _endTimeFieldIndex = -1;
        private int _sensorFieldIndex = -1;
        private int _trajectoryIDFieldIndex = -1;

        private bool _isMessageLabelVisible = false;
        private string _messageLabelText = string.Empty;

        private FieldInfo _latField = null;
        private FieldInfo _lonField = null;
        private FieldInfo _timeField = null;

        // Chart panel meta data updating.
        private bool _bMetadataUpdating = false;
        /// <summary>
        /// Lets the page hold back chart updates while settings are being applied.
        /// </summary>
        private bool _canUpdateChart = true;

        // X axis' field list.
        private int _xAxisSelectedIndex = -1;
        private ObservableCollection<FieldInfo> _xAxisList = new ObservableCollection<FieldInfo>();

        /// <summary>
        /// While each flag is true, the matching axis bound is calculated automatically instead of
        /// taken from the user.
        /// </summary>
        private bool _bCalculateAutomaticXMax = true;
        private bool _bCalculateAutomaticXMin = true;
        private bool _bCalculateAutomaticYMax = true;
        private bool _bCalculateAutomaticYMin = true;

        #endregion //Private Variables

        #region Properties

        #region Variables page

        /// <summary>
        /// Variables items.
        /// </summary>
        private ObservableCollection<TrajectoryVariable> _variableCollection = new ObservableCollection<TrajectoryVariable>();

        private ObservableCollection<string> _variables = new ObservableCollection<string>();

        /// <summary>
        /// Whether we select/unselect all variables.
        /// </summary>
        private bool _isSelectAllVariablesChecked = false;

        /// <summary>
        /// Variables list size.
        /// </summary>
        private int _variableSize = -1;

        /// <summary>
        /// The variable selected item.
        /// </summary>
        private int _variableColorIndex = 0;

        /// <summary>
        /// Whether to enable the add button.
        /// </summary>
        private bool _bAddVariableEnabled = false;

        /// <summary>
        /// Whether to enable the delete button.
        /// </summary>
        private bool _bDeleteVariableEnabled = false;

        /// <summary>
        /// Whether to enable the move up button.
        /// </summary>
        private bool _bMoveUpVariableEnabled = false;

        /// <summary>
        /// Whether to enable the move down button.
        /// </summary>
        private bool _bMoveDownVariableEnabled = false;

        /// <summary>
        /// Whether to enable the reset button.
        /// </summary>
        private bool _bResetVariableEnabled = false;

        /// <summary>
        /// Whether to show the color palette.
        /// </summary>
        private bool _bShowVariableColorPickerPopup = false;

        /// <summary>
        /// The variable selected item.
        /// </summary>
        private TrajectoryVariable _variableItem;

        /// <summary>
        /// The variable's UI element;
        /// </summary>
        private UIElement _variableColorButton = null;

        private CIMColor _variableColor = null;

        #endregion //Variables page

        #region Features page

        /// <summary>
        /// Features collection.
        /// </summary>
        private ObservableCollection<TrajectoryFeature> _featureCollection = new ObservableCollection<TrajectoryFeature>();

        /// <summary>
        /// Features list size.
        /// </summary>
        private int _featureSize = -1;

        private int _featureColorIndex = 0;

        /// <summary>
        /// Whether to enable the delete button.
        /// </summary>
        private bool _bDeleteFeatureEnabled = false;

        /// <summary>
        /// Whether to enable the move up button.
        /// </summary>
        private bool _bMoveUpFeatureEnabled = false;

        /// <summary>
        /// Whether to enable the move down button.
        /// </summary>
        private bool _bMoveDownFeatureEnabled = false;

        /// <summary>
        /// Whether to enable the reset button.
        /// </summary>
        private bool _bResetFeatureEnabled = false;

        /// <summary>
        /// Whether to show the color palette.
        /// </summary>
        private bool _bShowFeatureColorPickerPopup = false;

        private TrajectoryFeature _featureItem;

        private UIElement _featureColorButton = null;

        private CIMColor _featureColor = null;
        #endregion //Features page

        #region General page

        private Dictionary<string, ChartTrajectoryProfilePlotType> _seriesTypes = new Dictionary<string, ChartTrajectoryProfilePlotType>();

        /// <summary>
        /// -1 means no plot type is selected yet.
        /// </summary>
        private int _seriesTypeSelectedIndex = -1;

        /// <summary>
        /// To populate the layer drop-down list.
        /// </summary>
        private Dictionary<string, string> _layers = new Dictionary<string, string>();

        private string _defaultLayer = string.Empty;

        /// <summary>
        /// -1 means no default has been read yet. The same holds for the interval and units
        /// defaults below.
        /// </summary>
        private int _defaultAggregationType = -1;

        private List<string> _aggregationList;

        /// <summary>
        /// Current selected index of the property box.
        /// </summary>
        private int _aggregationSelectedIndex = 0;

        private List<string> _aggregationKeyWords;

        private Dictionary<string, string> _aggregationFunctions;

        /// <summary>
        /// Whether we show the time intervals list box.
        /// </summary>
        private bool _bShowTimeIntervalUI = false;

        /// <summary>
        /// The time interval string to show on screen.
        /// </summary>
        private string _timeIntervalString = ChartPaneRes.DimensionalProfileDefaultTimeInterval;

        /// <summary>
        /// One time unit per interval by default.
        /// </summary>
        private int _intervalSize = 1;

        private int _defaultTimeInterval = -1;

        private int _defaultTimeUnits = -1;

        private List<TimeUnitsDesc> _timeUnits;

        /// <summary>
        /// Index 0 selects the first entry of TimeUnits, which is seconds.
        /// </summary>
        private int _timeUnitSelectedIndex = 0;

        private List<string> _timeAggregationTypes;

        /// <summary>
        /// Index 1 selects the second entry of TimeAggregationTypes, which is SnapToLast.
        /// </summary>
        private int _timeAggregationTypeSelectedIndex = 1;

        public String ChartTitleByDefault { get; private set; } = String.Empty;

        public String XAxisTitleByDefault { get; private set; } = String.Empty;

        public String YAxisTitleByDefault { get; private set; } = String.Empty;

        private string _timeValue = string.Empty;

        private bool _bUseTimeIntervals = false;

        private bool _bTrimIncompleteIntervals = false;

        private bool _bIsDataLabelOn = false;

        private ObservableCollection<ObservableCollection<StatItem>> _statsCollection = new ObservableCollection<ObservableCollection<StatItem>>();

        #endregion //General page

        #endregion // Properties

        #region Constructors

        public TrajectoryProfileDataViewModel(MapMember activeLayer, Chart activeChart)
            : base(true)
        {
            Initialize(activeLayer, activeChart);
        }

        ~TrajectoryProfileDataViewModel()
        {
            // The guard at the top of Dispose skips the managed teardown on the finalizer thread.
            Dispose(false);
        }

        private void Initialize(MapMember activeLayer, Chart activeChart)
        {
            // When the metadata is updated, update the UI.
            ChartMetaDataChangedEvent.Subscribe(OnChartMetaDataChanged, false);
            // On delete, dispose.
            ChartPaneClosedEvent.Subscribe(OnPaneClosed, false);

            #region Variables

            // Add takes the sender as its parameter, unlike the parameterless delete, move and
            // reset commands.
            AddVariableCommand = new RelayCommand(
                (Object sender) => { OnAddVariable(sender); },
                () => { return true; },
                false, false);

            DeleteVariableCommand = new RelayCommand(
                () => { OnDeleteVariable(); },
                () => { return true; },
                true, true);

            MoveUpVariableCommand = new RelayCommand(
                () => { OnMoveUpVariable(); },
                () => { return true; },
                true, true);

            MoveDownVariableCommand = new RelayCommand(
                () => { OnMoveDownVariable(); },
                () => { return true; },
                true, true);

            ResetVariableCommand = new RelayCommand(
                () => { OnResetVariable(); },
                () => { return true; },
                true, true);

            VariableSizeChangedCommand = new RelayCommand(
                (o) => { OnVariableSizeChanged(); },
                () => { return true; },
                true, true);

            VariableDragDropCmd = new RelayCommand(
                (o) => { OnVariableDragDrop(o); },
                () => { return true; },
                true, true);

            VariableSelectionChangedCommand = new RelayCommand(
                (Object sender) => { OnVariableSelectionChanged(sender); },
                () => { return true; },
                true, true);

            SelectAllVariablesCommand = new RelayCommand(
               (Object isChecked) => 
               {
                    OnSelectAllVariablesChanged(isChecked);
               },
               () => { return true; },
               true, true);

            VariableColorClickedCommand = new RelayCommand(
                (Object sender) => { OnVariableColorCliked(sender); },
                () => { return true; },
                true, true);
            #endregion // Variables

            #region Features

            DeleteFeatureCommand = new RelayCommand(
                () => { OnDeleteFeature(); },
                () => { return true; },
                true, true);

            MoveUpFeatureCommand = new RelayCommand(
                () => { OnMoveUpFeature(); },
                () => { return true; },
                true, true);

            MoveDownFeatureCommand = new RelayCommand(
                () => { OnMoveDownFeature(); },
                () => { return true; },
                true, true);

            ResetFeatureCommand = new RelayCommand(
                () => { OnResetFeature(); },
                () => { return true; },
                true, true);

            FeatureSizeChangedCommand = new RelayCommand(
                (o) => { OnFeatureSizeChanged(); },
                () => { return true; },
                true, true);

            FeatureDragDropCmd = new RelayCommand(
                (o) => { OnFeatureDragDrop(o); },
                () => { return true; },
                true, true);

            FeatureSelectionChangedCommand = new RelayCommand(
                (Object sender) => { OnFeatureSelectionChanged(sender); },
                () => { return true; },
                true, true);

            FeatureColorClickedCommand = new RelayCommand(
                (Object sender) => { OnFeatureColorClicked(sender); },
                () => { return true; },
                true, true);

            #endregion // Features

            #region General

            TimeIntervalPopupCommand = new RelayCommand(
               () => { OnShowTimeIntervalPopup(); },
               () => { return true; },
               false, false);

            TimeIntervalPopupClosedCommand = new RelayCommand(
                () => { OnTimeIntervalPopupClosed(false); },
                () => { return true; },
                false, false);

            ResetTimeIntervalCommand = new RelayCommand(
                () => { OnResetTimeInterval(); },
                () => { return true; },
                false, false);

            CopyTableCommand = new RelayCommand(
                (Object sender) => { OnCopyTable(sender); },
                () => { return true; },
                false, false);

            CreateChartCommand = new RelayCommand(
                () => { OnCreateChart(); },
                () => { return true; },
                false, false);

            // Passes null to GetSelection, so the selection is not limited by a supplied geometry.
            LayerSelectionCommand = new RelayCommand(
                () => { return GetSelection(null); },
                () => { return true; },
                false, false);

            DeleteAOICommand = new RelayCommand(
                () => { OnDeleteAOI(); },
                () => { return true; },
                false, false);

            // The commands are created before this check, so the page's bindings have targets even
            // when no layer or chart is supplied.
            if (activeLayer == null || activeChart == null)
            {
                return;
            }

            // Layer.
            SelectedMapMember = activeLayer;
            // A trajectory sublayer is swapped for its parent layer, so the chart and its metadata
            // work against the parent.
            if (SelectedMapMember is FeatureTrajectorySubLayer)
            {
                SelectedMapMember = (SelectedMapMember as Layer).Parent as MapMember;
            }

            // Chart.
            SelectedChart = activeChart;
            #endregion // General
        }

        /// <summary>
        /// Disposes of the view model if its chart has been closed.
        /// </summary>
        /// <param name="obj"></param>
        private void OnPaneClosed(ChartPaneClosedEventArgs obj)
        {
            // Both the chart name and the layer URI must match, because the same chart name can
            // exist on different layers. Only the pane showing this chart disposes this view
            // model.
            if (SelectedChart != null && SelectedChart.ChartName == obj.CurrentChart.ChartName && SelectedChart.LayerURI == obj.CurrentChart.LayerURI)
            {
                Dispose(true);
            }
        }

        #endregion // Constructor

        #region Events

        /// <summary>
        ///  To update the corresponding tab photo when tab toggled.
        /// </summary>
        public TabPropertyChange OnTabPropertyChange { get; set; }

        /// <summary>
        /// To initialize the value box with value from backend.
        /// </summary>
        /// <param name="cimChart"></param>
        private void InitializeNumberFormat(CIMChart cimChart)
        {
            NumberFormatPickerProperties tmpProperties = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
            // A null format is passed on as null, so the picker starts with no format selected.
            // Index 0 feeds the "XNumberFormat" entry and index 1 the "YNumberFormat" entry.
            if (cimChart.Axes[0].ValueNumberFormat == null)
            {
                tmpProperties.CurrentNumberFormat = null;
            }
            else
            {
                tmpProperties.CurrentNumberFormat = cimChart.Axes[0].ValueNumberFormat;
            }

            // The same picker settings are used for both axes. Only the current format differs.
            OnTabPropertyChange?.Invoke("XNumberFormat", tmpProperties, false);
            tmpProperties = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
            if (cimChart.Axes[1].ValueNumberFormat == null)
            {
                tmpProperties.CurrentNumberFormat = null;
            }
            else
            {
                tmpProperties.CurrentNumberFormat = cimChart.Axes[1].ValueNumberFormat;
            }

            OnTabPropertyChange?.Invoke("YNumberFormat", tmpProperties, false);
        }

        /// <summary>
        /// To initialize the data with backend data.
        /// </summary>
        /// <returns></returns>
        public override async Task InitializeAsync()
        {
            try
            {
                // Guards against a second build of the lists and a second attachment of the
                // CollectionChanged handlers below.
                if (ViewModelInitialized)
                    return;

                // Reset X and Y titles' meta data first or won't initialize 2nd chart from the same layer 
                // with default settings cause the meta data stays.
                await ChartUtils.ResetMetadata(SelectedChart);

                // This branch runs only after an earlier Dispose. Initialize then builds new command
                // objects and subscribes the metadata and pane-closed handlers again.
                if (Disposed)
                {
                    // Reinitialize when we open a non-first chart of the same layer.
                    Initialize(SelectedMapMember, SelectedChart);
                }

                InitializeSketchTools();
                InitializeAOISketchTools();

                StatsCollection.Clear();
                // Emptied before the TryAdd calls because TryAdd returns false and keeps the old
                // entry when a key already exists. Without this, a second run would leave stale
                // entries.
                _seriesTypes.Clear();
                VariableCollection.Clear();
                FeatureCollection.Clear();

                // Reset defaults.
                _xAxisSelectedIndex = -1;

                // Populating the layer table related metadata:
                // Series types.
                _seriesTypes.TryAdd(ChartPaneRes.TrajectoryProfileMultiTrack, ChartTrajectoryProfilePlotType.MultiTrack);
                // Display names from resources are the keys, so each plot type appears once under
                // its localized label.
                _seriesTypes.TryAdd(ChartPaneRes.TrajectoryProfileSingleTrack, ChartTrajectoryProfilePlotType.SingleTrack);
                _seriesTypes.TryAdd(ChartPaneRes.TrajectoryProfileLayers, ChartTrajectoryProfilePlotType.Layers);
                NotifyPropertyChanged(nameof(SeriesTypes));

                // Aggregate functions.
                InitializeAggregationList();

                // Time related.
                TimeAggregationTypes = new List<string>
                {
                    ChartPaneRes.SnapToFirst,
                    ChartPaneRes.SnapToLast
                };

                // Each entry pairs a localized label, a fixed English name and the matching
                // time-unit value. The list order is the order shown and is what
                // _timeUnitSelectedIndex refers to.
                TimeUnits = new List<TimeUnitsDesc>
                {
                    new TimeUnitsDesc(ChartPaneRes.timeUnitSeconds, "Seconds", esriTimeUnits.esriTimeUnitsSeconds),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitMinutes, "Minutes", esriTimeUnits.esriTimeUnitsMinutes),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitHours, "Hours", esriTimeUnits.esriTimeUnitsHours),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitDays, "Days", esriTimeUnits.esriTimeUnitsDays),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitWeeks, "Weeks", esriTimeUnits.esriTimeUnitsWeeks),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitMonths, "Months", esriTimeUnits.esriTimeUnitsMonths),
                    new TimeUnitsDesc(ChartPaneRes.timeUnitYears, "Years", esriTimeUnits.esriTimeUnitsYears)
                };

                // Whether to show data labels.
                CIMChart cimChart = await SelectedChart.getCIMChartAsync();
                CIMChartSeries[] seriesArray = cimChart.Series;
                // With no series the data-label flag keeps its current value, and only the first
                // series decides it.
                if (seriesArray.Length > 0)
                {
                    // Read from the chart so the toggle reflects the saved state when the page
                    // opens.
                    IsDataLabelOn = seriesArray[0].ShowLabels;
                }

                InitializeNumberFormat(cimChart);

                await PopulateUI();

                // Add an event to update the property grids when the panel changes.
                VariableCollection.CollectionChanged += OnVariableCollectionChanged;
                FeatureCollection.CollectionChanged += OnFeatureCollectionChanged;

                // Set last. If any step above throws, the flag stays false, the next
                // InitializeAsync call tries again, and Dispose does nothing.
                ViewModelInitialized = true;
                // A rebuilt view model becomes disposable again after an earlier Dispose.
                Disposed = false;
            }
            catch (Exception exc)
            {
                // Exceptions are only traced, not rethrown, so a failed load leaves a partly
                // filled page rather than crashing the pane.
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data InitializeAsync : begin ---");
                Trace.WriteLine(exc.Message);
                Trace.WriteLine("--- Trajectory Profile Chart Properties Data InitializeAsync : end ---");
            }

            return;
        }

        /// <summary>
        /// Disposes of the view model.
        /// </summary>
        /// <param name="garbageCollector"></param>
        public override async void Dispose(bool garbageCollector)
        {
            // Returns early when already disposed or never initialized, or when called from the
            // finalizer. Repeat calls from the pane-closed event or the base class then do nothing,
            // and so does a view model whose InitializeAsync threw before finishing.
            if (Disposed || !ViewModelInitialized || !garbageCollector)
            {
                return;
            }
            // Marks the teardown, so a later InitializeAsync subscribes the events and builds the
            // commands again.
            Disposed = true;

            // Unhook events.
            ChartMetaDataChangedEvent.Unsubscribe(OnChartMetaDataChanged);
            // Both event subscriptions are removed before the collections and commands are torn
            // down, so no handler runs on a half-disposed view model.
            ChartPaneClosedEvent.Unsubscribe(OnPaneClosed);

            #region Variables

            // The handler is detached before the collection is cleared, so clearing does not raise
            // OnVariableCollectionChanged.
            VariableCollection.CollectionChanged -= OnVariableCollectionChanged;

            // Dispose of the data grid.
            ClearVariableCollection();

            // Default to not enabled.
            (AddVariableCommand as RelayCommand).Disconnect();
            (DeleteVariableCommand as RelayCommand).Disconnect();
            (MoveUpVariableCommand as RelayCommand).Disconnect();
            (MoveDownVariableCommand as RelayCommand).Disconnect();
            (ResetVariableCommand as RelayCommand).Disconnect();
            (VariableSizeChangedCommand as RelayCommand).Disconnect();
            (VariableDragDropCmd as RelayCommand).Disconnect();
            (VariableSelectionChangedCommand as RelayCommand).Disconnect();
            (SelectAllVariablesCommand as RelayCommand).Disconnect();
            (VariableColorClickedCommand as RelayCommand).Disconnect();

            #endregion // Variables

            #region Features

            // The handler is detached before the collection is cleared, so clearing does not raise
            // OnFeatureCollectionChanged.
            FeatureCollection.CollectionChanged -= OnFeatureCollectionChanged;

            // Dispose of the data grid.
            ClearFeatureCollection();

            // Default to not enabled.
            (DeleteFeatureCommand as RelayCommand).Disconnect();
            (MoveUpFeatureCommand as RelayCommand).Disconnect();
            (MoveDownFeatureCommand as RelayCommand).Disconnect();
            (ResetFeatureCommand as RelayCommand).Disconnect();
            (FeatureSizeChangedCommand as RelayCommand).Disconnect();
            (FeatureDragDropCmd as RelayCommand).Disconnect();
            (FeatureSelectionChangedCommand as RelayCommand).Disconnect();
            (FeatureColorClickedCommand as RelayCommand).Disconnect();

            #endregion // Features

            #region General

            (TimeIntervalPopupCommand as RelayCommand).Disconnect();
            (TimeIntervalPopupClosedCommand as RelayCommand).Disconnect();
            (ResetTimeIntervalCommand as RelayCommand).Disconnect();
            (CopyTableCommand as RelayCommand).Disconnect();
            (CreateChartCommand as RelayCommand).Disconnect();
            (LayerSelectionCommand as RelayCommand).Disconnect();
            (DeleteAOICommand as RelayCommand).Disconnect();

            // Dispose of the sketching.
            UninitializeSketchTools();
            UninitializeAOISketchTools();

            // Deselect.
            await QueuedTask.Run(() =>
            {
                // Removes the features picked by the stored geometry from the map selection, so
                // closing the page does not leave them selected. The map call runs inside
                // QueuedTask.Run.
                if (_selectionGeometry != null)
                {
                    // When there is no active chart pane or map view, the null-conditional calls
                    // skip the deselection.
                    ChartsModule.ActiveChartPaneVM?.MapView?.SelectFeatures(
                        _selectionGeometry, SelectionCombinationMethod.Subtract, true, false);
                }
            });

            #endregion // General

            // Cleared before the base dispose so that a later InitializeAsync rebuilds everything
            // instead of returning at its first check.
            ViewModelInitialized = false;
            base.Dispose(garbageCollector);
        }

        #endregion // Events
    }
}
