/*
 * Base for ribbon drop-downs that pick a penalty factor level (High, Medium, Low or a custom
 * value) for one vehicle routing solver property, named by the PropertyType given to the
 * constructor. A derived class supplies the current number through QueryPenaltyFactorValue, and
 * RefreshPenaltyFactor maps it to a type, rebuilds the candidate list and its collection view, and
 * sets the icon adornment. While the drop-down is open, moving the view's current item previews
 * the choice on the icon. On close ApplyPenaltyFactor converts a changed choice to a value and
 * writes it to the solver, or reloads the display. Initialize runs lazily and subscribes to the
 * shared analysis context, and Dispose removes that subscription.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem
{
    public abstract class DropDownOfPenaltyFactorTypesViewModelBase : CustomControl, IDisposable
    {
        internal DropDownOfPenaltyFactorTypesViewModelBase(NAPropertyType propertyType)
        {
            base.Enabled = true;

            this.PropertyType = propertyType;
            // Starts with the helper's marker for no custom value until a custom solver value is
            // loaded.
            this.CustomValue = PenaltyFactorTypeHelper.UninitializedCustomValue;
        }

        /// <summary>
        /// Runs Dispose when no explicit call happened; the IsDisposed check keeps it to one run.
        /// </summary>
        ~DropDownOfPenaltyFactorTypesViewModelBase()
        {
            if (!this.IsDisposed)
                Dispose();
        }

        /// <summary>
        /// Sets IsDisposed first so repeated calls do nothing, and unsubscribes only if Initialize
        /// had subscribed.
        /// </summary>
        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                this.IsDisposed = true;
                if (this.IsInitialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= this.AnalysisContext_PropertyChanged;
                    this.IsInitialized = false;
                }
            }
        }

        /// <summary>
        /// Returns at once when already initialized, so OnUpdate and OnDropDownOpened can both call
        /// it. The image manager exists before RefreshPenaltyFactor runs, so the first load already
        /// sets the icon. Subscribing and IsInitialized come last, and Dispose uses that flag to
        /// unsubscribe.
        /// </summary>
        internal void Initialize()
        {
            #region Namespaces
            //System
            //System.Collections.Generic
            //System.Linq.Enumerable
            //System.Windows
            //System.Windows.Media
            //ArcGIS.Desktop.Framework.Contracts
            //ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.OverlayStateSizedImageManager`1
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAPropertyType
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorType
            #endregion Namespaces

            if (this.IsInitialized)
                return;


            // The adornments are drawn over the control's large image.
            var overlayStateSmallImageManager = new OverlayStateSizedImageManager<PenaltyFactorType>((this.LargeImage as ImageSource), true);
            // Registers High, Medium and Low only, so Custom and Undefined get no adornment here;
            // a group without a positive ImageSize is skipped.
            foreach (var itemKeyGroup in new[] { this.StateImagesHighKeyGroup, this.StateImagesMediumKeyGroup, this.StateImagesLowKeyGroup })
            {
                if (itemKeyGroup.ImageSize > 0)
                {
                    // For High this gives "GenericHighLevelAdornment13".
                    var stateImageResourceKey = string.Format("{0}{1}", itemKeyGroup.ImageKey, itemKeyGroup.ImageSize);
                    // A 13-pixel box at the bottom right corner of the image with no margin.
                    var stateImageRect = overlayStateSmallImageManager.QueryOverlayImageRect(itemKeyGroup.ImageSize, HorizontalAlignment.Right, VerticalAlignment.Bottom, new Thickness(0.0));
                    overlayStateSmallImageManager.AddState(itemKeyGroup.ItemState, stateImageResourceKey, stateImageRect);
                }
            }

            this.OverlayStateImageManager = new OverlayStatePlugInImageManager<PenaltyFactorType>(this, overlayStateSmallImageManager, null);
            this.RefreshPenaltyFactor();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += this.AnalysisContext_PropertyChanged;
            this.IsInitialized = true;
        }

        /// <summary>
        /// Solver property that ApplyPenaltyFactor writes the chosen value to.
        /// </summary>
        internal NAPropertyType PropertyType { get; }

        /// <summary>
        /// Type currently applied in the solver, as last loaded by RefreshPenaltyFactor; a change
        /// moves the icon adornment to it once the image manager exists.
        /// </summary>
        public PenaltyFactorType PenaltyFactorType
        {
            get { return this._penaltyFactorType; }
            set
            {
                if (this.SetProperty(ref this._penaltyFactorType, value, () => PenaltyFactorType))
                {
                    if (OverlayStateImageManager != null)
                        this.OverlayStateImageManager.UpdateState(value);
                }
            }
        }
        private PenaltyFactorType _penaltyFactorType;

        /// <summary>
        /// Rebuilt on each refresh from High, Medium and Low, with the current type put first when
        /// it is not among them.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PenaltyFactorType> CandidatePenaltyFactorTypes
        {
            get { return this._candidatePenaltyFactorTypes; }
            set { this.SetProperty(ref this._candidatePenaltyFactorTypes, value, () => CandidatePenaltyFactorTypes); }
        }
        private System.Collections.ObjectModel.ObservableCollection<PenaltyFactorType> _candidatePenaltyFactorTypes;

        /// <summary>
        /// View over CandidatePenaltyFactorTypes whose current item is the pending choice; it is
        /// replaced on each refresh and cleared by ApplyPenaltyFactor.
        /// </summary>
        public System.ComponentModel.ICollectionView CandidatePenaltyFactorTypeItemsView
        {
            get { return this._candidatePenaltyFactorTypeItemsView; }
            set { this.SetProperty(ref this._candidatePenaltyFactorTypeItemsView, value, () => CandidatePenaltyFactorTypeItemsView); }
        }
        private System.ComponentModel.ICollectionView _candidatePenaltyFactorTypeItemsView;

        public string Header
        {
            get { return this._header; }
            set { this.SetProperty(ref this._header, value, () => Header); }
        }
        private string _header;

        public string HeaderLargeImageKey
        {
            get { return this._headerLargeImageKey; }
            set { this.SetProperty(ref this._headerLargeImageKey, value, () => HeaderLargeImageKey); }
        }
        private string _headerLargeImageKey;

        public string PenaltyFactorTypeHighExampleImageKey
        {
            get { return this._penaltyFactorTypeHighExampleImageKey; }
            set { this.SetProperty(ref this._penaltyFactorTypeHighExampleImageKey, value, () => PenaltyFactorTypeHighExampleImageKey); }
        }
        private string _penaltyFactorTypeHighExampleImageKey;

        public string PenaltyFactorTypeLowExampleImageKey
        {
            get { return this._penaltyFactorTypeLowExampleImageKey; }
            set { this.SetProperty(ref this._penaltyFactorTypeLowExampleImageKey, value, () => PenaltyFactorTypeLowExampleImageKey); }
        }
        private string _penaltyFactorTypeLowExampleImageKey;

        public string Description
        {
            get { return this._description; }
            set { this.SetProperty(ref this._description, value, () => Description); }
        }
        private string _description;

        /// <summary>
        /// Solver value kept when it maps to None or Custom; ApplyPenaltyFactor passes it, with the
        /// chosen type, to ConvertPenaltyFactorTypeToValue.
        /// </summary>
        public double CustomValue
        {
            get { return this._customValue; }
            set { this.SetProperty(ref this._customValue, value, () => CustomValue); }
        }
        private double _customValue;


        #region Name Space Overrides
        // 'Name Space' rather than 'Parent Class' since sub-class 'AnalysisContext' instance exclusively interacted with
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Namespaces
            //ArcGIS.Desktop.Framework.FrameworkApplication
            //System.ComponentModel.PropertyChangedEventArgs
            //System.Windows.Application
            //System.Windows.Threading.DispatcherPriority
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAPropertyType
            #endregion Namespaces

            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke blocks until the handler has run again on the UI thread; in test mode it
                // runs on the calling thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            // Only a change of the whole vehicle routing properties reloads; other context
            // properties are ignored.
            if (e.PropertyName == "NAVehicleRoutingProblemProperties")
                this.RefreshPenaltyFactor();
        }
        #endregion Name Space Overrides

        #region Parent Class Overrides
        /// <summary>
        /// Initializes lazily on framework updates, before the first opening.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!this.IsInitialized)
                this.Initialize();
        }
        #endregion Parent Class Overrides

        #region Parent Class Overrides
        /// <summary>
        /// Reloads on each opening so the list and its current item match the solver's value rather
        /// than a choice left from before.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            if (!this.IsInitialized)
                Initialize();
            this.RefreshPenaltyFactor();
        }
        #endregion Parent Class Overrides

        #region Parent Class Overrides
        /// <summary>
        /// Commits the choice; does nothing before Initialize.
        /// </summary>
        protected override void OnDropDownClosed()
        {
            if (this.IsInitialized)
                this.ApplyPenaltyFactor();
        }
        #endregion Parent Class Overrides

        /// <summary>
        /// Item state, resource key prefix, image size in pixels and a z-index, read by Initialize.
        /// </summary>
        protected (PenaltyFactorType ItemState, string ImageKey, int ImageSize, int ZIndex) StateImagesHighKeyGroup = (PenaltyFactorType.High, "GenericHighLevelAdornment", 13, 8);
        protected (PenaltyFactorType ItemState, string ImageKey, int ImageSize, int ZIndex) StateImagesMediumKeyGroup = (PenaltyFactorType.Medium, "GenericMediumLevelAdornment", 13, 8);
        protected (PenaltyFactorType ItemState, string ImageKey, int ImageSize, int ZIndex) StateImagesLowKeyGroup = (PenaltyFactorType.Low, "GenericLowLevelAdornment", 13, 8);

        public bool IsDisposed
        {
            get { return this._isDisposed; }
            set { this.SetProperty(ref this._isDisposed, value, () => IsDisposed); }
        }
        private bool _isDisposed;

        /// <summary>
        /// Set last in Initialize and cleared in Dispose after unsubscribing, so it also tells
        /// whether the context handler is attached.
        /// </summary>
        public bool IsInitialized
        {
            get { return this._isInitialized; }
            set { this.SetProperty(ref this._isInitialized, value, () => IsInitialized); }
        }
        private bool _isInitialized;

        protected OverlayStatePlugInImageManager<PenaltyFactorType> OverlayStateImageManager { get; set; }

        /// <summary>
        /// Only a current item that differs from the applied type and is not Undefined counts as a
        /// change; it is converted with CustomValue into a number and shown on the icon at once.
        /// The list and view are then dropped whatever the outcome, and a valid value is written to
        /// PropertyType.
        /// </summary>
        protected internal void ApplyPenaltyFactor()
        {
            #region Namespaces
            //System
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorType
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorTypeHelper
            #endregion Namespaces

            var requiresRefresh = false;
            var currentCandidatePenaltyFactorValue = PenaltyFactorTypeHelper.UninitializedCustomValue;
            var currentCandidatePenaltyFactorTypeItem = this.CandidatePenaltyFactorTypeItemsView?.CurrentItem;
            // A null view or a view with no current item counts as no change, and the display is
            // then just reloaded.
            if (currentCandidatePenaltyFactorTypeItem is PenaltyFactorType currentCandidatePenaltyFactorType)
            {
                if (currentCandidatePenaltyFactorType != this.PenaltyFactorType && currentCandidatePenaltyFactorType != PenaltyFactorType.Undefined)
                {
                    requiresRefresh = true;
                    currentCandidatePenaltyFactorValue = PenaltyFactorTypeHelper.ConvertPenaltyFactorTypeToValue(currentCandidatePenaltyFactorType, this.CustomValue);
                    this.OverlayStateImageManager.UpdateState(currentCandidatePenaltyFactorType);
                }
            }

            // Detaches the preview handler before dropping the view, so the old view no longer
            // reaches this object; RefreshPenaltyFactor creates the view during Initialize and on
            // each opening.
            this.CandidatePenaltyFactorTypeItemsView.CurrentChanged -= this.CandidatePenaltyFactorTypeItemsView_CurrentChanged;
            this.CandidatePenaltyFactorTypeItemsView = null;
            this.CandidatePenaltyFactorTypes = null;

            if (requiresRefresh)
            {
                // An invalid converted value is not written; the icon and list then return to the
                // current type.
                var overrideValue = PenaltyFactorTypeHelper.QueryIsValidPenaltyFactorValue(currentCandidatePenaltyFactorValue);
                // The write is also skipped while the context is refreshing solver properties, and
                // then the icon returns to PenaltyFactorType and the list is rebuilt. After a
                // write, the list and view stay null until RefreshPenaltyFactor runs again.
                if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps && overrideValue)
                    AnalysisContext.SetSolverPropertyNotify(this.PropertyType, currentCandidatePenaltyFactorValue);
                else
                {
                    this.OverlayStateImageManager.UpdateState(this.PenaltyFactorType);
                    this.RefreshPenaltyFactor();
                }
            }
            else
            {
                // No change was chosen, so the list and view cleared above are rebuilt from the
                // solver.
                this.RefreshPenaltyFactor();
            }
        }

        /// <summary>
        /// Loads the number from QueryPenaltyFactorValue and derives the displayed type: an invalid
        /// number gives Undefined with no custom value, and a number the helper maps to None or
        /// Custom is shown as Custom with the number kept in CustomValue. It then rebuilds the
        /// candidate list and view and sets CustomValue and PenaltyFactorType, which moves the
        /// icon.
        /// </summary>
        protected internal void RefreshPenaltyFactor()
        {
            #region Namespaces
            //System
            //System.Collections.Generic
            //System.Linq.Enumerable
            //System.Windows.Data
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem.AnalysisContext
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorType
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorTypeHelper
            #endregion Namespaces

            var currentPenaltyFactorValue = this.QueryPenaltyFactorValue();
            var isValidPenaltyFactorValue = PenaltyFactorTypeHelper.QueryIsValidPenaltyFactorValue(currentPenaltyFactorValue);

            var currentPenaltyFactorType = PenaltyFactorType.Undefined;
            var currentCustomValue = PenaltyFactorTypeHelper.UninitializedCustomValue;
            if (isValidPenaltyFactorValue)
            {
                currentPenaltyFactorType = PenaltyFactorTypeHelper.ConvertPenaltyFactorValueToType(currentPenaltyFactorValue);
                // None is folded into Custom, so the list never offers None as its own item.
                if (currentPenaltyFactorType == PenaltyFactorType.None || currentPenaltyFactorType == PenaltyFactorType.Custom)
                {
                    currentCustomValue = currentPenaltyFactorValue;
                    currentPenaltyFactorType = PenaltyFactorType.Custom;
                }
            }

            try
            {
                var penaltyFactorTypes = this.QueryDefaultCandidatePenaltyFactorTypes().ToList();
                // For example, a Custom value gives the list Custom, High, Medium, Low; Undefined
                // is never added, so an invalid value leaves the three defaults.
                if (currentPenaltyFactorType != PenaltyFactorType.Undefined && !penaltyFactorTypes.Contains(currentPenaltyFactorType))
                    penaltyFactorTypes.Insert(0, currentPenaltyFactorType);
                this.CandidatePenaltyFactorTypes = new System.Collections.ObjectModel.ObservableCollection<PenaltyFactorType>(penaltyFactorTypes);

                if (this.CandidatePenaltyFactorTypeItemsView != null)
                    this.CandidatePenaltyFactorTypeItemsView.CurrentChanged -= this.CandidatePenaltyFactorTypeItemsView_CurrentChanged;
                // The old view's handler is removed first so a dropped view cannot change the
                // icon.
                this.CandidatePenaltyFactorTypeItemsView = new CollectionViewSource { Source = this.CandidatePenaltyFactorTypes }.View;
                // For Undefined, which is not in the list, the view ends with no current item.
                this.CandidatePenaltyFactorTypeItemsView.MoveCurrentTo(currentPenaltyFactorType);
                // The handler is attached after positioning, so the initial move is not taken as a
                // preview.
                this.CandidatePenaltyFactorTypeItemsView.CurrentChanged += this.CandidatePenaltyFactorTypeItemsView_CurrentChanged;
            }
            catch (Exception exc)
            {
                // A failure is written to the console and swallowed; CustomValue and
                // PenaltyFactorType are still set below.
                System.Console.WriteLine(exc.Message);
            }

            this.CustomValue = currentCustomValue;
            this.PenaltyFactorType = currentPenaltyFactorType;
        }

        /// <summary>
        /// Previews the newly selected type on the icon while the drop-down is open;
        /// PenaltyFactorType itself is set only by RefreshPenaltyFactor.
        /// </summary>
        private void CandidatePenaltyFactorTypeItemsView_CurrentChanged(object sender, EventArgs e)
        {
            #region Namespaces
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.PenaltyFactorType
            #endregion Namespaces

            var currentPenaltyFactorTypeItem = this.CandidatePenaltyFactorTypeItemsView?.CurrentItem;
            if (currentPenaltyFactorTypeItem is PenaltyFactorType currentPenaltyFactorType)
            {
                OverlayStateImageManager.UpdateState(currentPenaltyFactorType);
            }
        }


        /// <summary>
        /// Returns a new array on each call, which RefreshPenaltyFactor copies into a list before
        /// inserting.
        /// </summary>
        private PenaltyFactorType[] QueryDefaultCandidatePenaltyFactorTypes()
        {
            return new[] { PenaltyFactorType.High, PenaltyFactorType.Medium, PenaltyFactorType.Low };
        }

        /// <summary>
        /// Derived classes return the solver's current number for their property; it is read on
        /// every refresh.
        /// </summary>
        protected abstract double QueryPenaltyFactorValue();
    }
}
