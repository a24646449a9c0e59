using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
    /// <summary>
    /// View model and dock pane contents provider for one context layer; ownership of incoming
    /// events is decided by comparing layer URIs against that layer.
    /// </summary>
    internal sealed class NetworkAnalystLayerSymbologyContentProvider : ViewModelBase, IDockPaneContentsProvider
    {
        //  Fields

        private Layer _contextLayer;

        private string _name = string.Empty;
        //      NOTE: Name = caption of the 'Active layer' group (which isn't used in this symbology provider. 

        private string _captionOverride = string.Empty;
        //      NOTE: CaptionOverride = caption for the pane's contents

        private DataTemplate _contentPropertiesView;

        /// <summary>
        /// Apply, Cancel and Learn More commands are created in the constructor and disconnected
        /// only by the Dispose(bool) path with garbageCollector false.
        /// </summary>
        private RelayCommand _applyCmd;
        private RelayCommand _cancelCmd;
        private RelayCommand _showLearnMoreHelpTopicCmd;

        /// <summary>
        /// Set false at the start of every InitializeSymbologyContent and true only when that load
        /// finishes with no error; Apply returns immediately while it is false.
        /// </summary>
        private bool _initialized = false;
        private bool _loading = false;
        /// <summary>
        /// Not set independently: it is recomputed whenever Initialized changes and when
        /// connection, definition or broken hints arrive for the context layer.
        /// </summary>
        private bool _isValidContext = false;

        #region Events

        /// <summary>
        /// Subscription tokens are non-null only while subscribed; ManageSubscriptions(false)
        /// checks and clears each one, so repeated unsubscribing is harmless.
        /// </summary>
        private SubscriptionToken _legendClassChangedToken = null;
        private SubscriptionToken _naSharedSymbologySubRenderersUpdatedToken = null;
        private SubscriptionToken _mapMemberPropertiesChangedToken = null;

        #endregion

        #region Apply UI - Support Fields

        /// <summary>
        /// Filled once in the constructor with the localized solve type name of a network analysis
        /// layer; stays empty for any other layer.
        /// </summary>
        private string _sharedSymbologyHeader = string.Empty;

        /// <summary>
        /// Starts as ResetSymbology, and InitializeSymbologyContent forces it back to
        /// ResetSymbology whenever the selected mode is not supported for the loaded layer.
        /// </summary>
        private NASharedSymbologyUpdateModeType _currentSharedSymbologyUpdateModeType = NASharedSymbologyUpdateModeType.ResetSymbology;

        /// <summary>
        /// The constructor sets this to true, and nothing else in this class assigns it.
        /// </summary>
        private bool _supportsOnlyFixedDefaultColorRamps = true;

        /// <summary>
        /// Set during loading to whether the solve type's default dynamic symbology mode is
        /// OneToMany.
        /// </summary>
        private bool _supportsOneToManyRenderersConfiguration = false;

        // dynamically set per analysis type...

        private bool _supportsDefaultLabelClassCollections = false;

        /// <summary>
        /// The two color usage choices offered in reset mode: one representative color, or a ramp
        /// rotated across many sub-renderers.
        /// </summary>
        private ObservableCollection<NASharedSymbologyColorUsageType> _sharedSymbologyColorUsageTypes = new ObservableCollection<NASharedSymbologyColorUsageType>
        {
            NASharedSymbologyColorUsageType.SingleRepresentativeColor, 
            NASharedSymbologyColorUsageType.OneToManyColorRotation 
        };

        /// <summary>
        /// Loaded from the layer's applied mode: OneToMany maps to OneToManyColorRotation, and any
        /// other mode maps to SingleRepresentativeColor.
        /// </summary>
        private NASharedSymbologyColorUsageType _currentColorUsageTypeOfResetMode = NASharedSymbologyColorUsageType.SingleRepresentativeColor;

        // Generalize these to be the selected source of representative vs. start color

        private CIMColor _currentColor = null;

        /// <summary>
        /// Holds the ramp together with its XML; in OneToMany mode that XML is sent back unchanged
        /// as SolverColorRampXML on apply.
        /// </summary>
        private ColorRampItem _currentColorRampItem = null;

        /// <summary>
        /// Only the qualitative category is offered for ramp filtering.
        /// </summary>
        private ObservableCollection<string> _colorRampFilterCategories = new ObservableCollection<string>
        {
            LocalResources.NetworkAnalystLayerRendererRes.ColorRampQualitative
        };

        /// <summary>
        /// Starts at 4 classes; only the setter changes it.
        /// </summary>
        private int _colorRampNumberOfClasses = 4;

        #endregion

        #region Constructor

        /// <summary>
        /// Accepts any layer, but the header and most behavior need a NetworkAnalystLayer;
        /// subscriptions start here, so events can arrive before Initialize has loaded anything.
        /// </summary>
        public NetworkAnalystLayerSymbologyContentProvider(Layer layer)
        {
            Disposed = false;
            IsActiveContentProvider = false; // tracks if provider is active through visibility changed/dockpane provider notifications

            // NA Shared Symbology static hints..

            NetworkAnalystLayer naLayer = layer as NetworkAnalystLayer;
            if (naLayer != null)
            {
                // The localized solve type name is inserted into a one-argument format string to
                // build the pane header.
                string solveTypeDesc = NASolveTypeConverter.SolveTypeToLocalizedName(naLayer.SolveType);
                string sharedSymbologyHeader = string.Format(LocalResources.NetworkAnalystLayerRendererRes.NASharedSymbologyPane_Header_Format1ArgAnalysisType, solveTypeDesc);
                SharedSymbologyHeader = sharedSymbologyHeader;
            }

            //	Layer

            _contextLayer = layer;
            // Subscribing before the view is loaded means legend or symbology events for this
            // layer can arrive during construction.
            ManageSubscriptions(true);

            // Note: always available - can support Dark/Medium/Light grayscale color rotations

            _supportsOnlyFixedDefaultColorRamps = true;

            // Loads the view's UserControl from the assembly resource by relative pack URI, only
            // so its DataTemplate resource can be taken from it.
            UserControl ui = System.Windows.Application.LoadComponent(new Uri(@"/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/Views/Symbology/NetworkAnalystLayerSymbologyView.xaml", UriKind.Relative)) as UserControl;
            // The template is found by resource key and handed to the dock pane through
            // ContentPropertiesView.
            _contentPropertiesView = ui.FindResource("NetworkAnalystLayerSymbologyContentProviderTemplate") as DataTemplate;

            // Both property sets start as factory-made empty values, so readers see non-null
            // objects before the first load replaces them.
            DefaultNASharedRendererProps = NAStructFactory.NASharedRendererPropertiesFactory();
            AppliedNASharedRendererProps = NAStructFactory.NASharedRendererPropertiesFactory();

            //  Commands
            _applyCmd = new RelayCommand(async () => await Apply(), () => true, true, false);
            // Cancel reloads from the layer, so unapplied edits are dropped.
            _cancelCmd = new RelayCommand(() => Cancel(), () => true, true, false);

            // Opens the fixed help topic; its last two arguments differ from those given to Apply
            // and Cancel.
            _showLearnMoreHelpTopicCmd = new RelayCommand(() => { ShowLearnMoreHelpTopic(); }, () => { return true; }, false, false);
        }

        /// <summary>
        /// Finalizer path: Dispose(true) removes event subscriptions but does not disconnect the
        /// commands.
        /// </summary>
        ~NetworkAnalystLayerSymbologyContentProvider()
        {
            // Because the public Dispose() clears the tokens, a later finalizer call finds nothing
            // left to unsubscribe.
            Dispose(true);
        }

        #endregion

        #region Private Properties - Original Shared Rendered Properties (used for Reset Apply Operation)

        /// <summary>
        /// Solver capabilities for the solve type; their color and ramp serve as fallbacks when the
        /// layer's applied settings carry none.
        /// </summary>
        private NASharedRendererProperties DefaultNASharedRendererProps { get; set; }

        private CIMColor DefaultRepresentativeColor { get; set; }
        private CIMColorRamp DefaultOneToManyColorRamp { get; set; }


        #endregion

        #region Private Properties - Current (Unapplied) Shared Renderer Properties (... for Reset Apply Operation)

        /// <summary>
        /// Configuration read from the layer itself; its color, ramp and mode are preferred over
        /// the defaults when filling the UI.
        /// </summary>
        private NASharedRendererProperties AppliedNASharedRendererProps { get; set; }

        private NASharedSymbologyColorUsageType AppliedColorUsageTypeOfResetMode { get; set; }

        private CIMColor AppliedRepresentativeColor { get; set; }

        private CIMColorRamp AppliedOneToManyColorRamp { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Guards Dispose(bool) so its work runs at most once per instance.
        /// </summary>
        private bool Disposed { get; set; }

        /// <summary>
        /// With garbageCollector true (finalizer) only subscriptions are removed; with false the
        /// three commands are also disconnected, and Disposed is then set.
        /// </summary>
        private void Dispose(bool garbageCollector)
        {
            if (Disposed)
                return;

            ManageSubscriptions(false);

            if (garbageCollector == false)
            {
                if (_applyCmd != null)
                    _applyCmd.Disconnect();

                if (_cancelCmd != null)
                    _cancelCmd.Disconnect();

                if (_showLearnMoreHelpTopicCmd != null)
                    _showLearnMoreHelpTopicCmd.Disconnect();

            }

            Disposed = true;
        }

        //  Commands

        public ICommand ApplyCmd
        {
            get
            {
                return _applyCmd;
            }
        }

        public ICommand CancelCmd
        {
            get
            {
                return _cancelCmd;
            }
        }

        public ICommand LearnMoreCmd
        {
            get
            {
                return _showLearnMoreHelpTopicCmd;
            }
        }


        /// <summary>
        /// Fixed true, so the pane always shows Apply and Cancel.
        /// </summary>
        public bool ShowApplyCancelButtons //  Controls whether Apply and Cancel buttons are visible from the UI
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Fixed true regardless of context.
        /// </summary>
        public bool CanApplySharedSymbology
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Backs the ProviderInitialized property.  True when this instance is ready to use.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return _initialized;
            }
            set
            {
                // Only on an actual change: true runs the full validity check, false forces
                // IsValidContext false without checking the layer.
                if (SetProperty(ref _initialized, value, nameof(Initialized)))
                {
                    IsValidContext = (value == true) && (CheckIsValidContext() == true);
                }
            }
        }
        /// <summary>
        /// Backs the Loading property.  True when this instance is loading initial properties from the context.  Both Loading and Initialized are false when the Provider is 
        /// completely ready for use.
        /// </summary>
        public bool Loading
        {
            get
            {
                return _loading;
            }
            set
            {
                SetProperty(ref _loading, value, nameof(Loading));
            }
        }

        /// <summary>
        /// Back the name of the provider.  The 'active layer' caption of the GUI notifies this value. 
        /// </summary>
        /// <remarks>While this syncs with CaptionOverride, that isn't used.  If set will end up changing CaptionOverride to </remarks>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (SetProperty(ref _name, value, nameof(Name)))
                {
                    // Null or empty clears CaptionOverride; otherwise the caption is the name
                    // inserted into the symbology hyphen format.
                    if (string.IsNullOrEmpty(Name))
                    {
                        CaptionOverride = null;
                    }
                    else
                    {
                        CaptionOverride = string.Format(LocalResources.NetworkAnalystLayerRendererRes.SymbologyHyphenFormat1Arg, Name);
                    }
                }
            }
        }

        public Layer ContextLayer
        {
            get
            {
                return _contextLayer;
            }
        }

        /// <summary>
        /// Null when the context layer is not a NetworkAnalystLayer, which several methods treat as
        /// "nothing to do".
        /// </summary>
        public NetworkAnalystLayer ContextNetworkAnalystLayer
        {
            get
            {
                return _contextLayer as NetworkAnalystLayer;
            }
        }

        public bool IsValidContext
        {
            get
            {
                return _isValidContext;
            }
            set
            {
                SetProperty(ref _isValidContext, value, nameof(IsValidContext));
            }
        }

        #endregion

        #region NA Shared Symbology Options

        public string SharedSymbologyHeader
        {
            get
            {
                return _sharedSymbologyHeader;
            }
            set
            {
                SetProperty(ref _sharedSymbologyHeader, value, nameof(SharedSymbologyHeader));
            }
        }

        public NASharedSymbologyUpdateModeType CurrentSharedSymbologyUpdateModeType
        {
            get
            {
                return _currentSharedSymbologyUpdateModeType;
            }
            set
            {
                SetProperty(ref _currentSharedSymbologyUpdateModeType, value, nameof(CurrentSharedSymbologyUpdateModeType));
            }
        }

        public bool SupportsOnlyFixedDefaultColorRamps
        {
            get
            {
                return _supportsOnlyFixedDefaultColorRamps;
            }
            set
            {
                SetProperty(ref _supportsOnlyFixedDefaultColorRamps, value, nameof(SupportsOnlyFixedDefaultColorRamps));
            }
        }

        public bool SupportsOneToManyRenderersConfiguration
        {
            get
            {
                return _supportsOneToManyRenderersConfiguration;
            }
            set
            {
                SetProperty(ref _supportsOneToManyRenderersConfiguration, value, nameof(SupportsOneToManyRenderersConfiguration));
            }
        }

        public bool SupportsDefaultLabelClassCollections
        {
            get
            {
                return _supportsDefaultLabelClassCollections;
            }
            set
            {
                SetProperty(ref _supportsDefaultLabelClassCollections, value, nameof(SupportsDefaultLabelClassCollections));
            }
        }

        public NASharedSymbologyColorUsageType CurrentColorUsageTypeOfResetMode
        {
            get
            {
                return _currentColorUsageTypeOfResetMode;
            }
            set
            {
                SetProperty(ref _currentColorUsageTypeOfResetMode, value, nameof(CurrentColorUsageTypeOfResetMode));
            }
        }


        public CIMColor CurrentColor
        {
            get
            {
                return _currentColor;
            }
            set
            {
                SetProperty(ref _currentColor, value, nameof(CurrentColor));
            }
        }

        public ColorRampItem CurrentColorRampItem
        {
            get
            {
                return _currentColorRampItem;
            }
            set
            {
                SetProperty(ref _currentColorRampItem, value, nameof(CurrentColorRampItem));
            }
        }

        public ObservableCollection<NASharedSymbologyColorUsageType> ColorUsageTypes
        {
            get
            {
                return _sharedSymbologyColorUsageTypes;
            }
            set
            {
                SetProperty(ref _sharedSymbologyColorUsageTypes, value, nameof(ColorUsageTypes));
            }
        }

        public ObservableCollection<string> ColorRampFilterCategories
        {
            get
            {
                return _colorRampFilterCategories;
            }
            set
            {
                SetProperty(ref _colorRampFilterCategories, value, nameof(ColorRampFilterCategories));
            }
        }

        public int ColorRampNumberOfClasses
        {
            get
            {
                return _colorRampNumberOfClasses;
            }
            set
            {
                SetProperty(ref _colorRampNumberOfClasses, value, nameof(ColorRampNumberOfClasses));
            }
        }

        #endregion

        /// <summary>
        /// Returns the dock pane's active provider only when the pane exists and is enabled, its
        /// contents provider is this type, and that provider's layer has the same URI as the given
        /// layer; otherwise null.
        /// </summary>
        public static NetworkAnalystLayerSymbologyContentProvider QueryContentProvider(Layer layer)
        {
            SymbologyDockPaneContentProvider symbologyDockPaneProvider = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider();
            if (symbologyDockPaneProvider == null || symbologyDockPaneProvider.Enabled == false)
                return null;

            NetworkAnalystLayerSymbologyContentProvider naLayerProvider = symbologyDockPaneProvider.ContentsProvider as NetworkAnalystLayerSymbologyContentProvider;
            if (naLayerProvider == null)
                return null;

            if (naLayerProvider.CheckOwner(layer) == false)
                return null;

            return naLayerProvider;
        }

        /// <summary>
        /// Runs the operation through the dock pane's operation manager; when the pane or its
        /// manager is missing it returns a completed task, so the operation is silently skipped.
        /// </summary>
        public static Task DoOperation(Operation operation)
        {
            SymbologyDockPaneContentProvider symbologyDockPaneProvider = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider();
            if (symbologyDockPaneProvider == null)
                return Task.FromResult(0);
            OperationManager operationMgr = symbologyDockPaneProvider.OperationManager;
            if (operationMgr == null)
                return Task.FromResult(0);

            return operationMgr.DoAsync(operation);
        }

        /// <summary>
        /// Returns the first candidate whose URI equals the context layer's URI; a matching member
        /// that is not a Layer fails a debug assertion and is skipped. Null context or null list
        /// returns null.
        /// </summary>
        public Layer FindOwner(IReadOnlyList<MapMember> candidateMapMembers)
        {
            Layer viewLayer = this._contextLayer;
            if (viewLayer == null)
                return null;
            if (candidateMapMembers == null)
                return null;

            string viewLayerUri = viewLayer.URI;
            foreach (MapMember candidateMapMember in candidateMapMembers)
            {
                string candidateLayerUri = candidateMapMember.URI;
                if (candidateLayerUri != viewLayerUri)
                    continue;

                Layer candidateLayer = candidateMapMember as Layer;
                if (candidateLayer == null)
                {
                    Debug.Assert(false, "Resolved candidate map member is not a layer");
                    continue;
                }

                return candidateLayer;
            }

            return null;
        }

        /// <summary>
        /// Ownership is plain string equality of URIs, so a different Layer object for the same URI
        /// counts as the owner.
        /// </summary>
        public bool CheckOwner(Layer layer)
        {
            Layer viewLayer = this._contextLayer;
            if (viewLayer == null)
                return false;
            if (layer == null)
                return false;

            string viewLayerURI = viewLayer.URI;
            string candidateLayerURI = layer.URI;

            if (viewLayerURI != candidateLayerURI)
                return false;

            return true;
        }

        /// <summary>
        /// Loads everything the pane shows for the layer: capabilities, applied configuration,
        /// colors and ramp. A null layer returns early yet still reaches the finally with no error,
        /// leaving Initialized true.
        /// </summary>
        public async Task InitializeSymbologyContent(NetworkAnalystLayer selectedNetworkAnalystLayer)
        {
            bool hasAnyError = false;

            // Flags are reset first so the UI shows loading and Apply is blocked while awaits are
            // pending.
            Initialized = false;
            IsValidContext = false;
            Loading = true;

            try
            {
                if (selectedNetworkAnalystLayer == null)
                    return;

                // Legend data is loaded on the queued task thread only when not yet loaded, before
                // any renderer settings are read.
                if (selectedNetworkAnalystLayer.LegendStatus == LegendStatus.Unloaded)
                {
                    await QueuedTask.Run(() => selectedNetworkAnalystLayer.LoadLegend());
                }

                NASolveType solveType = selectedNetworkAnalystLayer?.SolveType ?? NASolveType.None;

                // Label class support depends only on the solve type and decides whether
                // SynchronizeSymbology stays selectable.
                bool supportsLabelClassCollections = await NetworkAnalysisTransportationModule.GetSupportsAutoGenerateAnyLabelClassesAsync(
                        solveType, Progressor.None);

                SupportsDefaultLabelClassCollections = supportsLabelClassCollections;

                // Capabilities describe the solver's defaults, not the layer;
                // SupportsOneToManyRenderersConfiguration is taken from them.
                DefaultNASharedRendererProps = await NetworkAnalysisTransportationModule.GetNASharedRendererCapabilitiesAsync(solveType, Progressor.None);
                SupportsOneToManyRenderersConfiguration = (DefaultNASharedRendererProps.DynamicSymbologyMode == NALayerDynamicSymbologyMode.OneToMany);

                // Reads what is actually configured on this layer; it drives the initial color
                // usage choice.
                AppliedNASharedRendererProps = await AnalysisContext.GetNASharedRendererConfigurationAsync(selectedNetworkAnalystLayer, Progressor.None);
                AppliedColorUsageTypeOfResetMode = (AppliedNASharedRendererProps.DynamicSymbologyMode == NALayerDynamicSymbologyMode.OneToMany ? NASharedSymbologyColorUsageType.OneToManyColorRotation : NASharedSymbologyColorUsageType.SingleRepresentativeColor);
                CurrentColorUsageTypeOfResetMode = AppliedColorUsageTypeOfResetMode;

                bool supportsSelection;

                // Keeps the chosen mode only if supported, for example ResetLabelClassCollections
                // with default mode BreakValues gives supportsSelection false and falls back to
                // ResetSymbology.
                switch (CurrentSharedSymbologyUpdateModeType)
                {
                    case NASharedSymbologyUpdateModeType.ResetSymbology:
                        supportsSelection = true; // Always supported
                        break;
                    case NASharedSymbologyUpdateModeType.SynchronizeSymbology:
                        supportsSelection = SupportsDefaultLabelClassCollections;
                        break;
                    case NASharedSymbologyUpdateModeType.ResetLabelClassCollections:
                        supportsSelection = this.SupportsOneToManyRenderersConfiguration;
                        break;
                    default:
                        supportsSelection = false;
                        break;
                }

                if (supportsSelection == false)
                {
                    CurrentSharedSymbologyUpdateModeType = NASharedSymbologyUpdateModeType.ResetSymbology;
                }

                // CIM-ified Symbols (after QueuedTask)

                CIMColor defaultSharedColor = null;
                CIMColor appliedSharedColor = null;

                CIMColorRamp defaultSharedColorRamp = null;
                CIMColorRamp appliedSharedColorRamp = null;

                // XML is turned into CIM objects on the queued task thread; one failure stops the
                // remaining deserializations, leaves those values null and makes the load end with
                // Initialized false.
                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    try
                    {
                        // Retrieve default (original) shared symbology
                        if (!string.IsNullOrEmpty(DefaultNASharedRendererProps.SolverColorXML))
                        {
                            defaultSharedColor = XmlUtil.DeserializeXML<CIMColor>(DefaultNASharedRendererProps.SolverColorXML);
                        }
                        if (!string.IsNullOrEmpty(DefaultNASharedRendererProps.SolverColorRampXML))
                        {
                            defaultSharedColorRamp = XmlUtil.DeserializeXML<CIMColorRamp>(DefaultNASharedRendererProps.SolverColorRampXML);
                        }

                        // Retrieve current (to be modified & shared) shared symbology
                        if (!string.IsNullOrEmpty(AppliedNASharedRendererProps.SolverColorXML))
                        {
                            appliedSharedColor = XmlUtil.DeserializeXML<CIMColor>(AppliedNASharedRendererProps.SolverColorXML);
                        }
                        if (!string.IsNullOrEmpty(AppliedNASharedRendererProps.SolverColorRampXML))
                        {
                            appliedSharedColorRamp = XmlUtil.DeserializeXML<CIMColorRamp>(this.AppliedNASharedRendererProps.SolverColorRampXML);
                        }
                    }
                    catch (Exception exc)
                    {
                        hasAnyError = true;

                        Trace.WriteLine("--- NA Shared Symbology Dock Pane : begin ---");
                        Trace.WriteLine(exc.Message);
                        Trace.WriteLine("--- NA Shared Symbology Dock Pane : end ---");
                    }
                });

                // Stored even after a deserialization error, so partially read values may remain.
                DefaultRepresentativeColor = defaultSharedColor;
                DefaultOneToManyColorRamp = defaultSharedColorRamp;

                AppliedRepresentativeColor = appliedSharedColor;
                AppliedOneToManyColorRamp = appliedSharedColorRamp;

                // Setup main UI - Current Representative Color

                CIMColor er = null;

                // Applied color wins over the default; when both are null CurrentColor becomes
                // null.
                if (appliedSharedColor != null)
                {
                    er = appliedSharedColor;
                }
                else if (defaultSharedColor != null)
                {
                    er = defaultSharedColor;
                }
                CurrentColor = er;

                // Setup main UI - Current Color Ramp

                CIMColorRamp cr = null;
                string xml = string.Empty;

                // The XML is kept from the same source as the ramp, so the pair stays consistent
                // when later applied.
                if (appliedSharedColorRamp != null)
                {
                    cr = appliedSharedColorRamp;
                    xml = AppliedNASharedRendererProps.SolverColorRampXML;
                }
                else if (defaultSharedColorRamp != null)
                {
                    cr = defaultSharedColorRamp;
                    xml = DefaultNASharedRendererProps.SolverColorRampXML;
                }
                CurrentColorRampItem = (cr != null) ? new ColorRampItem(cr, xml) : null;

                // The context layer is switched only after the whole load succeeded; on an
                // exception the previous layer stays.
                _contextLayer = selectedNetworkAnalystLayer;
            }
            catch (Exception exc)
            {
                hasAnyError = true;

                Trace.WriteLine("--- NetworkAnalystLayerSymbologyContentProvider::InitializeSymbologyContent ---");
                Trace.WriteLine(exc.Message);
            }

            finally
            {
                // Loading is cleared before Initialized is set, and setting Initialized recomputes
                // IsValidContext against the layer set above.
                this.Loading = false;
                this.Initialized = (hasAnyError == false);
            }
        }

        #region Help
        /// <summary>
        /// Opens the learn more help topic by its fixed identifier through the framework.
        /// </summary>
        internal void ShowLearnMoreHelpTopic()
        {
            FrameworkApplication.ShowHelpTopic("120004666");
        }
        #endregion

        #region Apply/Cancel Changes

        /// <summary>
        /// Runs the operation that matches the current mode, then reloads from the layer so the
        /// pane reflects the result; an unrecognized mode returns without reloading.
        /// </summary>
        internal async Task Apply()
        {
            if (Initialized == false)
                return;

            // Review the new settings add in the df render, set default symbols to the labels and subrenderers
            switch (CurrentSharedSymbologyUpdateModeType)
            {
                case NASharedSymbologyUpdateModeType.ResetSymbology:
                    {
                        // Only reset mode needs properties built from the UI state; the other
                        // modes work from the layer alone.
                        NASharedRendererProperties queriedSettings = await QueryApplyNASharedRendererPropertiesAsync();

                        await NAOperationUpdateNALayerSubRenderers.CreateAndApplyOperationAsync(this.ContextNetworkAnalystLayer, this.CurrentSharedSymbologyUpdateModeType, queriedSettings);
                    }
                    break;
                case NASharedSymbologyUpdateModeType.SynchronizeSymbology:
                    // Synchronize passes no renderer properties, so the current color and ramp
                    // choices are not used.
                    await NAOperationUpdateNALayerSubRenderers.CreateAndApplyOperationAsync(this.ContextNetworkAnalystLayer, this.CurrentSharedSymbologyUpdateModeType);
                    break;
                case NASharedSymbologyUpdateModeType.ResetLabelClassCollections:
                    // Regenerates the layer's label class collections; color settings are ignored
                    // in this mode.
                    await UpdateNALayerLabelClassCollectionsOperation.CreateAndApplyOperationAsync(this.ContextNetworkAnalystLayer);
                    break;
                default:
                    return;
            }

            // Reload replaces all Current* values with what the layer now holds.
            await Initialize();
        }

        internal async Task Cancel()
        {
            await Initialize();
        }

        /// <summary>
        /// Builds renderer properties from the pane state, starting from factory defaults, so
        /// fields not set here keep their default values.
        /// </summary>
        internal async Task<NASharedRendererProperties> QueryApplyNASharedRendererPropertiesAsync()
        {
            NASharedRendererProperties applyProps = NAStructFactory.NASharedRendererPropertiesFactory();
            NASharedSymbologyColorUsageType userSelectedColorUsage = this.CurrentColorUsageTypeOfResetMode;

            if (userSelectedColorUsage == NASharedSymbologyColorUsageType.SingleRepresentativeColor)
            {
                // For ClosestFacility a single color uses the BreakValues mode rather than
                // None.
                if (ContextNetworkAnalystLayer.SolveType == ArcGIS.Desktop.Mapping.NA.NASolveType.ClosestFacility)
                {
                    applyProps.DynamicSymbologyMode = NALayerDynamicSymbologyMode.BreakValues;
                }
                else
                {
                    applyProps.DynamicSymbologyMode = NALayerDynamicSymbologyMode.None;
                }

                CIMColor er = this.CurrentColor;
                string xml = string.Empty;

                // Serialization runs on the queued task thread; a null color or a serialization
                // failure both yield an empty SolverColorXML.
                if (er != null)
                {
                    xml = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                    {
                        string serializedXml = string.Empty;
                        try
                        {
                            serializedXml = CartoXSerializer.SerializeObject(er);
                        }
                        catch
                        {
                            serializedXml = string.Empty;
                        }
                        return serializedXml;
                    });
                }
                applyProps.SolverColorXML = xml;
            }
            else if (userSelectedColorUsage == NASharedSymbologyColorUsageType.OneToManyColorRotation)
            {
                applyProps.DynamicSymbologyMode = NALayerDynamicSymbologyMode.OneToMany;
                // Uses the XML stored with the ramp item; without a selected ramp the XML is null.
                applyProps.SolverColorRampXML = CurrentColorRampItem?.Xml;
            }

            // If the usage type matches neither choice, the factory defaults are returned
            // unchanged.
            return applyProps;
        }

        #endregion

        #region IDockPaneContentsProvider impl

        public string CaptionOverride
        {
            get
            {
                return _captionOverride;
            }
            set
            {
                SetProperty(ref _captionOverride, value, nameof(CaptionOverride));
            }
        }

        /// <summary>
        /// On a change to true with a context layer, Name takes the layer's name, which also
        /// rebuilds CaptionOverride.
        /// </summary>
        public bool IsActiveContentProvider
        {
            get
            {
                return _isActiveContentProvider;
            }
            set
            {
                if ((SetProperty(ref _isActiveContentProvider, value, nameof(IsActiveContentProvider)) == true) && (_contextLayer != null && value == true))
                {
                    this.Name = _contextLayer.Name; // syncs active layer and ui caption
                }
            }
        }

        private bool _isActiveContentProvider = false;

        public bool CanShowSymbolPicker
        {
            get
            {
                return false;
            }
        }

        public DataTemplate ContentPropertiesView
        {
            get
            {
                return _contentPropertiesView;
            }
        }

        /// <summary>
        /// The undo stack of the active map view's map; null when no map view or map is active.
        /// </summary>
        public OperationManager OperationManager
        {
            get
            {
                var mapView = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
                if (mapView != null && mapView.Map != null)
                    return mapView.Map.OperationManager;

                return null;
            }
        }

        /// <summary>
        /// Loads from the layer the symbology pane currently targets; a layer that is not a
        /// NetworkAnalystLayer leaves the previous state untouched.
        /// </summary>
        public async Task Initialize()
        {
            NetworkAnalystLayer layer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer() as NetworkAnalystLayer;
            if (layer != null)
                await InitializeSymbologyContent(layer);

            // Listen for TOC renderer change events for this layer
            ManageSubscriptions(true);
        }

        /// <summary>
        /// Does nothing; the pane is refreshed only through Initialize and the event handlers.
        /// </summary>
        public Task Refresh()
        {
            // No refresh is implemented, the DataSource should suffice
            return Task.FromResult(0);
        }

        public Task ShowSymbolPickerParentContent()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// No symbol picker is supported, matching CanShowSymbolPicker returning false.
        /// </summary>
        public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Simple)
        {
            return Task.FromResult(0);
        }

        public Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass)
        {
            return null;
        }

        public Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Removes subscriptions only; it neither disconnects commands nor sets Disposed.
        /// </summary>
        public void Dispose()
        {
            this.ManageSubscriptions(false);
        }

        public void OnDockPaneHidden()
        {
        }
        #endregion

        #region Events

        /// <summary>
        /// True subscribes all three handlers and stores their tokens; false unsubscribes each
        /// handler whose token is set and then clears that token.
        /// </summary>
        void ManageSubscriptions(bool subscribe)
        {
            if (subscribe)
            {
                _legendClassChangedToken = LegendClassChangedEvents.Subscribe(this.OnLegendClassChanged);
                _mapMemberPropertiesChangedToken = MapMemberPropertiesChangedEvent.Subscribe(this.OnMapMemberPropertiesChanged);
                _naSharedSymbologySubRenderersUpdatedToken = NASharedSymbologyUpdatedEvent.Subscribe(this.OnNASharedSymbologyUpdated);
            }
            else
            {
                if (_naSharedSymbologySubRenderersUpdatedToken != null)
                {
                    NASharedSymbologyUpdatedEvent.Unsubscribe(this.OnNASharedSymbologyUpdated);
                    _naSharedSymbologySubRenderersUpdatedToken = null;
                }

                if (_mapMemberPropertiesChangedToken != null)
                {
                    MapMemberPropertiesChangedEvent.Unsubscribe(this.OnMapMemberPropertiesChanged);
                    _mapMemberPropertiesChangedToken = null;
                }               

                if (_legendClassChangedToken != null)
                {
                    LegendClassChangedEvents.Unsubscribe(this.OnLegendClassChanged);
                    _legendClassChangedToken = null;
                }
            }
        }

        /// <summary>
        /// Reloads when the legend of the owning layer changes; while this provider is inactive it
        /// only marks itself uninitialized, blocking Apply until the next Initialize.
        /// </summary>
        private async void OnLegendClassChanged(LegendClassChangedEventArgs args)
        {
            // The handler is async void, so every exception is caught and traced here rather than
            // escaping to the event source.
            try
            {
                if (args == null)
                    return;

                if (CheckOwner(args.ParentLayer) == false)
                    return;

                if (this.IsActiveContentProvider == false)
                {
                    this.Initialized = false;
                    return;
                }

                if (this.ContextNetworkAnalystLayer != null)
                    await InitializeSymbologyContent(this.ContextNetworkAnalystLayer);
            }
            catch (Exception exc)
            {
                Trace.WriteLine("--- NetworkAnalystLayerSymbologyContentProvider::OnLegendClassChanged ---");
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Valid only when the context is a network analysis layer, it is initialized, its
        /// connection is Valid, and every sublayer's connection is Valid; one broken sublayer makes
        /// the whole context invalid.
        /// </summary>
        private bool CheckIsValidContext()
        {
            bool isValidContext = true;

            if (this.ContextNetworkAnalystLayer == null)
            {
                isValidContext = false;
            }
            else if (this.Initialized == false)
            {
                isValidContext = false;
            }

            else if (this.ContextNetworkAnalystLayer.ConnectionStatus != ConnectionStatus.Valid)
            {
                isValidContext = false;
            }
            else
            {
                if (this.ContextNetworkAnalystLayer.Layers.Any(sublyr =>
                {
                    return sublyr.ConnectionStatus != ConnectionStatus.Valid;
                }))
                {
                    isValidContext = false;
                }
            }

            return isValidContext;
        }

        /// <summary>
        /// Only connection status, definition or broken hints for the owning layer change validity;
        /// other property changes are ignored.
        /// </summary>
        private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
        {
            try
            {
                if (args == null)
                    return;

                // The owner is looked up by URI among the changed members and then checked again
                // against the context layer.
                Layer layer = FindOwner(args.MapMembers);
                if (CheckOwner(layer) == false)
                    return;

                bool hasConnectionStatus = args.EventHints.Contains(MapMemberEventHint.ConnectionStatus);
                bool hasLayerDefinition = args.EventHints.Contains(MapMemberEventHint.Definition);
                bool hasBroken = args.EventHints.Contains(MapMemberEventHint.Broken);

                if (hasConnectionStatus || hasLayerDefinition || hasBroken)
                {
                    this.IsValidContext = CheckIsValidContext();
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine("--- NetworkAnalystLayerSymbologyContentProvider::OnMapMemberPropertiesChanged ---");
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Reloads after a shared symbology update on the owning layer, but only for ResetSymbology
        /// updates; other modes are ignored.
        /// </summary>
        private async void OnNASharedSymbologyUpdated(NASharedSymbologyUpdatedEventArgs args)
        {
            try
            {
                if (args == null)
                    return;

                if (args.SharedSymbologyUpdateModeType != NASharedSymbologyUpdateModeType.ResetSymbology)
                    return;

                if (CheckOwner(args.ParentLayer) == false)
                    return;

                // An inactive provider is marked uninitialized instead of reloading, so the reload
                // waits for the next Initialize.
                if (this.IsActiveContentProvider == false)
                {
                    this.Initialized = false;
                    return;
                }

                if (this.ContextNetworkAnalystLayer != null)
                {
                    await InitializeSymbologyContent(this.ContextNetworkAnalystLayer);
                }

            }
            catch (Exception exc)
            {
                Trace.WriteLine("--- NetworkAnalystLayerSymbologyContentProvider::OnNASharedSymbologyUpdated ---");
                Trace.WriteLine(exc.Message);
            }

        }


        #endregion
    }
}
