/*
 * Base for ribbon drop-downs that choose a penalty factor level (High, Medium, Low or a custom
 * number) for the one solver property named by PropertyType. A subclass supplies the current
 * number through QueryPenaltyFactorValue, and RefreshPenaltyFactor turns it into a type, builds
 * the candidate list and a collection view whose current item is that type. Moving the view's
 * current item previews the overlay icon, and closing the drop-down runs ApplyPenaltyFactor, which
 * converts the selection back to a number, writes it to the solver and drops the list. Initialize
 * builds the overlays and subscribes to solver changes, and Dispose unsubscribes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using NAToggleItemStateFlag = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorType;

using AGC = ArcGIS.Core;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting.VehicleRoutingProblem
{
    internal abstract class DropDownOfPenaltyFactorTypesViewModelBase : CustomControl, IDisposable
    {
        private bool _disposed;
        private PenaltyFactorType _penaltyFactorType;
        private ObservableCollection<PenaltyFactorType> _candidatePenaltyFactorTypes;
        private ICollectionView _candidatePenaltyFactorTypeItemsView;
        private string _header;
        private string _headerLargeImageKey;
        private string _penaltyFactorTypeHighExampleImageKey;
        private string _penaltyFactorTypeLowExampleImageKey;
        private string _description;
        /// <summary>
        /// Holds the raw factor only when the type is Custom; otherwise it holds the helper's
        /// uninitialized marker.
        /// </summary>
        private double _customValue;
        private bool _isInitialized;

        #region Abstract Method Prototypes

        /// <summary>
        /// Returns the solver's number for this property; when the helper rejects the number, the
        /// type becomes Undefined.
        /// </summary>
        protected abstract double QueryPenaltyFactorValue();

        #endregion

        #region State image definitions

        /// <summary>
        /// Only the three levels get overlays, each 13 pixels, so Custom and Undefined have no
        /// adornment of their own.
        /// </summary>
        protected (PenaltyFactorType State, string ImageKey, int Size, int OverlayDim) StateImagesHighKeyGroup =
            (PenaltyFactorType.High, "GenericHighLevelAdornment", 13, 8);
        protected (PenaltyFactorType State, string ImageKey, int Size, int OverlayDim) StateImagesMediumKeyGroup =
            (PenaltyFactorType.Medium, "GenericMediumLevelAdornment", 13, 8);
        protected (PenaltyFactorType State, string ImageKey, int Size, int OverlayDim) StateImagesLowKeyGroup =
            (PenaltyFactorType.Low, "GenericLowLevelAdornment", 13, 8);

        #endregion

        #region Constructor (internal), Destructor, Dispose

        internal DropDownOfPenaltyFactorTypesViewModelBase(NAPropertyType propertyType)
            : base()
        {
            Enabled = true;
            PropertyType = propertyType;
            CustomValue = PenaltyFactorTypeHelper.UninitializedCustomValue;
        }

        ~DropDownOfPenaltyFactorTypesViewModelBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The guard makes repeated calls no-ops, and removing the handler stops the module-level
        /// analysis context from calling a disposed instance.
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

            if (disposing)
                GC.SuppressFinalize(this);
        }

        #endregion

        #region Initialize

        internal void Initialize()
        {
            if (IsInitialized)
                return;

            // The level adornments are layered over the control's large image.
            var compositeImageMgr = new OverlayStateSizedImageManager<NAToggleItemStateFlag>(LargeImage as ImageSource, isLargeSizedImage: true);

            // Each level gets an overlay at the bottom right, and an entry with a size of zero or
            // less is skipped.
            foreach (var (state, imageKey, size, overlayDim) in new[] { StateImagesHighKeyGroup, StateImagesMediumKeyGroup, StateImagesLowKeyGroup })
            {
                if (size <= 0)
                    continue;
                var overlayImageKey = $"{imageKey}{size}";
                var imageRect = compositeImageMgr.QueryOverlayImageRect(size, HorizontalAlignment.Right, VerticalAlignment.Bottom);
                compositeImageMgr.AddState(state, overlayImageKey, imageRect);
            }

            OverlayStateImageManager = new OverlayStatePlugInImageManager<NAToggleItemStateFlag>(this, compositeImageMgr);

            // Runs before subscribing and before IsInitialized is set, so a throw leaves the flag
            // false and the next OnUpdate retries.
            RefreshPenaltyFactor();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

            IsInitialized = true;
        }

        #endregion

        #region Properties

        #region General Properties

        internal NAPropertyType PropertyType { get; }

        #endregion

        #region UI related properties

        /// <summary>
        /// A changed value swaps the overlay icon once the manager exists.
        /// </summary>
        public PenaltyFactorType PenaltyFactorType
        {
            get { return _penaltyFactorType; }
            set
            {
                if (!SetProperty(ref _penaltyFactorType, value, () => PenaltyFactorType))
                    return;
                OverlayStateImageManager?.UpdateState(value);
            }
        }

        /// <summary>
        /// Rebuilt by each refresh and set to null by ApplyPenaltyFactor, so every opening starts
        /// from solver state.
        /// </summary>
        public ObservableCollection<PenaltyFactorType> CandidatePenaltyFactorTypes
        {
            get { return _candidatePenaltyFactorTypes; }
            set { SetProperty(ref _candidatePenaltyFactorTypes, value, () => CandidatePenaltyFactorTypes); }
        }

        public ICollectionView CandidatePenaltyFactorTypeItemsView
        {
            get { return _candidatePenaltyFactorTypeItemsView; }
            set { SetProperty(ref _candidatePenaltyFactorTypeItemsView, value, () => CandidatePenaltyFactorTypeItemsView); }
        }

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

        public string PenaltyFactorTypeHighExampleImageKey
        {
            get { return _penaltyFactorTypeHighExampleImageKey; }
            set { SetProperty(ref _penaltyFactorTypeHighExampleImageKey, value, () => PenaltyFactorTypeHighExampleImageKey); }
        }

        public string PenaltyFactorTypeLowExampleImageKey
        {
            get { return _penaltyFactorTypeLowExampleImageKey; }
            set { SetProperty(ref _penaltyFactorTypeLowExampleImageKey, value, () => PenaltyFactorTypeLowExampleImageKey); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }

        public double CustomValue
        {
            get { return _customValue; }
            set { SetProperty(ref _customValue, value, () => CustomValue); }
        }

        #region Plug-in Image Manager Proto-type

        protected OverlayStatePlugInImageManager<NAToggleItemStateFlag> OverlayStateImageManager { get; set; }

        #endregion

        #endregion

        #region Analysis Context (Solver) properties

        /// <summary>
        /// May be raised off the UI thread, so the handler re-invokes itself synchronously on the
        /// dispatcher (except in test mode); only a change of NAVehicleRoutingProblemProperties
        /// refreshes.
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
                    RefreshPenaltyFactor();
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

        /// <summary>
        /// Rebuilding the list here makes the opened list reflect the solver even if the last close
        /// cleared it.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            if (!IsInitialized)
                Initialize();
            RefreshPenaltyFactor();
        }

        protected override void OnDropDownClosed()
        {
            if (IsInitialized)
                ApplyPenaltyFactor();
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
        /// A change counts only when the view's current item is a type other than the present one
        /// and not Undefined. The conversion uses CustomValue, so a Custom pick keeps the present
        /// raw number. For example, with Medium shown and High picked, the value for High is
        /// written to the solver.
        /// </summary>
        protected internal void ApplyPenaltyFactor()
        {
            bool applyChange = false;
            double penaltyFactor = PenaltyFactorTypeHelper.UninitializedCustomValue;
            {
                object currentItem = CandidatePenaltyFactorTypeItemsView?.CurrentItem ?? null;
                if (currentItem is PenaltyFactorType selectedType && selectedType != PenaltyFactorType && selectedType != PenaltyFactorType.Undefined) {
                    applyChange = true;
                    penaltyFactor = PenaltyFactorTypeHelper.ConvertPenaltyFactorTypeToValue(selectedType, CustomValue);
                    OverlayStateImageManager.UpdateState(selectedType);
                }
            }

            // The handler is detached before the view is dropped, so a discarded view cannot drive
            // the icon.
            CandidatePenaltyFactorTypeItemsView.CurrentChanged -= CandidatePenaltyFactorTypeItemsView_CurrentChanged;
            CandidatePenaltyFactorTypeItemsView = null;
            CandidatePenaltyFactorTypes = null;

            if (applyChange) {
                // Invalid converted values, and any write during a solver refresh, are dropped; the
                // icon and list then return to the current type.
                bool isValid = PenaltyFactorTypeHelper.QueryIsValidPenaltyFactorValue(penaltyFactor);
                if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps && isValid) {
                    AnalysisContext.SetSolverPropertyNotify(PropertyType, penaltyFactor);
                } else {
                    OverlayStateImageManager.UpdateState(PenaltyFactorType);
                    RefreshPenaltyFactor();
                }
            } else {
                // With no change, refreshing rebuilds the list that was just cleared and restores
                // the icon.
                RefreshPenaltyFactor();
            }
        }

        /// <summary>
        /// For example, a number that maps to Medium gives the list High, Medium, Low with Medium
        /// current. A valid number matching no level becomes Custom, keeps the number in
        /// CustomValue and gives the list Custom, High, Medium, Low. An invalid number gives
        /// Undefined, and no item is current.
        /// </summary>
        protected internal void RefreshPenaltyFactor()
        {
            var penaltyFactor = QueryPenaltyFactorValue();
            bool useFactor = PenaltyFactorTypeHelper.QueryIsValidPenaltyFactorValue(penaltyFactor);
            PenaltyFactorType currentPenaltyFactorType = PenaltyFactorType.Undefined;
            double customValue = PenaltyFactorTypeHelper.UninitializedCustomValue;
            if (useFactor) {
                currentPenaltyFactorType = PenaltyFactorTypeHelper.ConvertPenaltyFactorValueToType(penaltyFactor);
                // A valid number that converts to no level is still kept as Custom.
                if (currentPenaltyFactorType == PenaltyFactorType.Undefined || currentPenaltyFactorType == PenaltyFactorType.Custom) {
                    customValue = penaltyFactor;
                    currentPenaltyFactorType = PenaltyFactorType.Custom;
                }
            }

            try
            {
                var candidateTypes = QueryDefaultCandidatePenaltyFactorTypes().ToList();
                // Inserted at the front only when absent, so the list has no duplicates.
                if (currentPenaltyFactorType != PenaltyFactorType.Undefined && !candidateTypes.Contains(currentPenaltyFactorType))
                    candidateTypes.Insert(0, currentPenaltyFactorType);
                CandidatePenaltyFactorTypes = new ObservableCollection<PenaltyFactorType>(candidateTypes);

                if (CandidatePenaltyFactorTypeItemsView != null)
                {
                    // The handler is detached from the old view before the view is replaced, so
                    // the discarded view keeps no subscription.
                    CandidatePenaltyFactorTypeItemsView.CurrentChanged -= CandidatePenaltyFactorTypeItemsView_CurrentChanged;
                }
                CandidatePenaltyFactorTypeItemsView = new CollectionViewSource() { Source = CandidatePenaltyFactorTypes }.View;
                CandidatePenaltyFactorTypeItemsView.MoveCurrentTo(currentPenaltyFactorType);
                // Subscribing after MoveCurrentTo keeps the initial positioning from firing the
                // preview handler.
                CandidatePenaltyFactorTypeItemsView.CurrentChanged += CandidatePenaltyFactorTypeItemsView_CurrentChanged;
            }
            catch (Exception ex)
            {
                // A failure while building the list is only written to the console; the type and
                // custom value below are still set.
                Console.WriteLine(ex.Message);
            }
            CustomValue = customValue;
            // Set last, so its setter moves the icon to the type read from the solver.
            PenaltyFactorType = currentPenaltyFactorType;
        }

        /// <summary>
        /// Only previews the icon for the highlighted item; the solver is written only when the
        /// drop-down closes.
        /// </summary>
        private void CandidatePenaltyFactorTypeItemsView_CurrentChanged(object sender, EventArgs e)
        {
            object currentItem = CandidatePenaltyFactorTypeItemsView?.CurrentItem ?? null;
            if (currentItem is PenaltyFactorType selectedType) {
                OverlayStateImageManager.UpdateState(selectedType);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// A new array is returned each call, in the order High, Medium, Low; Custom enters the
        /// list only through RefreshPenaltyFactor.
        /// </summary>
        private PenaltyFactorType[] QueryDefaultCandidatePenaltyFactorTypes()
            => new PenaltyFactorType[] {
                PenaltyFactorType.High,
                PenaltyFactorType.Medium,
                PenaltyFactorType.Low,
            };

        #endregion
    }
}
