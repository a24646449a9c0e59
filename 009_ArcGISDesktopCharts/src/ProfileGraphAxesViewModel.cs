/*
 * Backs the axes page of a profile graph chart's properties. It loads the chart's CIM definition
 * and the selected layer's spatial reference, fills two lists of linear display units, and
 * preselects the horizontal and vertical units. After that, it writes each unit or vertical
 * exaggeration change back into every profile graph series and commits the chart. InitializeAsync
 * must run first: it calls UpdateFields, which holds _canUpdateChart false so that selecting the
 * stored units does not save, and then initializes the generic axes view model built in the
 * constructor. An orientation choice and an axis reset command are also exposed; the reset passes
 * a one-shot flag to UpdateChartProperties so the saved chart gets automatic ranges on all axes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    class ProfileGraphAxesViewModel : ChartViewModelBase
    {
        #region constructor 
        /// <summary>
        /// ActiveLayer supplies the layer whose spatial reference and 3D properties seed the unit
        /// defaults; ActiveChart is the chart read and committed by every update. Both commands are
        /// created before the null check, so Dispose can disconnect them even when the constructor
        /// returns early.
        /// </summary>
        public ProfileGraphAxesViewModel(MapMember ActiveLayer, Chart ActiveChart)
            : base(false)
        {
            _orientationTypeCmd = new RelayCommand(async (sender) => { await SelectOrientationType(sender); }, () => CanSelectOrientationType(), true, true);

            OnResetVerticalExaggeration = new RelayCommand(() => ResetVerticalExaggeration(), () => true, false, false);

            // With either argument null, the selections, the flags and ChartGenericAxesVM all stay
            // unset.
            if (ActiveLayer == null || ActiveChart == null)
                return;

            SelectedMapMember = ActiveLayer;
            SelectedChart = ActiveChart;

            HasVCS = false;
            SelectedVertUOMSameAsActualHoriz = false;
            HasNoVCSAndSelectedVertUOMSameAsActualHoriz = false;

            // Starts with no exaggeration instead of the field's initial 0.0; the setter also
            // calls UpdateChartProperties, which returns without writing unless the view model is
            // initialized.
            VerticalExaggeration = null;

            // The shared axes view model hides log scales on both axes and offers number
            // formatting on both, with axis inversion offered for X only.
            ChartGenericAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true, false)
            {
                XAxisOptions = { ShowLogAxis = false, ShowNumberFormat = true, ShowInvertAxis = true },
                YAxisOptions = { ShowLogAxis = false, ShowNumberFormat = true }
            };
        }

        ~ProfileGraphAxesViewModel()
        {
            Dispose(true);
        }
        #endregion constructor

        #region InitializeAsync
        /// <summary>
        /// Runs once: UpdateFields loads the CIM chart and unit lists before the generic axes page
        /// initializes, and ViewModelInitialized is set only when both succeed. Any exception is
        /// traced and swallowed, so the flag stays false and saving and the orientation command
        /// remain disabled.
        /// </summary>
        public override async Task InitializeAsync()
        {
            try
            {
                if (ViewModelInitialized)
                    return;

                // call UpdateFields
                await UpdateFields();

                await ChartGenericAxesVM.InitializeAsync();

                ViewModelInitialized = true;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes InitializeAsync : begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes InitializeAsync : end ---");
            }
        }
        #endregion InitializeAsync

        #region fields
        private bool _horizontalOrientation;
        public bool VerticalOrientation
        {
            get { return _verticalOrientation; }
            set { SetProperty(ref _verticalOrientation, value, () => VerticalOrientation); }
        }
        public bool HorizontalOrientation
        {
            get { return _horizontalOrientation; }
            set { SetProperty(ref _horizontalOrientation, value, () => HorizontalOrientation); }
        }
        private bool _verticalOrientation;
        private ChartViewModelBase _chartGenericAxesVM;
        private RelayCommand _orientationTypeCmd;

        private bool _bHasVCS;

        /// <summary>
        /// -1 means no horizontal unit code was found; UpdateFields resets it to -1 before each
        /// load.
        /// </summary>
        private int _horizontalUnitWKID = -1;

        private ObservableCollection<LinearUnitViewModel> _horizontalUnits = new ObservableCollection<LinearUnitViewModel>();
        private LinearUnitViewModel _horizontalUnitSelectedItem;

        private ObservableCollection<LinearUnitViewModel> _verticalUnits = new ObservableCollection<LinearUnitViewModel>();
        private LinearUnitViewModel _verticalUnitSelectedItem;

        /// <summary>
        /// False only while UpdateFields fills the unit lists; UpdateChartProperties returns early
        /// while it is false.
        /// </summary>
        private bool _canUpdateChart = true;
        #endregion fields

        #region public properties
        /// <summary>
        /// Becomes true only when the feature class spatial reference specifies a vertical
        /// coordinate system.
        /// </summary>
        public bool HasVCS
        {
            get { return _bHasVCS; }
            set { SetProperty(ref _bHasVCS, value, () => HasVCS); }
        }

        /// <summary>
        /// Unit code derived from the layer's feature class spatial reference; it preselects the
        /// horizontal unit when the chart series stores none, and the selected vertical unit is
        /// compared with it.
        /// </summary>
        public int HorizontalUnitWKID
        {
            get { return _horizontalUnitWKID; }
            set { SetProperty(ref _horizontalUnitWKID, value, () => HorizontalUnitWKID); }
        }

        private bool _bSelectedVertUOMSameAsActualHoriz;
        public bool SelectedVertUOMSameAsActualHoriz
        {
            get { return _bSelectedVertUOMSameAsActualHoriz; }
            set { SetProperty(ref _bSelectedVertUOMSameAsActualHoriz, value, () => SelectedVertUOMSameAsActualHoriz); }
        }

        private bool _bHasNoVCSAndSelectedVertUOMSameAsActualHoriz;
        public bool HasNoVCSAndSelectedVertUOMSameAsActualHoriz
        {
            get { return _bHasNoVCSAndSelectedVertUOMSameAsActualHoriz; }
            set { SetProperty(ref _bHasNoVCSAndSelectedVertUOMSameAsActualHoriz, value, () => HasNoVCSAndSelectedVertUOMSameAsActualHoriz); }
        }
        public ObservableCollection<LinearUnitViewModel> HorizontalUnits
        {
            get { return _horizontalUnits; }
        }
        /// <summary>
        /// Selecting a non-null unit saves it to every profile series through
        /// UpdateChartProperties; setting null does not save.
        /// </summary>
        public LinearUnitViewModel HorizontalUnitSelectedItem
        {
            get { return _horizontalUnitSelectedItem; }
            set
            {
                if (SetProperty(ref _horizontalUnitSelectedItem, value, () => HorizontalUnitSelectedItem))
                    if (value != null)
                        UpdateChartProperties();
            }
        }

        public ObservableCollection<LinearUnitViewModel> VerticalUnits
        {
            get { return _verticalUnits; }
        }

        /// <summary>
        /// As with the horizontal unit, only a changed, non-null selection triggers a save.
        /// </summary>
        public LinearUnitViewModel VerticalUnitSelectedItem
        {
            get { return _verticalUnitSelectedItem; }
            set
            {
                if (SetProperty(ref _verticalUnitSelectedItem, value, () => VerticalUnitSelectedItem))
                    if (value != null)
                        UpdateChartProperties();
            }
        }

        public ChartViewModelBase ChartGenericAxesVM
        {
            get { return _chartGenericAxesVM; }
            set { SetProperty(ref _chartGenericAxesVM, value, () => ChartGenericAxesVM); }
        }
        #endregion public properties

        #region methods

        #region Dispose
        public override void Dispose(bool garbageCollector)
        {
            // Nothing is released twice.
            if (Disposed)
                return;

            // Only an explicit dispose (false) disconnects the orientation command; the finalizer
            // passes true and skips it.
            if (!garbageCollector)
                _orientationTypeCmd.Disconnect();

            (OnResetVerticalExaggeration as RelayCommand).Disconnect();

            base.Dispose(garbageCollector);
        }
        #endregion Dispose

        #region UpdateFields
        private async Task UpdateFields()
        {
            // Suppresses UpdateChartProperties while the unit lists are filled, so selecting the
            // saved units during loading does not write the chart back. The flag is restored after
            // loading and in the catch below, which passes the exception on to InitializeAsync.
            _canUpdateChart = false;
            try
            {
                ArcGIS.Core.Internal.CIM.Unit horizontalUnitFromCIM = null;
                ArcGIS.Core.Internal.CIM.Unit verticalUnitFromCIM = null;

                // Cached in CurrentCIMChart, which ResetVerticalExaggeration needs before it acts.
                CurrentCIMChart = await SelectedChart.getCIMChartAsync();
                CIMChartSeries[] series = CurrentCIMChart.Series;
                // Only the first series is read for stored units and exaggeration; with no series,
                // the units come from the layer alone.
                if (series.Length > 0)
                {
                    CIMChartProfileGraphSeries prfGraphSeries = series[0] as CIMChartProfileGraphSeries;
                    // Stored units are converted on the QueuedTask thread; a missing unit becomes
                    // null, which makes the list selection below fall back to the layer's unit
                    // codes.
                    horizontalUnitFromCIM = prfGraphSeries.HorizontalUnit != null ? await QueuedTask.Run(() =>
                    {
                        return CIMGeomertyHelper.ToCIMUnit(prfGraphSeries.HorizontalUnit);
                    }) : null;
                    verticalUnitFromCIM = prfGraphSeries.VerticalUnit != null ? await QueuedTask.Run(() =>
                    {
                        return CIMGeomertyHelper.ToCIMUnit(prfGraphSeries.VerticalUnit);
                    }) : null;
                    // A zero or negative stored exaggeration is treated as none (null), matching
                    // UpdateChartProperties, which writes null back as 0. Assigning it here saves
                    // nothing because _canUpdateChart is false.
                    VerticalExaggeration = prfGraphSeries.VerticalExaggeration > 0 ? prfGraphSeries.VerticalExaggeration : (double?)null;
                }

                string currentMapURI = SelectedMapMember.Map.URI;
                Map activeMAp = SelectedMapMember?.Map;
                if (activeMAp != null)
                {
                    ArcGIS.Core.Geometry.SpatialReference mapSpatialReference = activeMAp.SpatialReference;
                }

                // Flags and codes are reset before each load, so a layer without a feature class
                // or spatial reference leaves them false and -1.
                HasVCS = false;
                SelectedVertUOMSameAsActualHoriz = false;
                HasNoVCSAndSelectedVertUOMSameAsActualHoriz = false;

                HorizontalUnitWKID = -1;
                int verticalUnitWKID = -1;

                Layer selectedLayer = SelectedMapMember as Layer;
                if (selectedLayer != null)
                {
                    CIMBaseLayer baseLayer = await QueuedTask.Run(() => { return selectedLayer.GetDefinition(); });
                    var featureTable = ((ICIMBasicFeatureLayer)baseLayer).FeatureTable;
                    DEFeatureClass featureClass = null; // feature class from selected laye

                    FeatureLayer fl = selectedLayer as FeatureLayer;
                    if (fl != null)
                    {
                        // A failed query is ignored and leaves featureClass null, so the
                        // layer-based codes stay -1 and HasVCS stays false.
                        try { featureClass = await ((IInternalBasicFeatureLayer)fl).QueryFeatureClass(); }
                        catch { }
                    }
                    if (featureClass != null)
                    {
                        ArcGIS.Core.Internal.CIM.SpatialReference s = featureClass.SpatialReference;
                        if (s != null)
                        {
                            if (s.WKIDSpecified)
                                HorizontalUnitWKID = s.WKID;
                            // A vertical coordinate system supplies the fallback vertical unit
                            // code.
                            if (s.VCSWKIDSpecified)
                            {
                                verticalUnitWKID = s.VCSWKID;
                                HasVCS = true;
                            }
                        }
                        // The unit code returned for s replaces any WKID assigned just above, so
                        // HorizontalUnitWKID ends up as this result.
                        HorizontalUnitWKID = await GeodesyUtilities.QueryUnitCodeAsync(s);
                    }

                    CIMBaseLayer selectedLayerBaseLayer = await ((IInternalLayer)selectedLayer).QueryCIMDefinitionAsync();
                    CIMBaseLayer baseLayerDefn = selectedLayerBaseLayer;
                    // The catch below traces this, restores _canUpdateChart and rethrows it to
                    // InitializeAsync.
                    if (baseLayerDefn == null)
                        throw new Exception("ElevationViewModel - Initialize failed");

                    // A vertical unit set in the layer's 3D properties takes precedence over the
                    // VCS code as the vertical default.
                    if (baseLayerDefn.Layer3DProperties != null)
                    {
                        ArcGIS.Core.Internal.CIM.Unit displayUnit = baseLayerDefn.Layer3DProperties.VerticalUnit != null ? await QueuedTask.Run(() =>
                        {
                            return CIMGeomertyHelper.ToCIMUnit(baseLayerDefn.Layer3DProperties.VerticalUnit);
                        }) : null;
                        if (displayUnit != null && displayUnit.WKIDSpecified)
                            verticalUnitWKID = displayUnit.WKID;
                    }
                }

                // Each list gets its own LinearUnitViewModel per display unit. A stored series
                // unit decides the match when present; otherwise the layer code does. If several
                // entries match, the last stays selected; if none match, the selection is left as
                // it was. Example: with no stored horizontal unit and HorizontalUnitWKID 9001, the
                // entry whose WKID is 9001 is selected, and its setter's save is suppressed.
                foreach (LinearDisplayUnit displayUnit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
                {
                    var unitVM = new LinearUnitViewModel(displayUnit);
                    _horizontalUnits.Add(unitVM);
                    if ((horizontalUnitFromCIM != null && displayUnit.LinearUnit.WKID == horizontalUnitFromCIM.WKID) ||
                        (horizontalUnitFromCIM == null && displayUnit.LinearUnit.WKID == HorizontalUnitWKID))
                    {
                        HorizontalUnitSelectedItem = unitVM;
                    }
                }

                // Same matching for the vertical list, using verticalUnitWKID from the VCS or the
                // 3D properties.
                foreach (LinearDisplayUnit displayUnit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
                {
                    var unitVM = new LinearUnitViewModel(displayUnit);
                    _verticalUnits.Add(unitVM);
                    if ((verticalUnitFromCIM != null && displayUnit.LinearUnit.WKID == verticalUnitFromCIM.WKID) ||
                        (verticalUnitFromCIM == null && displayUnit.LinearUnit.WKID == verticalUnitWKID))
                    {
                        VerticalUnitSelectedItem = unitVM;
                    }
                }

                // Compares against HorizontalUnitWKID, the layer's code, not against the selected
                // horizontal entry; UpdateChartProperties recomputes both flags the same way on
                // each save.
                SelectedVertUOMSameAsActualHoriz = VerticalUnitSelectedItem != null && VerticalUnitSelectedItem.CIMLinearUnit.WKID == HorizontalUnitWKID;
                HasNoVCSAndSelectedVertUOMSameAsActualHoriz = !HasVCS && SelectedVertUOMSameAsActualHoriz;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes UpdateFields: begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes UpdateFields : end ---");
                _canUpdateChart = true;
                throw;
            }
            _canUpdateChart = true;
        }
        #endregion UpdateFields

        #region UpdateChartProperties        
        private bool CanUpdateChartProperties()
        {
            if (!ViewModelInitialized)
                return false;

            return true;
        }

        private bool _bMetadataUpdating;

        /// <summary>
        /// Saves the current selections into the chart. It is async void so the property setters
        /// can call it without waiting, and failures after the guards are only traced. The pending
        /// reset is read and cleared before the guards, so a reset requested while saving is
        /// suppressed is dropped and not kept for the next call.
        /// </summary>
        internal async void UpdateChartProperties()
        {
            // A pending reset of all axes is taken by this call only.
            bool resetAllAxes = _resetAllAxes;
            _resetAllAxes = false;
            if (!_canUpdateChart)
                return;

            if (_bMetadataUpdating)
                return;

            if (!ViewModelInitialized)
                return;

            if (SelectedChart == null)
                return;

            try
            {
                // This local reloads the chart from SelectedChart and hides the CurrentCIMChart
                // property, so axis edits made on the cached property are not what gets saved; a
                // reset reaches this copy only through resetAllAxes.
                CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

                // The second axis returns to an automatic range on every save, so a unit or
                // exaggeration change rescales it; this indexing needs at least two axes.
                CurrentCIMChart.Axes[1].CalculateAutomaticMinimum = true;
                CurrentCIMChart.Axes[1].CalculateAutomaticMaximum = true;
                if (resetAllAxes)
                {
                    for (int i = 0; i < CurrentCIMChart.Axes.Length; i++)
                    {
                        CurrentCIMChart.Axes[i].CalculateAutomaticMinimum = true;
                        CurrentCIMChart.Axes[i].CalculateAutomaticMaximum = true;
                    }
                }

                // Selected CIM units are converted to Core units on the QueuedTask thread; with no
                // selection, the series unit is set to null.
                ArcGIS.Core.Geometry.Unit horzUnit = HorizontalUnitSelectedItem != null ? await QueuedTask.Run(() =>
                {
                    return CIMGeomertyHelper.ToCoreUnit(HorizontalUnitSelectedItem.CIMLinearUnit);
                }) : null;
                ArcGIS.Core.Geometry.Unit vertUnit = VerticalUnitSelectedItem != null ? await QueuedTask.Run(() =>
                {
                    return CIMGeomertyHelper.ToCoreUnit(VerticalUnitSelectedItem.CIMLinearUnit);
                }) : null;

                SelectedVertUOMSameAsActualHoriz = VerticalUnitSelectedItem != null && VerticalUnitSelectedItem.CIMLinearUnit.WKID == HorizontalUnitWKID;
                HasNoVCSAndSelectedVertUOMSameAsActualHoriz = !HasVCS && SelectedVertUOMSameAsActualHoriz;

                // Every profile graph series gets the same units and exaggeration, and other
                // series types are left unchanged. Example: a null VerticalExaggeration is written
                // as 0, which UpdateFields reads back as null.
                foreach (var series in CurrentCIMChart.Series)
                {
                    CIMChartProfileGraphSeries prfgSeries = series as CIMChartProfileGraphSeries;
                    if (prfgSeries != null)
                    {
                        prfgSeries.HorizontalUnit = horzUnit;
                        prfgSeries.VerticalUnit = vertUnit;
                        prfgSeries.VerticalExaggeration = VerticalExaggeration == null ? 0 : (double)VerticalExaggeration;
                    }
                }
                // The edited definition is handed to the chart with updateCIMChart, and
                // CommitAsync is awaited only after that update completes.
                SelectedChart.setDataChanged(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(false);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Data UpdateChartProperties : begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Data UpdateChartProperties : end ---");
            }
        }
        #endregion UpdateChartProperties

        #region UpdateChartCIM
        /// <summary>
        /// Reloads the chart into CurrentCIMChart, then writes that same definition straight back
        /// and commits it without changing anything itself; errors are only traced.
        /// </summary>
        private async void UpdateChartCIM()
        {
            try
            {
                if (SelectedChart == null)
                    return;

                CurrentCIMChart = await SelectedChart.getCIMChartAsync();

                SelectedChart.setDataChanged(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(false);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Data UpdateChartCIM : begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Data UpdateChartCIM : end ---");
            }
        }
        #endregion UpdateChartCIM

        #region OrientationTypeCmd
        CIMChart _currentCIMChart;
        /// <summary>
        /// Null until UpdateFields or UpdateChartCIM loads it; ResetVerticalExaggeration does
        /// nothing while it is null.
        /// </summary>
        public CIMChart CurrentCIMChart
        {
            get { return _currentCIMChart; }
            set { SetProperty(ref _currentCIMChart, value, () => CurrentCIMChart); }
        }
        public ICommand OrientationTypeCmd
        {
            get
            {
                return _orientationTypeCmd;
            }
        }

        /// <summary>
        /// The orientation command can run only after InitializeAsync has finished successfully.
        /// </summary>
        private bool CanSelectOrientationType()
        {
            if (!ViewModelInitialized)
                return false;

            return true;
        }
        #endregion OrientationTypeCmd

        #region SelectOrientationType
        /// <summary>
        /// Sets the orientation flags from the command parameter. Only the exact, case-sensitive
        /// texts "Vertical" and "Horizontal" change them; anything else, including a non-string,
        /// leaves both as they were. The choice is not written to the chart here.
        /// </summary>
        internal async Task SelectOrientationType(object sender)
        {
            try
            {
                if (!ViewModelInitialized)
                {
                    await Task.FromResult(0);
                    return;
                }

                if (sender != null)
                {
                    string type = sender as string;
                    if (string.Compare("Vertical", type) == 0)
                    {
                        VerticalOrientation = true;
                        HorizontalOrientation = false;
                    }
                    if (string.Compare("Horizontal", type) == 0)
                    {
                        VerticalOrientation = false;
                        HorizontalOrientation = true;
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes SelectOrientationType : begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraph Properties Axes SelectOrientationType : end ---");
            }
        }
        #endregion SelectOrientationType

        #region Vertical Exaggeration Reset
        public ICommand OnResetVerticalExaggeration { get; private set; }
        private bool _resetAllAxes;
        /// <summary>
        /// Every axis goes back to an automatic range. Nothing happens until CurrentCIMChart has
        /// been loaded by UpdateFields.
        /// </summary>
        private void ResetVerticalExaggeration()
        {
            if (CurrentCIMChart == null)
                return;

            // Must be set before VerticalExaggeration is cleared, because the setter's call to
            // UpdateChartProperties reads and clears this flag.
            _resetAllAxes = true;
            bool exaggerationChanged = VerticalExaggeration != null;
            VerticalExaggeration = null;
            // These edits go to the cached chart, but the save reloads the chart, so resetAllAxes
            // repeats the same reset on that copy.
            for (int i = 0; i < CurrentCIMChart.Axes.Length; i++)
            {
                CurrentCIMChart.Axes[i].CalculateAutomaticMinimum = true;
                CurrentCIMChart.Axes[i].CalculateAutomaticMaximum = true;
            }
            // The setter above saves only when the value actually changes, and that save resets
            // the axes. Otherwise this call makes sure the reset axes are saved.
            if (!exaggerationChanged)
                UpdateChartProperties();
        }
        /// <summary>
        /// Starts at 0.0, but the constructor sets it to null; null and a non-positive value both
        /// mean no exaggeration in the chart.
        /// </summary>
        private double? _verticalExaggeration = 0.0;
        public double? VerticalExaggeration
        {
            get
            {                
                return _verticalExaggeration;
            }
            set
            {
                // Saves only when the value changes, and the save is skipped while UpdateFields
                // loads or before initialization.
                if (SetProperty(ref _verticalExaggeration, value, "VerticalExaggeration"))
                {
                    UpdateChartProperties();
                }
            }
        }


        #endregion Vertical Exaggeration
        #endregion methods
    }
}
