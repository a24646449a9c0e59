/*
 * Backs a ribbon drop-down that edits the Z-range filter of the one selected LAS dataset layer.
 * Selection changes and external edits to that layer trigger Refresh, which reads the layer's CIM
 * filter and dataset extent on the QueuedTask, converts the extent Z to meters and loads the two
 * DoubleTextVMs. Text edits, slider drags, reset commands and the enable switch all go through
 * OnUserEdited, which builds a ZRangeFilterParams and runs it as an undoable operation calling
 * UpdateZFilterSettings. While Refresh runs, _isRefreshing stops loaded values from being written
 * back as edits. Static helpers let the ribbon toggle read and flip CheckZRange without an
 * instance.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Xaml.Behaviors.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.Ribbon
{
    internal class LasZRangeFilterViewModel : CustomControl, IDisposable, IControlParent, IDataErrorInfo
    {
        /// <summary>
        /// True for the length of Refresh; NotifyChanged, the IsFilterEnabled setter and
        /// Initialized check it so values loaded from the layer are not treated as user edits.
        /// </summary>
        private bool _isRefreshing;
        // The table of contents hooked at construction, so Dispose unhooks the same one.
        private readonly MapTOC _toc = ActiveTOC;
        /// <summary>
        /// Extent Z bounds in meters; they are the slider bounds and the thresholds that decide
        /// whether each end of the range filters anything.
        /// </summary>
        private double _extentZMinInMeters;
        private double _extentZMaxInMeters;
        private bool _isZMinFilterActive;
        private bool _isZMaxFilterActive;
        /// <summary>
        /// Last parameters read from or written to the layer, and the undo value for the next edit;
        /// null until the first Refresh reaches the CIM, so OnUserEdited does nothing before then.
        /// </summary>
        private ZRangeFilterParams _currentFilterParams;
        private bool _isFilterEnabled;

        public LasZRangeFilterViewModel()
        {
            ZMinTextVM = new DoubleTextVM(this, nameof(ZMin), MetersDisplayUnit);
            ZMaxTextVM = new DoubleTextVM(this, nameof(ZMax), MetersDisplayUnit);

            _toc.SelectedLayers.CollectionChanged += OnTocSelectedLayersChanged;
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged, false);

            //fire and forget
            _ = Refresh();
        }


        public void Dispose()
        {
            _toc.SelectedLayers.CollectionChanged -= OnTocSelectedLayersChanged;
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
        }

        private void OnTocSelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e) => _ = Refresh();

        /// <summary>
        /// Reacts only when the selected layer itself was altered externally, and forces Refresh
        /// because the selection is unchanged and an unforced Refresh would return early.
        /// </summary>
        private async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
        {
            var layer = SelectedLayer;
            if (layer == null)
                return;

            if (!args.EventHints.Contains(MapMemberEventHint.LayerPropertiesAlteredExternally))
            {
                return;
            }

            if (args.MapMembers.Contains(layer))
            {
                await Refresh(true);
            }
        }

        private static MapTOC ActiveTOC => Analyst3DModule.MappingInternal.ActiveTOC;

        private static LinearDisplayUnit MetersDisplayUnit => DisplayUnitUtils.GetLinearDisplayUnit(esriUnits.esriMeters);

        /// <summary>
        /// Re-arms auto-enable so the first qualifying edit after each opening can switch the
        /// filter on.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            _canAutoEnableAfterOpening = true;

            base.OnDropDownOpened();
        }

        /// <summary>
        /// With no single LAS layer selected, the control is disabled and SelectedLayer cleared;
        /// otherwise it reloads units, extent, range and enabled state from the layer.
        /// </summary>
        private async Task Refresh(bool force = false)
        {
            _isRefreshing = true;

            var lasLayer = GetSelectedLasDatasetLayer();
            if (lasLayer == null)
            {
                Enabled = false;
                SelectedLayer = null;
                _isRefreshing = false;
                return;
            }

            // Reloads the same layer only when forced by an external property change.
            if (!force && SelectedLayer == lasLayer)
            {
                _isRefreshing = false;
                return;
            }

            SelectedLayer = lasLayer;
            Enabled = true;

            // Layer and dataset reads run on the QueuedTask; a dataset with no definition falls
            // back to the active map's default extent.
            var (zUnit, filterExtent, lasLayerCIM) = await QueuedTask.Run(() =>
            {
                var extent = lasLayer.GetLasDataset().GetDefinition()?.GetExtent() ?? MapView.Active.Map.GetDefaultExtent();
                var zUnit = lasLayer.GetLayerPropertiesDefinedZUnit();

                var lasLayerCIM = (CIMLASDatasetLayer)lasLayer.GetDefinition();
                return (zUnit, extent, lasLayerCIM);
            });

            var displayUnit = DisplayUnitUtils.GetLinearDisplayUnit(zUnit.FactoryCode);
            ZMinTextVM.SetUnits(MetersDisplayUnit, displayUnit);
            ZMaxTextVM.SetUnits(MetersDisplayUnit, displayUnit);

            var filter = lasLayerCIM.LASDatasetFilter ?? new LasFilter();
            _currentFilterParams = new ZRangeFilterParams(filter.CheckZRange, filter.ZMinInMeters, filter.ZMaxInMeters);

            // Extent Z is in the spatial reference's Z unit, or meters without one; for example an
            // extent ZMin of 100 feet becomes 30.48 m.
            var extentZUnit = filterExtent.SpatialReference?.GetAssumedZUnit() ?? LinearUnit.Meters;
            ExtentZMinInMeters = extentZUnit.ConvertToMeters(filterExtent.ZMin);
            ExtentZMaxInMeters = extentZUnit.ConvertToMeters(filterExtent.ZMax);

            var (zMin, zMax) = filter.GetZRange();

            // An end counts as active only if it lies more than 0.001 m inside the extent; with
            // extent min 10 and filter min 10.0005 it is inactive and the text shows 10.
            bool isZMinFilterActive = !IsCloseToOrLessThanMinExtentValue(ExtentZMinInMeters, zMin);
            bool isZMaxFilterActive = !IsCloseToOrMoreThanMaxExtentValue(ExtentZMaxInMeters, zMax);

            ZMinTextVM.Value = isZMinFilterActive ? zMin : ExtentZMinInMeters;
            ZMaxTextVM.Value = isZMaxFilterActive ? zMax : ExtentZMaxInMeters;

            IsZMinFilterActive = isZMinFilterActive;
            IsZMaxFilterActive = isZMaxFilterActive;

            // Set while _isRefreshing is still true, so the setter does not push the value back to
            // the layer.
            IsFilterEnabled = filter.CheckZRange;

            NotifyPropertyChanged(nameof(ZMinTextVM));
            NotifyPropertyChanged(nameof(ZMaxTextVM));

            _isRefreshing = false;
        }

        /// <param name="autoEnable">
        /// By editing this within the textbox explicitly the filter would be enabled:
        /// 1) on the first time the drop down is opened
        /// 2) if the filter is currently disabled
        /// 3) if the new range differs from the current filter
        /// </param>
        private async Task OnUserEdited(bool autoEnable = false)
        {
            // Validates the edit, decides which ends are active, may auto-enable the filter, and
            // submits an undoable operation only if the parameters changed.
            if (SelectedLayer == null || _currentFilterParams is null)
                return;

            var mapView = Analyst3DModule.MappingInternal.ActiveMapView;
            var map = mapView?.Map;
            // A reversed range is not applied; IDataErrorInfo reports it to the user instead.
            if (map is null ||
                ZMin > ZMax)
                return;

            // A null value falls back to the far sentinel and is inactive, as is an end beyond the
            // opposite extent bound; with extent 0..50, ZMin 60 is inactive.
            bool isMinActive = !IsCloseToOrLessThanMinExtentValue(ExtentZMinInMeters, ZMin ?? double.MinValue) && ZMin < ExtentZMaxInMeters;
            bool isMaxActive = !IsCloseToOrMoreThanMaxExtentValue(ExtentZMaxInMeters, ZMax ?? double.MaxValue) && ZMax > ExtentZMinInMeters;

            IsZMinFilterActive = isMinActive;
            IsZMaxFilterActive = isMaxActive;

            // Inactive ends are stored as double.MinValue or double.MaxValue, the sentinels
            // IsRedrawNecessary tests; .Value is only read when the end is active, which requires
            // a non-null value.
            double zMin = isMinActive ? ZMinTextVM.Value.Value : double.MinValue;
            double zMax = isMaxActive ? ZMaxTextVM.Value.Value : double.MaxValue;

            // Auto-enable needs the drop-down to be re-armed, an auto-enabling caller, a disabled
            // filter, at least one active end, and a range different from the current one.
            if (_canAutoEnableAfterOpening &&
                autoEnable && !IsFilterEnabled &&
                (isMinActive || isMaxActive))
            {
                if (zMin != _currentFilterParams.ZMinInMeters ||
                    zMax != _currentFilterParams.ZMaxInMeters)
                {
                    _canAutoEnableAfterOpening = false;

                    // Writes the field directly so the setter does not start a second
                    // OnUserEdited.
                    _isFilterEnabled = true;
                    NotifyPropertyChanged(nameof(IsFilterEnabled));
                }
            }

            var updatedFilterParams = new ZRangeFilterParams(IsFilterEnabled, zMin, zMax);
            // Records compare by value, so an unchanged range and state submit no operation.
            if (_currentFilterParams == updatedFilterParams)
            {
                return;
            }

            var oldFilterParams = _currentFilterParams;
            _currentFilterParams = updatedFilterParams;

            // Name and URI are captured so each do and undo run re-resolves the layer by URI.
            var layerName = SelectedLayer.Name;
            var layerPath = SelectedLayer.URI;
            await map.OperationManager.DoAsync(new AsyncOperation(
                string.Format(LasZRangeFilterRes.UpdateZRangeFilterOperationName, layerName),
                OperationsRes.CategoryAnalyst3D,
                async () => await UpdateZFilterSettings(layerPath, updatedFilterParams),
                async () => await UpdateZFilterSettings(layerPath, oldFilterParams)));
        }

        /// <summary>
        /// Finds the layer by URI, returns silently if it is not a LAS layer or has no CIM, then
        /// writes CheckZRange and the range and updates the definition, redrawing only when
        /// IsRedrawNecessary says so; exceptions are traced and swallowed.
        /// </summary>
        private static async Task UpdateZFilterSettings(string layerUri, ZRangeFilterParams filterParams)
        {
            var layer = Analyst3DModule.MappingInternal.GetLayer(layerUri) as LasDatasetLayer;
            if (layer is null)
                return;

            var layerCIM = await ((IInternalLayer)layer).QueryCIMDefinitionAsync() as CIMLASDatasetLayer;
            if (layerCIM is null)
                return;

            try
            {
                var filter = layerCIM.LASDatasetFilter ?? new LasFilter();
                var currentFilter = new ZRangeFilterParams(filter.CheckZRange, filter.ZMinInMeters, filter.ZMaxInMeters);

                // allow new values to update the source
                filter.CheckZRange = filterParams.CheckZRange;
                filter.SetZRange(filterParams.ZMinInMeters, filterParams.ZMaxInMeters);
                layerCIM.LASDatasetFilter = filter;

                bool redraw = IsRedrawNecessary(currentFilter, filterParams);

                await Analyst3DModule.UpdateLayerDefinitions(layer, layerCIM, redraw);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("--- Z-Range Filter UI : begin ---");
                System.Diagnostics.Trace.WriteLine($"Exception caught in {nameof(UpdateZFilterSettings)}: {ex.Message}");
                System.Diagnostics.Trace.WriteLine("--- Z-Range Filter UI : end ---");
            }
        }

        /// <summary>
        /// With extent 5, values below 5.001 count as at or below the minimum, so 5.0009 is treated
        /// as no minimum filter.
        /// </summary>
        private static bool IsCloseToOrLessThanMinExtentValue(double extentValue, double val)
        {
            const double TOLERANCE = 0.001;
            return val < extentValue + TOLERANCE;
        }

        private static bool IsCloseToOrMoreThanMaxExtentValue(double extentValue, double val)
        {
            const double TOLERANCE = 0.001;
            return val > extentValue - TOLERANCE;
        }

        /// <summary>
        /// With the filter off or both ends at sentinels before and after, nothing visible changes
        /// and no redraw is asked for; otherwise any difference redraws, e.g. enabling a
        /// 1..MaxValue filter.
        /// </summary>
        private static bool IsRedrawNecessary(ZRangeFilterParams currentParams, ZRangeFilterParams updatedParams)
        {
            bool currentIsMinFilterActive = currentParams.CheckZRange && currentParams.ZMinInMeters > double.MinValue;
            bool currentIsMaxFilterActive = currentParams.CheckZRange && currentParams.ZMaxInMeters < double.MaxValue;

            bool updatedIsMinFilterActive = updatedParams.CheckZRange && updatedParams.ZMinInMeters > double.MinValue;
            bool updatedIsMaxFilterActive = updatedParams.CheckZRange && updatedParams.ZMaxInMeters < double.MaxValue;

            // checking for no redraw necessity is not trivial in all cases
            if (!currentIsMinFilterActive && !currentIsMaxFilterActive && // both is not active
                !updatedIsMinFilterActive && !updatedIsMaxFilterActive) // and even after the change it remains inactive
            {
                return false;
            }

            // and finally the simple check if the filter's parameters are the same or not.
            return currentParams != updatedParams;
        }

        /// <summary>
        /// ZMin is clamped first so the range cannot invert, which would make OnUserEdited return
        /// early; the call passes no autoEnable, so a reset never switches the filter on.
        /// </summary>
        public async void ResetMaxToExtent()
        {
            if (ZMinTextVM.Value > ExtentZMaxInMeters)
            {
                ZMinTextVM.Value = ExtentZMaxInMeters;
            }
            ZMaxTextVM.Value = ExtentZMaxInMeters;
            await OnUserEdited();
        }

        public async void ResetMinToExtent()
        {
            if (ZMaxTextVM.Value < ExtentZMinInMeters)
            {
                ZMaxTextVM.Value = ExtentZMinInMeters;
            }
            ZMinTextVM.Value = ExtentZMinInMeters;
            await OnUserEdited();
        }

        #region Commands

        /// <summary>
        /// Each read returns a new command instance.
        /// </summary>
        public ICommand ResetMinToExtentCmd => new ActionCommand(ResetMinToExtent);
        public ICommand ResetMaxToExtentCmd => new ActionCommand(ResetMaxToExtent);

        #endregion //Commands

        #region Binding support, IControlParent implementation

        /// <summary>
        /// Reports not initialized while Refresh is loading values.
        /// </summary>
        bool IControlParent.Initialized()
        {
            return !_isRefreshing;
        }

        async void IControlParent.NotifyChanged(string propName, bool setModified)
        {
            // Only ZMin and ZMax edits made outside Refresh are applied, with auto-enable allowed.
            if (propName is nameof(this.ZMin) or nameof(this.ZMax) && !_isRefreshing)
            {
                await OnUserEdited(true);
            }
        }

        #endregion // Binding support, IControlParent implementation

        #region IDataErrorInfo (validation support)

        string IDataErrorInfo.Error => "";

        /// <summary>
        /// Flags whichever bound crosses the other; a null value compares false, so it yields no
        /// error.
        /// </summary>
        string IDataErrorInfo.this[string propName]
        {
            get
            {
                if (propName == nameof(this.ZMax)
                    && (ZMaxTextVM.Value < ZMinTextVM.Value))
                {
                    return LasZRangeFilterRes.Validation_ZMaxLessThanZMin;
                }

                if (propName == nameof(this.ZMin)
                    && (ZMinTextVM.Value > ZMaxTextVM.Value))
                {
                    return LasZRangeFilterRes.Validation_ZMinGreaterThanZMax;
                }

                return "";
            }
        }

        #endregion // IDataErrorInfo (validation support)

        /// <summary>
        /// Finishing a slider drag applies the range and may auto-enable the filter.
        /// </summary>
        internal async void OnRangeSliderDragCompleted()
        {
            await OnUserEdited(true);
        }

        /// <summary>
        /// Returns null unless exactly one layer is selected and it is a LAS dataset layer.
        /// </summary>
        private static LasDatasetLayer GetSelectedLasDatasetLayer()
        {
            var oc = ActiveTOC.SelectedLayers;

            return (oc is not null && oc.Count == 1) ? oc[0] as LasDatasetLayer : null;
        }

        /// <summary>
        /// False with no LAS layer selected; null when the layer has no CIM definition or filter.
        /// </summary>
        public static async Task<bool?> IsFilterEnabledOnSelectedLayer()
        {
            var lasLayer = GetSelectedLasDatasetLayer();
            if (lasLayer is null)
                return false;

            return await QueuedTask.Run(() => (lasLayer.GetDefinition() as CIMLASDatasetLayer)?.LASDatasetFilter?.CheckZRange);
        }

        /// <summary>
        /// Flips only CheckZRange, keeping the stored range, as an undoable operation; does nothing
        /// if the layer already has the requested state.
        /// </summary>
        public static async Task SetFilterEnabledOnSelectedLayer(bool checkZRange)
        {
            var lasLayer = GetSelectedLasDatasetLayer();
            if (lasLayer is null)
                return;

            var map = Analyst3DModule.MappingInternal.ActiveMapView?.Map;
            if (map is null)
                return;

            var filter = await QueuedTask.Run(() => (lasLayer.GetDefinition() as CIMLASDatasetLayer)?.LASDatasetFilter ?? new LasFilter());
            if (filter.CheckZRange == checkZRange)
                return;

            var layerName = lasLayer.Name;
            var layerPath = lasLayer.URI;
            var oldFilterParams = new ZRangeFilterParams(filter.CheckZRange, filter.ZMinInMeters, filter.ZMaxInMeters);
            var updatedFilterParams = oldFilterParams with { CheckZRange = checkZRange };
            await map.OperationManager.DoAsync(new AsyncOperation(
                string.Format(LasZRangeFilterRes.UpdateZRangeFilterOperationName, layerName),
                OperationsRes.CategoryAnalyst3D,
                async () => await UpdateZFilterSettings(layerPath, updatedFilterParams),
                async () => await UpdateZFilterSettings(layerPath, oldFilterParams)));

        }

        public LasDatasetLayer SelectedLayer { get; private set; }
        /// <summary>
        /// Uses CIMLASDatasetLayer.LASDatasetFilter as a data model for ZMin and ZMax properties.
        /// </summary>
        public DoubleTextVM ZMinTextVM { get; }

        /// <summary>
        /// Uses CIMLASDatasetLayer.LASDatasetFilter as a data model for ZMin and ZMax properties.
        /// </summary>
        public DoubleTextVM ZMaxTextVM { get; }

        /// <summary>
        /// Keeps track the Z_min value (W.R.T. meters) of the extent of the selected las layer.
        /// </summary>
        public double ExtentZMinInMeters
        {
            get => _extentZMinInMeters;
            set
            {
                if (SetProperty(ref _extentZMinInMeters, value))
                {
                    NotifyPropertyChanged(nameof(TickSize));
                }
            }
        }

        /// <summary>
        /// Keeps track the Z_max value (W.R.T. meters) of the extent of the selected las layer.
        /// </summary>
        public double ExtentZMaxInMeters
        {
            get => _extentZMaxInMeters;
            set
            {
                if (SetProperty(ref _extentZMaxInMeters, value))
                {
                    NotifyPropertyChanged(nameof(TickSize));
                }
            }
        }

        /// <summary>
        /// A twentieth of the extent span; an extent of 0..100 m gives ticks of 5 m.
        /// </summary>
        public double TickSize => Math.Abs(ExtentZMaxInMeters - ExtentZMinInMeters) / 20.0;

        public double? ZMin => ZMinTextVM.Value;

        public double? ZMax => ZMaxTextVM.Value;

        public bool IsZMinFilterActive
        {
            get => _isZMinFilterActive;
            private set => SetProperty(ref _isZMinFilterActive, value);
        }

        public bool IsZMaxFilterActive
        {
            get => _isZMaxFilterActive;
            private set => SetProperty(ref _isZMaxFilterActive, value);
        }

        public bool IsFilterEnabled
        {
            get => _isFilterEnabled;
            // A real change outside Refresh disables auto-enable for this opening and applies the
            // new state to the layer.
            set
            {
                if (SetProperty(ref _isFilterEnabled, value) && !_isRefreshing)
                {
                    _canAutoEnableAfterOpening = false;
                    //fire and forget
                    _ = OnUserEdited();
                }
            }
        }

        /// <summary>
        /// Cleared after an auto-enable or a manual change of IsFilterEnabled, and reset each time
        /// the drop-down opens.
        /// </summary>
        private bool _canAutoEnableAfterOpening = true;

        /// <summary>
        /// Value equality lets OnUserEdited and IsRedrawNecessary compare parameter sets directly.
        /// </summary>
        private record ZRangeFilterParams(bool CheckZRange, double ZMinInMeters, double ZMaxInMeters);
    }
}
