/*
 * Drives a ribbon drop-down that sets the vehicle routing solver's spatial clustering of orders to
 * all on, all off or neither (mixed). Initialize builds overlay icons for the On and Off states,
 * reads the solver flag through RefreshProperties and subscribes to the analysis context so later
 * solver changes refresh the control. Opening the drop-down reloads the state from the solver, and
 * closing it writes the chosen state back through ApplyClusteringToggleOptionState. A ReadOnly bit
 * in the solver flag disables the control and blocks the write. Dispose unsubscribes only if
 * Initialize has completed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using NAToggleItemStateFlag = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAToggleItemStateFlag;

using AGC = ArcGIS.Core;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting.VehicleRoutingProblem
{
    public sealed class DropDownOfClusterOptionsViewModel : CustomControl, IDisposable
    {
        private bool _disposed;
        private string _header;
        private string _headerLargeImageKey;
        /// <summary>
        /// Drives the overlay icon; its setter strips ReadOnly, so it holds only the state part of
        /// the solver flag.
        /// </summary>
        private NAToggleItemStateFlag m_basicToggleItemStateFlag;
        /// <summary>
        /// These two options act as a pair: both false means mixed, and RefreshProperties always
        /// sets both together.
        /// </summary>
        private bool _isClusteringAllOn;
        private bool _isClusteringAllOff;
        private bool _isInitialized;

        #region State image definitions

        /// <summary>
        /// The size is appended to the key to pick the image, for example "GenericEnableAdornment"
        /// and 16 give "GenericEnableAdornment16", and it also sizes the overlay rectangle.
        /// </summary>
        private (NAToggleItemStateFlag State, string ImageKey, int Size, int OverlayDim) StateImagesOnKeyGroup =
            (NAToggleItemStateFlag.On, "GenericEnableAdornment", 16, 10);
        private (NAToggleItemStateFlag State, string ImageKey, int Size, int OverlayDim) StateImagesOffKeyGroup =
            (NAToggleItemStateFlag.Off, "GenericDisableAdornment", 16, 10);

        #endregion

        #region Constructor (internal), Destructor, Dispose

        /// <summary>
        /// Only display values are set here; images and the solver subscription wait for
        /// Initialize, which OnUpdate or OnDropDownOpened call on first use.
        /// </summary>
        internal DropDownOfClusterOptionsViewModel()
        {
            Enabled = true;
            Header = CommandsRes.SpatiallyClusterOrdersToggleItemStateFlags_Header;
            HeaderLargeImageKey = "NetworkAnalystSpatialClusterVRP32";
        }

        ~DropDownOfClusterOptionsViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls no-ops, and removing the handler stops the
        /// module-level analysis context from holding and calling this instance.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;

            if (IsInitialized)
            {
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                IsInitialized = false;
            }

            // Suppression happens only on an explicit Dispose, because the finalizer path is
            // already finalizing.
            if (disposing)
                GC.SuppressFinalize(this);
        }

        #endregion

        #region Initialize

        internal void Initialize()
        {
            if (IsInitialized)
                return;

            // The composite manager layers the state adornments over the control's large image.
            var compositeImageMgr = new OverlayStateSizedImageManager<NAToggleItemStateFlag>(LargeImage as ImageSource, isLargeSizedImage: true);
            var smallImageMgr = new OverlayStateSizedImageManager<NAToggleItemStateFlag>(SmallImage as ImageSource, isLargeSizedImage: false);

            // Off and On each get an overlay anchored at the bottom right, and an entry with a
            // size of zero or less is skipped.
            foreach (var (state, imageKey, size, overlayDim) in new[] { StateImagesOffKeyGroup, StateImagesOnKeyGroup })
            {
                if (size <= 0)
                    continue;
                var overlayImageKey = $"{imageKey}{size}";
                var imageRect = compositeImageMgr.QueryOverlayImageRect(size, HorizontalAlignment.Right, VerticalAlignment.Bottom);
                compositeImageMgr.AddState(state, overlayImageKey, imageRect);
            }

            // The plug-in manager binds the composite images to this control, so UpdateState swaps
            // the image it shows.
            OverlayStateImageManager = new OverlayStatePlugInImageManager<NAToggleItemStateFlag>(this, compositeImageMgr);

            // The state is read before subscribing and before IsInitialized is set, so if a step
            // throws the flag stays false and the next OnUpdate retries.
            RefreshProperties();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

            IsInitialized = true;
        }

        #endregion

        #region Properties

        #region UI related properties

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value, () => Header); }
        }

        public string HeaderLargeImageKey
        {
            get { return _headerLargeImageKey; }
            set { SetProperty(ref _headerLargeImageKey, value, () => HeaderLargeImageKey); }
        }

        /// <summary>
        /// Setting true pushes On to the icon, while setting false leaves the icon alone, so the
        /// icon follows whichever option was last turned on.
        /// </summary>
        public bool IsClusteringAllOn
        {
            get { return _isClusteringAllOn; }
            set
            {
                if (!SetProperty(ref _isClusteringAllOn, value, () => IsClusteringAllOn))
                    return;
                if (value)
                    BasicToggleItemStateFlag = NAToggleItemStateFlag.On;
            }
        }

        public bool IsClusteringAllOff
        {
            get { return _isClusteringAllOff; }
            set
            {
                if (!SetProperty(ref _isClusteringAllOff, value, () => IsClusteringAllOff))
                    return;
                if (value)
                    BasicToggleItemStateFlag = NAToggleItemStateFlag.Off;
            }
        }

        private NAToggleItemStateFlag BasicToggleItemStateFlag
        {
            get { return m_basicToggleItemStateFlag; }
            set
            {
                // For example On|ReadOnly becomes On, so the value matches a registered overlay
                // state.
                value &= ~NAToggleItemStateFlag.ReadOnly;
                if (!SetProperty(ref m_basicToggleItemStateFlag, value, () => BasicToggleItemStateFlag))
                    return;
                // Null-conditional because the manager exists only after Initialize.
                OverlayStateImageManager?.UpdateState(value);
            }
        }

        #region Plug-in Image Manager Proto-type

        private OverlayStatePlugInImageManager<NAToggleItemStateFlag> OverlayStateImageManager { get; set; }

        #endregion

        #endregion

        #region Analysis Context (Solver) properties

        /// <summary>
        /// The event can arrive off the UI thread, so the handler re-invokes itself synchronously
        /// on the dispatcher (except in test mode, where it runs in place); only a change of
        /// NAVehicleRoutingProblemProperties triggers a refresh.
        /// </summary>
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }
            switch (e.PropertyName)
            {
                case nameof(NAVehicleRoutingProblemProperties):
                    RefreshProperties();
                    break;
            }
        }

        #endregion

        #region CustomControl Overrides

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!IsInitialized)
                Initialize();
        }

        protected override void OnDropDownOpened()
        {
            if (!IsInitialized)
                Initialize();
            RefreshProperties();
        }

        /// <summary>
        /// Closing commits the selection to the solver.
        /// </summary>
        protected override void OnDropDownClosed()
        {
            if (IsInitialized)
                ApplyClusteringToggleOptionState();
        }

        #endregion

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
        }

        #endregion

        #region Public and internal methods

        /// <summary>
        /// Returns without touching the solver or icon if the solver flag is ReadOnly; otherwise
        /// AllOn maps to On, AllOff to Off and neither to Mixed. For example, with AllOn chosen and
        /// the solver at Off, On is written; the icon is updated even when no write happens, such
        /// as during a solver refresh.
        /// </summary>
        internal void ApplyClusteringToggleOptionState()
        {
            var oldValue = NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.SpatiallyClusterOrdersToggleItemStateFlag;
            if ((oldValue & NAToggleItemStateFlag.ReadOnly) != 0)
                return;

            bool? basicFlag = null;
            if (IsClusteringAllOn)
                basicFlag = true;
            else if (IsClusteringAllOff)
                basicFlag = false;

            var basicProperty = !basicFlag.HasValue ? NAToggleItemStateFlag.Mixed :
                                                      basicFlag.Value ? NAToggleItemStateFlag.On : NAToggleItemStateFlag.Off;
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps &&
                basicProperty != oldValue && basicProperty != oldValue)
            {
                AnalysisContext.SetSolverPropertyNotify(NAPropertyType.VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag, basicProperty);
            }
            BasicToggleItemStateFlag = basicProperty;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// For example, a raw flag of On|ReadOnly gives Enabled false, icon On, AllOn true and
        /// AllOff false, while Mixed leaves both options false.
        /// </summary>
        private void RefreshProperties()
        {
            var rawState = NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.SpatiallyClusterOrdersToggleItemStateFlag;
            var isEnabled = (rawState & NAToggleItemStateFlag.ReadOnly) == 0;
            NAToggleItemStateFlag? allState = rawState & ~NAToggleItemStateFlag.ReadOnly;
            bool? clusterAll = allState switch
            {
                NAToggleItemStateFlag.Off => false,
                NAToggleItemStateFlag.On => true,
                _ => null,
            };

            Enabled = isEnabled;
            BasicToggleItemStateFlag = (NAToggleItemStateFlag)allState;
            IsClusteringAllOn = clusterAll == true;
            IsClusteringAllOff = clusterAll == false;
        }

        #endregion
    }
}
