/*
 * Shows a ribbon drop-down whose two options, clustering all on or all off, mirror the vehicle
 * routing solver's spatial-cluster-orders flag, and whose icon carries an enable or disable
 * adornment for the current state. Initialize runs lazily on the first update or opening, builds
 * the overlay image manager, loads the flag through RefreshProperties and subscribes to the shared
 * analysis context. Context changes and each opening reload the flag, and closing the drop-down
 * turns the two booleans back into a flag and writes it to the solver when it differs. Dispose and
 * the finalizer drop the context subscription.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem
{
    public sealed class DropDownOfClusterOptionsViewModel : CustomControl, IDisposable
    {
        internal DropDownOfClusterOptionsViewModel()
        {
            base.Enabled = true;

            this.Header = Properties.Resources.SpatiallyClusterOrdersToggleItemStateFlags_Header;
            this.HeaderLargeImageKey = "NetworkAnalystSpatialClusterVRP32";
        }

        /// <summary>
        /// Runs Dispose when no explicit call happened; the IsDisposed check keeps the work to one
        /// run.
        /// </summary>
        ~DropDownOfClusterOptionsViewModel()
        {
            if (!this.IsDisposed)
                Dispose();
        }

        /// <summary>
        /// Marks the object disposed first, so later calls and the finalizer do nothing, and
        /// removes the context handler only when Initialize had added it.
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
        /// it. The image manager is made before RefreshProperties, so the first flag load already
        /// updates the icon. The handler is added last, together with IsInitialized, which Dispose
        /// relies on to unsubscribe.
        /// </summary>
        internal void Initialize()
        {
            #region Namespaces
            //System
            //System.Collections.Generic
            //System.Linq.Enumerable
            //System.Windows
            //System.Windows.Media
            //ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.OverlayStateSizedImageManager`1
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAToggleItemStateFlag
            #endregion Namespaces

            if (this.IsInitialized)
                return;

            // The adornments are drawn over the control's large image.
            var overlayStateSmallImageManager = new OverlayStateSizedImageManager<NAToggleItemStateFlag>((this.LargeImage as ImageSource), true);
            var overlayStateLargeImageManager = new OverlayStateSizedImageManager<NAToggleItemStateFlag>((this.SmallImage as ImageSource), false);
            // Registers the Off group and then the On group; a group with an ImageSize of zero or
            // less is skipped and gets no adornment.
            foreach (var itemKeyGroup in new[] { this.StateImagesOffKeyGroup, this.StateImagesOnKeyGroup })
            {
                if (itemKeyGroup.ImageSize > 0)
                {
                    // For the On group this gives "GenericEnableAdornment16".
                    var stateImageResourceKey = string.Format("{0}{1}", itemKeyGroup.ImageKey, itemKeyGroup.ImageSize);
                    // Places a box of ImageSize pixels, here 16, at the bottom right corner of the
                    // image with no margin.
                    var stateImageRect = overlayStateSmallImageManager.QueryOverlayImageRect(itemKeyGroup.ImageSize, HorizontalAlignment.Right, VerticalAlignment.Bottom, new Thickness(0.0));
                    overlayStateSmallImageManager.AddState(itemKeyGroup.ItemState, stateImageResourceKey, stateImageRect);
                }
            }

            // Until this is set, BasicToggleItemStateFlag changes do not touch the icon.
            this.OverlayStateImageManager = new OverlayStatePlugInImageManager<NAToggleItemStateFlag>(this, overlayStateSmallImageManager, null);
            this.RefreshProperties();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += this.AnalysisContext_PropertyChanged;
            this.IsInitialized = true;
        }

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

        /// <summary>
        /// Checking this option turns the stored flag to On; unchecking it leaves the flag alone,
        /// and ApplyClusteringToggleOptionState works out the final state when the drop-down
        /// closes.
        /// </summary>
        public bool IsClusteringAllOn
        {
            get { return this._isClusteringAllOn; }
            set
            {
                if (this.SetProperty(ref this._isClusteringAllOn, value, () => IsClusteringAllOn))
                {
                    if (value)
                        this.BasicToggleItemStateFlag = NAToggleItemStateFlag.On;
                }
            }
        }
        private bool _isClusteringAllOn;

        /// <summary>
        /// Mirrors IsClusteringAllOn: checking sets the flag to Off, and unchecking changes
        /// nothing.
        /// </summary>
        public bool IsClusteringAllOff
        {
            get { return this._isClusteringAllOff; }
            set
            {
                if (this.SetProperty(ref this._isClusteringAllOff, value, () => IsClusteringAllOff))
                {
                    if (value)
                        this.BasicToggleItemStateFlag = NAToggleItemStateFlag.Off;
                }
            }
        }
        private bool _isClusteringAllOff;

        /// <summary>
        /// State shown by the icon adornment; the overlay is updated only when SetProperty reports
        /// a change.
        /// </summary>
        private NAToggleItemStateFlag BasicToggleItemStateFlag
        {
            get { return this.m_basicToggleItemStateFlag; }
            set
            {
                // Drops the ReadOnly bit, so a read-only On is stored and shown as On; read-only
                // shows through Enabled instead.
                value &= (~NAToggleItemStateFlag.ReadOnly);
                if (this.SetProperty(ref this.m_basicToggleItemStateFlag, value, () => BasicToggleItemStateFlag))
                {
                    if (this.OverlayStateImageManager != null)
                        this.OverlayStateImageManager.UpdateState(value);
                }
            }
        }
        private NAToggleItemStateFlag m_basicToggleItemStateFlag;

        private OverlayStatePlugInImageManager<NAToggleItemStateFlag> OverlayStateImageManager { get; set; }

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
                // Invoke blocks until the handler has run again on the UI thread, where the
                // CheckAccess test passes; in test mode the handler runs on the calling thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            // Only a change of the whole vehicle routing properties reloads the flag; other
            // context properties are ignored.
            if (e.PropertyName == "NAVehicleRoutingProblemProperties")
                this.RefreshProperties();
        }
        #endregion Name Space Overrides

        #region Parent Class Overrides
        /// <summary>
        /// The framework calls this on updates, so the control initializes itself even before it is
        /// first opened.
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
        /// Reloads on each opening so the options show the solver's current flag, not choices left
        /// from an earlier opening.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            if (!this.IsInitialized)
                Initialize();
            this.RefreshProperties();
        }
        #endregion Parent Class Overrides

        #region Parent Class Overrides
        /// <summary>
        /// Closing commits the options; before Initialize there is nothing to commit.
        /// </summary>
        protected override void OnDropDownClosed()
        {
            if (this.IsInitialized)
                this.ApplyClusteringToggleOptionState();
        }
        #endregion


        /// <summary>
        /// Item state, resource key prefix, image size in pixels and a z-index, read by Initialize;
        /// the size is appended to the prefix to form the resource key.
        /// </summary>
        private (NAToggleItemStateFlag ItemState, string ImageKey, int ImageSize, int ZIndex) StateImagesOnKeyGroup = (NAToggleItemStateFlag.On, "GenericEnableAdornment", 16, 10);
        private (NAToggleItemStateFlag ItemState, string ImageKey, int ImageSize, int ZIndex) StateImagesOffKeyGroup = (NAToggleItemStateFlag.Off, "GenericDisableAdornment", 16, 10);


        public bool IsDisposed
        {
            get { return this._isDisposed; }
            set { this.SetProperty(ref this._isDisposed, value, () => IsDisposed); }
        }
        private bool _isDisposed;

        /// <summary>
        /// Set by Initialize after subscribing and cleared by Dispose after unsubscribing, so it
        /// also tells whether the context handler is attached.
        /// </summary>
        public bool IsInitialized
        {
            get { return this._isInitialized; }
            set { this.SetProperty(ref this._isInitialized, value, () => IsInitialized); }
        }
        private bool _isInitialized;

        /// <summary>
        /// Turns the two option booleans into a flag: AllOn gives On, else AllOff gives Off, and
        /// neither gives Mixed, so AllOn wins if both are set. For example, a solver flag of Off
        /// with AllOn checked gives On, which differs and is written. The write is skipped while
        /// the context is refreshing solver properties or when nothing changed.
        /// </summary>
        internal void ApplyClusteringToggleOptionState()
        {
            #region Namespaces
            //System
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAPropertyType
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAToggleItemStateFlag
            #endregion Namespaces

            var originalBackingItemX = NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.SpatiallyClusterOrdersToggleItemStateFlag;
            // A read-only flag is never overwritten; the options and icon are left as they are.
            if ((originalBackingItemX & NAToggleItemStateFlag.ReadOnly) != 0)
                return;

            var newBackingItemX = NAToggleItemStateFlag.Undefined;
            bool? toggleAllOn = default;

            if (this.IsClusteringAllOn)
            {
                toggleAllOn = true;
            }
            else if (this.IsClusteringAllOff)
            {
                toggleAllOn = false;
            }

            if (!toggleAllOn.HasValue)
                newBackingItemX = NAToggleItemStateFlag.Mixed;
            else
                newBackingItemX = toggleAllOn.Value ? NAToggleItemStateFlag.On : NAToggleItemStateFlag.Off;

            // Verify we are not in 'resetting options' mode AND value different from the starting value of this instance
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps && newBackingItemX != originalBackingItemX)
                AnalysisContext.SetSolverPropertyNotify(NAPropertyType.VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag, newBackingItemX);

            // Runs even when nothing was written, so the icon follows the options just chosen.
            this.BasicToggleItemStateFlag = newBackingItemX;
        }



        /// <summary>
        /// Reads the solver flag and spreads it over the control: Enabled from the ReadOnly bit,
        /// the icon state from the rest, and the two options from On or Off. For On with ReadOnly
        /// set, the control is disabled, the icon shows On, AllOn is true and AllOff false; Mixed
        /// and Undefined clear both options.
        /// </summary>
        private void RefreshProperties()
        {
            #region Namespaces
            //ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NAToggleItemStateFlag
            #endregion Namespaces

            var backingItemX = NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties.SpatiallyClusterOrdersToggleItemStateFlag;
            var currentEnableState = (backingItemX & NAToggleItemStateFlag.ReadOnly) == 0;
            var currentItemState = backingItemX & (~NAToggleItemStateFlag.ReadOnly);
            bool? toggleAllOn = default;
            switch (currentItemState)
            {
                case NAToggleItemStateFlag.Off:
                    toggleAllOn = false;
                    break;
                case NAToggleItemStateFlag.On:
                    toggleAllOn = true;
                    break;
                case NAToggleItemStateFlag.Undefined:
                case NAToggleItemStateFlag.Mixed:
                default:
                    toggleAllOn = default;
                    break;
            }

            this.Enabled = currentEnableState;
            // Set before the two options; setting AllOn or AllOff to true then writes the same On
            // or Off again, which SetProperty sees as no change.
            this.BasicToggleItemStateFlag = currentItemState;
            this.IsClusteringAllOn = (toggleAllOn == true);
            this.IsClusteringAllOff = (toggleAllOn == false);
        }
    }
}
