/*
 * Drives a dock pane that identifies network dataset elements from a sketched query geometry. It
 * shows them as a primary tree with adjacency sub-trees and lists travel attribute values for the
 * active element. Connection changes, schema changes, finished sketches, property-type edits and
 * selection changes arrive as event subscriptions and are moved to the UI thread. They then funnel
 * into UpdateNDDataSourceConnectionAsync, which re-reads schema and travel mode candidates, merges
 * them with the current query props in InternalMergeQueryIntoApplySchemaData and applies the
 * result through InternalUpdateSchemaData. Tree selection flows from the selected items to the
 * active element items, which drive map graphics and attribute values. Delayed invokers, a
 * one-second refresh guard, a semaphore and the IsInitialized flag keep overlapping refreshes and
 * early sketches in order.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Behaviors;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Pane = ArcGIS.Desktop.Framework.Contracts.Pane;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
    internal sealed class NetworkElementsExploreDockPaneViewModel : DockPane
    {
        #region Fields
        /// <summary>
        /// Tokens for the five event subscriptions made in the constructor. Dispose sets each one
        /// to null when it unsubscribes, so a non-null token means that subscription is still live.
        /// </summary>
        private SubscriptionToken _networkDatasetSchemaChangedToken;
        private SubscriptionToken _networkConnectionDataChangedToken;
        private SubscriptionToken _networkDatasetQuerySketchCompletedToken;
        private SubscriptionToken _onNAPropertyTypeEditedToken;
        private SubscriptionToken _selectionSettingsChangedToken;

        /// <summary>
        /// Property types that count as travel mode edits. OnNAPropertyTypeEdited refreshes travel
        /// modes only for types in this set or in the temporal set below.
        /// </summary>
        private HashSet<NAPropertyType> _naTravelModePropertyTypeSet;
        private HashSet<NAPropertyType> _naTemporalPropertyTypeSet;

        /// <summary>
        /// Backing fields for the pane-level message properties. The travel attribute values page
        /// keeps its own message state in TravelAttributesValuesMessageInfo.
        /// </summary>
        private MessageType _messageType;
        private Severity _messageSeverity;
        private bool _showMessageLabel;
        private string _messageLabel;

        /// <summary>
        /// One-slot semaphore that serializes UpdateActiveNetworkConnectionDataInternal, so two
        /// connection updates through that path never run UpdateNDDataSourceConnectionAsync at the
        /// same time.
        /// </summary>
        private SemaphoreSlim _lockActivated;
        #endregion

        #region Initialize
        /// <summary>
        /// Builds the property-type sets, message state, locks, the query props view model, the
        /// travel attribute collection and the commands, then subscribes to events. An exception
        /// inside the try block is only traced, so a failure leaves out every command or
        /// subscription after the failing step.
        /// </summary>
        public NetworkElementsExploreDockPaneViewModel()
        {
            _naTravelModePropertyTypeSet = new HashSet<NAPropertyType>(
                new[]
                {
                    NAPropertyType.TravelMode
                });

            _naTemporalPropertyTypeSet = new HashSet<NAPropertyType>(
                new[]
                {
                    NAPropertyType.TimeSynchronizeUsageType,
                    NAPropertyType.DaySynchronizeUsageType,
                    NAPropertyType.FloatingDayType,
                    NAPropertyType.CalendarDate,
                    NAPropertyType.TimeOfDay,
                    NAPropertyType.TimeReferenceUsageFlag
                });

            #region Pane Message Helpers
            _messageType = MessageType.None;
            _messageLabel = string.Empty;
            #endregion

            #region Query Messages
            _travelAttributesValuesMsgInfo = new TravelAttributesValuesMessageInfo();
            #endregion

            #region Exclusive Requery Lock
            // Taken only by RefreshQueryTravelModesInternal, around the timestamp update and the
            // start of the refresh.
            _anyRefreshQueryLock = new object();
            #endregion

            // Initial count 1 lets the first WaitAsync pass at once. Later callers wait until the
            // finally block in UpdateActiveNetworkConnectionDataInternal calls Release.
            _lockActivated = new SemaphoreSlim(1);

            Disposed = false;

            try
            {
                #region Network Query General Properties
                // NetworkQueryProps must exist before ResetTravelAttributesItemsView runs, because
                // that method reads IsTravelModeFilterSet from it to build the filtered view.
                NetworkQueryProps = new NetworkQueryPropsViewModel();
                #endregion

                #region Travel Attributes
                TravelAttributes = new ObservableCollection<TravelAttributeQueryItemViewModel>();
                // Builds the first collection view over the still empty attribute list with
                // default timestamp data, so the binding has a source before any query runs.
                ResetTravelAttributesItemsView(NetworkQueryResultsTimeStampData.DefaultFactory);
                NetworkQueryProps.PropertyChanged += NetworkQueryProps_PropertyChanged;
                #endregion

                #region Activate Requery Commands and binding commands
                // Both refresh commands use their CanEnable predicate for the enabled state. Their
                // execute methods also apply the one-second guard in CanExecuteAnyRefreshQuery, so
                // a click inside that window does nothing.
                RefreshQueryTravelModesCmd = new RelayCommand(
                    () => RefreshQueryTravelModes(),
                    () => CanEnableRefreshQueryTravelModes()
                );

                RefreshQueryValuesCmd = new RelayCommand(
                    () => RefreshQueryValues(),
                    () => CanEnableRefreshQueryValues()
                );

                // The command parameter decides whether values are re-queried;
                // ApplyUpdatedQueryProps describes how a parameter that is not a bool is treated.
                ApplyUpdatedQueryPropsCmd = new RelayCommand(
                    (b) => ApplyUpdatedQueryProps(b),
                    () => true
                );

                PrimarySelectedGenericNetworkQueryItemChangedCmd = new RelayCommand(
                    /* execute       */ PrimarySelectedGenericNetworkQueryItemChanged,
                    /* canExecute    */ () => true
                );

                SecondarySelectedGenericNetworkQueryItemChangedCmd = new RelayCommand(
                    /* execute       */ SecondarySelectedGenericNetworkQueryItemChanged,
                    /* canExecute    */ () => true
                );

                EnsureAdjacentItemAddedAsPrimaryCmd = new RelayCommand(
                    /* execute       */ (vm) => EnsureAdjacentItemAddedAsPrimary(vm),
                    /* canExecute    */ (vm) => true
                );
                #endregion

                #region Subscribe to events maintaining graphics in sync with values in the model(s) used by this visual
                // In a new instance every token is null, so each subscription is made once here.
                // Every subscription passes keepAlive false.
                if (_networkDatasetSchemaChangedToken == null)
                {
                    _networkDatasetSchemaChangedToken =
                        NetworkDatasetSchemaChangedEvent.Subscribe(
                            /* action      */ OnNetworkDatasetSchemaChanged,
                            /* keepAlive   */ false
                            );
                }

                if (_networkConnectionDataChangedToken == null)
                {
                    _networkConnectionDataChangedToken =
                        NetworkConnectionDataChangedEvent.Subscribe(
                            /* action      */ OnActiveNetworkConnectionDataChanged,
                            /* keepAlive   */ false
                            );
                }

                if (_networkDatasetQuerySketchCompletedToken == null)
                {
                    _networkDatasetQuerySketchCompletedToken =
                        NetworkDatasetQuerySketchCompletedEvent.Subscribe(
                            /* action      */ OnQuerySketchCompleted,
                            /* keepAlive   */ false
                            );
                }

                if (_onNAPropertyTypeEditedToken == null)
                {
                    _onNAPropertyTypeEditedToken =
                        NAPropertyTypeEditedEvent.Subscribe(
                            /* action      */ OnNAPropertyTypeEdited,
                            /* keepAlive   */ false
                            );
                }

                if (_selectionSettingsChangedToken == null)
                {
                    _selectionSettingsChangedToken =
                        SelectionSettingsChangedEvents.Subscribe(
                            /* action      */ OnSelectionSettingsChanged,
                            /* keepAlive   */ false
                            );
                }
                #endregion
            }
            catch (Exception anyEx)
            {
                Trace.WriteLine(anyEx.Message);
            }
        }

        /// <summary>
        /// The finalizer passes garbageCollector true, which only marks the instance disposed.
        /// Unsubscribing the tokens and disconnecting the commands run only on the false path.
        /// </summary>
        ~NetworkElementsExploreDockPaneViewModel()
        {
            Dispose(garbageCollector: true);
        }

        /// <summary>
        /// Reads the current analysis context and builds a connection model only when a project, a
        /// map and defined connection data are all present. It then runs the connection update with
        /// IsInitialized cleared and replays any sketch that finished before initialization was
        /// done.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            #region Initialize with Data Source Connection properties associated to an active view/map
            NDDataSourceConnectionModel ndSourceConnectionModel = null;
            // retrieve information needed for more meaningful metadata
            NetworkAnalysisTransportationModule.AnalysisContext
                .QueryContextData(
                    out Project project,
                    out Map map,
                    out IEnumerable<NALayerIdentifier> allDescendentNALayerIdentifiers,
                    out NASolveType nasType,
                    out NDDataSourceConnectionData ndscd
                    );

            // and initialize
            if (project != null && map != null &&
                NDDataSourceConnectionsManager.IsDefined(ndscd))
            {
                // The map is cast to IInternalMap to get its numeric ID. Together with the project
                // ID, it scopes the connection model.
                ndSourceConnectionModel = new NDDataSourceConnectionModel(
                    projectID: project.GetID(),
                    mapID: ((IInternalMap)map).ID,
                    dscd: ndscd
                    );
            }

            // ...before other tasks begin...
            IsInitialized = false;
            // While IsInitialized is false, OnShow returns early and OnNAPropertyTypeEdited
            // ignores edits. OnQuerySketchCompleted stores the sketch in DelayQueryGeometryArgs
            // instead of identifying it.
            await UpdateNDDataSourceConnectionAsync(project, map, ndSourceConnectionModel);
            IsInitialized = true;

            // Only the latest deferred sketch is kept, because OnQuerySketchCompleted overwrites
            // DelayQueryGeometryArgs. Clearing it after the replay makes it run once.
            if (DelayQueryGeometryArgs != null)
            {
                IdentifyByQueryGeometry(DelayQueryGeometryArgs);
                DelayQueryGeometryArgs = null;
            }
            #endregion
        }
        #endregion Initialize

        #region Dispose
        private bool Disposed { get; set; }

        /// <summary>
        /// Repeat calls return at once because of the Disposed flag. Unsubscribing happens only
        /// when garbageCollector is false, and both paths end with Disposed set to true.
        /// </summary>
        private void Dispose(bool garbageCollector)
        {
            if (Disposed)
            {
                return;
            }

            if (!garbageCollector)
            {
                #region Unsubscribe to events maintaining graphics in sync with values in the model(s) used by this visual
                if (_selectionSettingsChangedToken != null)
                {
                    SelectionSettingsChangedEvents.Unsubscribe(_selectionSettingsChangedToken);
                    _selectionSettingsChangedToken = null;
                }

                if (_onNAPropertyTypeEditedToken != null)
                {
                    NAPropertyTypeEditedEvent.Unsubscribe(_onNAPropertyTypeEditedToken);
                    _onNAPropertyTypeEditedToken = null;
                }

                if (_networkDatasetQuerySketchCompletedToken != null)
                {
                    NetworkDatasetQuerySketchCompletedEvent.Unsubscribe(_networkDatasetQuerySketchCompletedToken);
                    _networkDatasetQuerySketchCompletedToken = null;
                }

                if (_networkConnectionDataChangedToken != null)
                {
                    NetworkConnectionDataChangedEvent.Unsubscribe(_networkConnectionDataChangedToken);
                    _networkConnectionDataChangedToken = null;
                }

                if (_networkDatasetSchemaChangedToken != null)
                {
                    NetworkDatasetSchemaChangedEvent.Unsubscribe(_networkDatasetSchemaChangedToken);
                    _networkDatasetSchemaChangedToken = null;
                }
                #endregion Unsubscribe

                #region Disposables
                // Detaches the handler added in the constructor, so NetworkQueryProps no longer
                // references this pane through its event.
                NetworkQueryProps.PropertyChanged -= NetworkQueryProps_PropertyChanged;
                #endregion

                #region Unsubscribe Commands
                (EnsureAdjacentItemAddedAsPrimaryCmd as RelayCommand)?.Disconnect();
                // Each of these three commands is disconnected and then cleared. The refresh and
                // apply commands are not touched here.
                EnsureAdjacentItemAddedAsPrimaryCmd = null;

                (SecondarySelectedGenericNetworkQueryItemChangedCmd as RelayCommand)?.Disconnect();
                SecondarySelectedGenericNetworkQueryItemChangedCmd = null;

                (PrimarySelectedGenericNetworkQueryItemChangedCmd as RelayCommand)?.Disconnect();
                PrimarySelectedGenericNetworkQueryItemChangedCmd = null;
                #endregion
            }

            Disposed = true;
        }
        #endregion Dispose

        #region Query Values Event
        /// <summary>
        /// OnRefreshQueryValuesExecuted raises this right after a values query is started, not when
        /// it completes, because that query is not awaited.
        /// </summary>
        public event EventHandler RefreshQueryValuesCommandExecuted;
        #endregion

        #region Query Messages
        /// <summary>
        /// Message state for the travel attribute values page, separate from the pane-level
        /// message. UpdateQueryTemporalResultsSettingsMessage fills it with the date and time that
        /// the latest results describe.
        /// </summary>
        public sealed class TravelAttributesValuesMessageInfo : ViewModelBase
        {
            #region props MessageType, MessageSeverity, ShowMessageLabel, MessageLabel
            private MessageType _messageType = MessageType.None;
            public MessageType MessageType
            {
                get { return _messageType; }
                set { SetProperty(ref _messageType, value, ()=>MessageType); }
            }
            private Severity _messageSeverity;
            public Severity MessageSeverity
            {
                get { return _messageSeverity; }
                set { SetProperty(ref _messageSeverity, value, ()=>MessageSeverity); }
            }
            private bool _showMessageLabel;
            public bool ShowMessageLabel
            {
                get { return _showMessageLabel; }
                set { SetProperty(ref _showMessageLabel, value, ()=>ShowMessageLabel); }
            }
            private string _messageLabel = string.Empty;
            public string MessageLabel
            {
                get { return _messageLabel; }
                set { SetProperty(ref _messageLabel, value, ()=>MessageLabel); }
            }
            #endregion
        }

        #region prop TravelAttributesValuesMsgInfo
        private TravelAttributesValuesMessageInfo _travelAttributesValuesMsgInfo;
        public TravelAttributesValuesMessageInfo TravelAttributesValuesMsgInfo
        {
            get { return _travelAttributesValuesMsgInfo; }
            set { SetProperty(ref _travelAttributesValuesMsgInfo, value, ()=>TravelAttributesValuesMsgInfo); }
        }
        #endregion
        #endregion

        #region prop NDDataSourceConnection
        /// <summary>
        /// The setter raises change notification. UpdateNDDataSourceConnectionAsync, however,
        /// writes the backing field directly and notifies only when the data source has really
        /// changed.
        /// </summary>
        internal NDDataSourceConnectionModel NDDataSourceConnection
        {
            get { return _ndDataSourceConnection; }
            private set
            {
                _ndDataSourceConnection = value;
                this.NotifyPropertyChanged(() => this.NDDataSourceConnection);
            }
        }
        private NDDataSourceConnectionModel _ndDataSourceConnection;
        #endregion

        #region prop MessageType, MessageSeverity, ShowMessageLabel, MessageLabel
        public MessageType MessageType
        {
            get { return _messageType; }
            set { SetProperty(ref _messageType, value, ()=>MessageType); }
        }
        public Severity MessageSeverity
        {
            get { return _messageSeverity; }
            set { SetProperty(ref _messageSeverity, value, ()=>MessageSeverity); }
        }
        public bool ShowMessageLabel
        {
            get { return _showMessageLabel; }
            set { SetProperty(ref _showMessageLabel, value, ()=>ShowMessageLabel); }
        }
        public string MessageLabel
        {
            get { return _messageLabel; }
            set { SetProperty(ref _messageLabel, value, ()=>MessageLabel); }
        }
        #endregion


        /// <summary>
        /// InternalUpdateSchemaData rebuilds this from NDXSchemaProperties, except that a Basic
        /// refresh reuses an existing one. Every element and value query passes it along with the
        /// active query props.
        /// </summary>
        public NetworkSchemaQueryContextModel SchemaQueryContextModel { get; private set; }

        #region prop Loading
        public bool Loading
        {
            get { return _loading; }
            set { SetProperty(ref _loading, value, ()=>Loading); }
        }
        private bool _loading;
        #endregion

        #region prop HasData
        /// <summary>
        /// A real change of HasData re-runs UpdateStatus, so the message saying no elements were
        /// identified follows whether the tree has items. Setting the same value does nothing.
        /// </summary>
        public bool HasData
        {
            get { return _hasData; }
            set { if (SetProperty(ref _hasData, value, ()=>HasData)) UpdateStatus(); }
        }
        private bool _hasData;
        #endregion

        public NetworkQueryPropsViewModel NetworkQueryProps { get; }

        #region prop TravelAttributes
        public ObservableCollection<TravelAttributeQueryItemViewModel> TravelAttributes
        {
            get { return _travelAttributes; }
            set { SetProperty(ref _travelAttributes, value, ()=>TravelAttributes); }
        }
        private ObservableCollection<TravelAttributeQueryItemViewModel> _travelAttributes;
        /// <summary>
        /// Updates the temporal results message and the travel mode assignments before building a
        /// new filtered view over the attribute collection, so the view starts with current
        /// assignments. Errors are logged, not rethrown; if the view factory throws, the previous
        /// view stays assigned.
        /// </summary>
        internal void ResetTravelAttributesItemsView(NetworkQueryResultsTimeStampData qryResultsTimeStampData)
        {
            try
            {
                UpdateQueryTemporalResultsSettingsMessage(qryResultsTimeStampData);
                UpdateTravelModeAssignmentsOfAttributes();
                TravelAttributesItemsView = TravelAttributeQueryItemViewModel.ItemsViewProviderFactory(
                    /* itemSource     */ _travelAttributes,
                    /* isFilterSet    */ NetworkQueryProps?.IsTravelModeFilterSet ?? false 
                    );
            }
            catch (Exception anyEx)
            {
                NAStringExtensions.SafeLogError(nameof(ResetTravelAttributesItemsView), anyEx);
            }
        }

        #region prop TravelAttributesItemsView
        public ICollectionView TravelAttributesItemsView
        {
            get { return _travelAttributesItemsView; }
            set { SetProperty(ref _travelAttributesItemsView, value, ()=>TravelAttributesItemsView); }
        }
        private ICollectionView _travelAttributesItemsView;
        #endregion
        #endregion

        #region prop NetworkElementsRootItem
        /// <summary>
        /// The setter raises the ignore flag around the swap, so the tree's selection callback
        /// caused by the new root does not override the primary selection. It then recomputes the
        /// active primary element against the new root.
        /// </summary>
        public RootNetworkQueryViewModel NetworkElementsRootItem
        {
            get
            {
                return _networkElementsRootItem;
            }
            set
            {
                // PrimarySelectedGenericNetworkQueryItemChanged also clears this flag on the first
                // callback it skips. Clearing it here means only callbacks made during the swap
                // are skipped.
                _ignoreTreeItemSelectionChangedHandler = true;
                SetProperty(ref _networkElementsRootItem, value, () => NetworkElementsRootItem);
                UpdatePrimaryActiveNetworkElementQueryItem();
                _ignoreTreeItemSelectionChangedHandler = false;
            }
        }
        private RootNetworkQueryViewModel _networkElementsRootItem;
        #endregion


        #region Commands
        public ICommand RefreshQueryTravelModesCmd { get; private set; }
        public ICommand RefreshQueryValuesCmd { get; private set; }
        public ICommand ApplyUpdatedQueryPropsCmd { get; private set; }
        public ICommand PrimarySelectedGenericNetworkQueryItemChangedCmd { get; private set; }
        public ICommand SecondarySelectedGenericNetworkQueryItemChangedCmd { get; private set; }
        public ICommand EnsureAdjacentItemAddedAsPrimaryCmd { get; private set; }

        /// <summary>
        /// Created on first use: the visibility and graphics invokers are constructed with 100, the
        /// property-type edit invoker with 500.
        /// </summary>
        private SerialDelayedInvoker _updateShowDockPaneStatusInvoker;
        private SerialDelayedInvoker _updateGraphicsDelayedInvoker;
        private SerialDelayedInvoker _updatedNAPropertyTypeRefreshTravelModesInvoker;
        #endregion

        #region Internal tree selection binding
        /// <summary>
        /// True while NetworkElementsRootItem is being replaced; the primary and secondary
        /// selection handlers return early while it is set.
        /// </summary>
        private bool _ignoreTreeItemSelectionChangedHandler;
        #endregion

        #region Primary prop PrimarySelectedGenericNetworkQueryItem, PrimaryActiveNetworkElementQueryItem
        /// <summary>
        /// Holds whatever tree node the user selected, which may be a container. The setter derives
        /// PrimaryActiveNetworkElementQueryItem from it by descending to the first item that is not
        /// a container.
        /// </summary>
        public NetworkQueryViewModelBase PrimarySelectedGenericNetworkQueryItem
        {
            get
            {
                return _primarySelectedGenericNetworkQueryItem;
            }
            set
            {
                if (SetProperty(ref _primarySelectedGenericNetworkQueryItem, value, () => PrimarySelectedGenericNetworkQueryItem))
                {
                    UpdatePrimaryActiveNetworkElementQueryItem();
                }
            }
        }
        private NetworkQueryViewModelBase _primarySelectedGenericNetworkQueryItem;

        /// <summary>
        /// On a real change, the setter clears the secondary selection, redraws graphics when the
        /// pane is visible, and refreshes attribute values. The attribute view gets a full refresh
        /// only when the element type differs from the previous one.
        /// </summary>
        public NetworkDatasetElementViewModel PrimaryActiveNetworkElementQueryItem
        {
            get
            {
                return _primaryActiveNetworkElementQueryItem;
            }
            set
            {
                // Captured before SetProperty so the old and new types can be compared; a null
                // item counts as Undefined.
                var oldPrimaryEltType = _primaryActiveNetworkElementQueryItem?.ElementType ?? NDElementType.Undefined;
                if (SetProperty(ref _primaryActiveNetworkElementQueryItem, value, () => PrimaryActiveNetworkElementQueryItem))
                {
                    // clear any secondary selection when the primary changes
                    SecondarySelectedGenericNetworkQueryItem = null;
                    // if the identify pane is visible...
                    if (IsVisible)
                    {
                        // ...update the graphics as directed by this prop change.
                        QueueUpdateActiveIdentifyGraphicsAsync(primaryElt: value?.NetworkDastasetElement, forceRedraw:false);
                    }
                    var newPrimaryEltType = value?.ElementType ?? NDElementType.Undefined;
                    RefreshActiveValuesOfTravelAttributeItems(fullRefresh: newPrimaryEltType != oldPrimaryEltType);
                }
            }
        }
        private NetworkDatasetElementViewModel _primaryActiveNetworkElementQueryItem;

        /// <summary>
        /// Bound to the tree's primary selection change. It returns when there is no tree yet and
        /// skips exactly one callback while the ignore flag is set, clearing the flag. Senders that
        /// are not query items are ignored, so they never clear the selection.
        /// </summary>
        internal void PrimarySelectedGenericNetworkQueryItemChanged(object sender)
        {
            if (NetworkElementsRootItem == null)
            {
                return;
            }
            if (_ignoreTreeItemSelectionChangedHandler)
            {
                _ignoreTreeItemSelectionChangedHandler = false;
                return;
            }
            NetworkQueryViewModelBase selectedGenericNetworkQueryItem = sender as NetworkQueryViewModelBase;
            if (selectedGenericNetworkQueryItem != null)
            {
                PrimarySelectedGenericNetworkQueryItem = selectedGenericNetworkQueryItem;
            }
        }
        #endregion

        #region Secondary prop SecondarySelectedGenericNetworkQueryItem, SecondaryActiveNetworkElementQueryItem
        /// <summary>
        /// Holds the node selected in an adjacency sub-tree. The setter derives
        /// SecondaryActiveNetworkElementQueryItem the same way the primary side does.
        /// </summary>
        public NetworkQueryViewModelBase SecondarySelectedGenericNetworkQueryItem
        {
            get
            {
                return _secondarySelectedGenericNetworkQueryItem;
            }
            set
            {
                if (SetProperty(ref _secondarySelectedGenericNetworkQueryItem, value, () => SecondarySelectedGenericNetworkQueryItem))
                {
                    UpdateSecondaryActiveNetworkElementQueryItem();
                }
            }
        }
        private NetworkQueryViewModelBase _secondarySelectedGenericNetworkQueryItem;

        public NetworkDatasetElementViewModel SecondaryActiveNetworkElementQueryItem
        {
            get
            {
                return _secondaryActiveNetworkElementQueryItem;
            }
            set
            {
                if (SetProperty(ref _secondaryActiveNetworkElementQueryItem, value, () => SecondaryActiveNetworkElementQueryItem))
                {
                    // Goes through QueryActiveElementModels instead of the raw items, so a
                    // secondary element that does not belong to the current primary is dropped
                    // before drawing.
                    var (primaryElt, secondaryElt) = QueryActiveElementModels();
                    // if the identify pane is visible...
                    if (IsVisible)
                    {
                        // ...update the graphics as directed by this prop change.
                        QueueUpdateActiveIdentifyGraphicsAsync(primaryElt, secondaryElt, forceRedraw: false);
                    }
                }
            }
        }
        private NetworkDatasetElementViewModel _secondaryActiveNetworkElementQueryItem;

        /// <summary>
        /// Unlike the primary handler, this one neither clears the ignore flag nor skips other
        /// senders. Any sender that is not a query item sets the secondary selection to null.
        /// </summary>
        internal void SecondarySelectedGenericNetworkQueryItemChanged(object sender)
        {
            if (_ignoreTreeItemSelectionChangedHandler)
            {
                return;
            }
            NetworkQueryViewModelBase selectedGenericNetworkQueryItem = null;
            if (sender is NetworkQueryViewModelBase activeNetElementQueryHeader)
            {
                selectedGenericNetworkQueryItem = activeNetElementQueryHeader;
            }
            SecondarySelectedGenericNetworkQueryItem = selectedGenericNetworkQueryItem;
        }
        #endregion

        #region NAPropertyType categories
        /// <summary>
        /// Membership tests used by OnNAPropertyTypeEdited; a null set yields false.
        /// </summary>
        internal bool IsTravelModeNAPropertyType(NAPropertyType naPropertyType)
        {
            return _naTravelModePropertyTypeSet?.Contains(naPropertyType) ?? false;
        }

        internal bool IsTemporalNAPropertyType(NAPropertyType naPropertyType)
        {
            return _naTemporalPropertyTypeSet?.Contains(naPropertyType) ?? false;
        }
        #endregion

        #region Tree selction binding helpers
        /// <summary>
        /// Each get returns a new delegate bound to this instance, for the tree view behaviors to
        /// call.
        /// </summary>
        public TreeViewItemActionBehavior.FilterPredicate IsSecondaryNetworkDatasetElementPredicate
        {
            get
            {
                return new TreeViewItemActionBehavior.FilterPredicate(this.IsSecondaryNetworkDatasetElement);
            }
        }

        public TreeViewBindableSelectionBehavior.HierarchyPredicate IsAncestorRelationshipPredicate
        {
            get
            {
                return new TreeViewBindableSelectionBehavior.HierarchyPredicate(this.IsAncestorRelationship);
            }
        }
        #endregion

        #region Secondary item TYpeOf handling for state containers with details of travel attributes and network dataset elements
        #region prop ItemTypeOfNetworkDatasetElementDetailsSubPage
        /// <summary>
        /// Selects which details sub-page is shown; both refresh commands can be enabled only on
        /// the TravelAttribute page. Every real change is written to the usage log with the new
        /// value.
        /// </summary>
        public NetworkDatasetElementDetailsItemType ItemTypeOfNetworkDatasetElementDetailsSubPage
        {
            get { return _itemTypeOfNetworkDatasetElementDetailsSubPage; }
            set { if (SetProperty(ref _itemTypeOfNetworkDatasetElementDetailsSubPage, value, () => ItemTypeOfNetworkDatasetElementDetailsSubPage)) { UserExperienceImprovementLog.Log(UserExperienceEventType.UsageLog, $"{EUEIHeader}{nameof(NetworkDatasetElementDetailsItemType)}", $"{value}"); } }
        }
        private NetworkDatasetElementDetailsItemType _itemTypeOfNetworkDatasetElementDetailsSubPage;
        #endregion
        #endregion

        #region prop ItemTypeOfActiveTravelAttributeQueryItemSubPage
        public TravelAttributeQueryItemType ItemTypeOfActiveTravelAttributeQueryItemSubPage
        {
            get { return _itemTypeOfActiveTravelAttributeQueryItemSubPage; }
            set { SetProperty(ref this._itemTypeOfActiveTravelAttributeQueryItemSubPage, value, () => ItemTypeOfActiveTravelAttributeQueryItemSubPage); }
        }
        private TravelAttributeQueryItemType _itemTypeOfActiveTravelAttributeQueryItemSubPage;
        #endregion

        #region Pane state
        /// <summary>
        /// IsInitialized gates event handling during connection updates. DelayQueryGeometryArgs
        /// holds a sketch that arrived meanwhile. ForceRequerySchema makes the next connection
        /// update re-read the schema. CachedQueryByElementsDefinition is cleared when the pane is
        /// hidden.
        /// </summary>
        private bool IsInitialized { get; set; }
        private bool IsInvisibiling { get; set; }
        private NetworkDatasetQuerySketchToolEventArgs DelayQueryGeometryArgs { get; set; }
        private bool ForceRequerySchema { get; set; }
        private NDXSchemaProperties NDXSchemaProperties { get; set; }
        private NetworkQueryByElementsDefinition CachedQueryByElementsDefinition { get; set; }
        #endregion

        #region Pane visibility
        /// <summary>
        /// Ignored until initialization completes, then handled through the 100 invoker. On show,
        /// it first applies a pending schema re-query, then redraws graphics for the active
        /// elements, skipping the redraw when there is no primary. On hide, it passes null elements
        /// to the graphics update.
        /// </summary>
        protected override void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);
            if (!IsInitialized)
            {
                return;
            }
            if (_updateShowDockPaneStatusInvoker == null)
            {
                _updateShowDockPaneStatusInvoker = new SerialDelayedInvoker(100);
            }
            Util.NonAwaitCall(
                function: () =>
                    _updateShowDockPaneStatusInvoker.Invoke(() =>
                    {
                        IsInvisibiling = !isVisible;
                        if (!isVisible && !IsInvisibiling)
                        {
                            return;
                        }
                        NetworkDatasetElement primaryElt, secondaryElt;
                        // Set by OnNetworkDatasetSchemaChanged and RefreshQueryTravelModesAsync,
                        // and cleared once UpdateNDDataSourceConnectionAsync re-reads the schema.
                        // The reconnect needs a project, an active map and connection data.
                        if (ForceRequerySchema)
                        {
                            var project = Project.Current;
                            var map = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map;
                            var ndSourceConnectionModel = NDDataSourceConnection;
                            if (project != null && map != null && ndSourceConnectionModel?.HasData == true)
                            {
                                // UpdateActiveNetworkConnectionDataInternal is async void and is
                                // not awaited, so the graphics update below can run before the
                                // reconnect finishes.
                                UpdateActiveNetworkConnectionDataInternal(project, map, ndSourceConnectionModel.Data);
                            }
                        }
                        primaryElt = null;
                        secondaryElt = null;
                        if (isVisible)
                        {
                            (primaryElt, secondaryElt) = QueryActiveElementModels();
                        }
                        // A visible pane with no primary element leaves the existing graphics as
                        // they are.
                        if (isVisible && primaryElt == null)
                        {
                            return;
                        }
                        UpdateActiveIdentifyGraphicsAsync(primaryElt, secondaryElt, forceRedraw: false);
                        IsInvisibiling = false;
                    })
                );
        }

        /// <summary>
        /// Hiding drops the whole result tree and the cached by-elements definition, so the pane is
        /// empty when shown again.
        /// </summary>
        protected override void OnHidden()
        {
            IsInvisibiling = false;
            base.OnHidden();
            InternalResetContent();
            CachedQueryByElementsDefinition = null;
        }
        #endregion

        #region Command helpers
        #region RefreshQueryTravelModesCmd
        /// <summary>
        /// True only on the TravelAttribute details page, with query props present and an active
        /// travel mode source other than None.
        /// </summary>
        private bool CanEnableRefreshQueryTravelModes()
        {
            var canEnableRefreshQryTravelModes = false;
            var whenAttributeValuesPage = ItemTypeOfNetworkDatasetElementDetailsSubPage == NetworkDatasetElementDetailsItemType.TravelAttribute;
            if (whenAttributeValuesPage && NetworkQueryProps != null &&
                NetworkQueryProps.ActiveTravelModeSourceType != NDTravelModeContextSourceType.None)
            {
                canEnableRefreshQryTravelModes = true;
            }

            return canEnableRefreshQryTravelModes;
        }
        private bool CanExecuteRefreshQueryTravelModes()
        {
            if (!CanEnableRefreshQueryTravelModes())
            {
                return false;
            }
            return CanExecuteAnyRefreshQuery();
        }
        private void RefreshQueryTravelModes()
        {
            if (CanExecuteRefreshQueryTravelModes())
            {
                RefreshQueryTravelModesInternal();
            }
        }
        /// <summary>
        /// The lock covers only the timestamp update and the start of the refresh. The refresh
        /// itself runs after the lock is released.
        /// </summary>
        private void RefreshQueryTravelModesInternal()
        {
            lock (_anyRefreshQueryLock)
            {
                TimeStampForAnyRefreshQuery = GetNowTimeStamp();
                Util.NonAwaitCall(
                    function: () => RefreshQueryTravelModesAsync()
                    );
            }
        }
        /// <summary>
        /// Marks the schema for re-query and re-runs the connection update with the current model,
        /// so travel modes are read again even though the data source has not changed. Project and
        /// map come from the context key, not from the context data.
        /// </summary>
        internal async Task RefreshQueryTravelModesAsync()
        {
            NetworkAnalysisTransportationModule.AnalysisContext
                .QueryContextKey(
                    useContextData: false,
                    out Project project,
                    out Map map
                    );
            ForceRequerySchema = true;
            await UpdateNDDataSourceConnectionAsync(project, map, _ndDataSourceConnection);
        }
        #endregion RefreshQueryTravelModesCmd

        #region RefreshQueryValuesCmd
        /// <summary>
        /// True only on the TravelAttribute details page and when the query props are time-aware.
        /// </summary>
        private bool CanEnableRefreshQueryValues()
        {
            var canEnableRefreshQueryVals = false;
            if (ItemTypeOfNetworkDatasetElementDetailsSubPage == NetworkDatasetElementDetailsItemType.TravelAttribute)
            {
                if (NetworkQueryProps?.IsTimeAware == true)
                {
                    canEnableRefreshQueryVals = true;
                }
            }
            return canEnableRefreshQueryVals;
        }
        private bool CanExecuteRefreshQueryValues()
        {
            if (!CanEnableRefreshQueryValues())
            {
                return false;
            }
            return CanExecuteAnyRefreshQuery();
        }
        private void RefreshQueryValues()
        {
            if (CanExecuteRefreshQueryValues())
            {
                RefreshQueryValuesInternal();
            }
        }
        /// <summary>
        /// Stamps the guard time, starts the values query without awaiting it, and raises
        /// RefreshQueryValuesCommandExecuted at once; this path takes no lock.
        /// ApplyUpdatedQueryProps also calls it, bypassing the one-second guard while still
        /// resetting its timestamp.
        /// </summary>
        private void RefreshQueryValuesInternal()
        {
            TimeStampForAnyRefreshQuery = GetNowTimeStamp();
            Util.NonAwaitCall(
                function: () => QueryTravelAttributeValuesAsync()
                );

            OnRefreshQueryValuesExecuted();
        }
        internal void OnRefreshQueryValuesExecuted()
        {
            RefreshQueryValuesCommandExecuted?.Invoke(this, EventArgs.Empty);
        }
        #endregion RefreshQueryValuesCmd

        #region AnyRefreshQueryAllowed
        /// <summary>
        /// Milliseconds since DateTime.MinValue at the start of the last refresh; 0 means no
        /// refresh has run yet.
        /// </summary>
        private double TimeStampForAnyRefreshQuery { get; set; }
        private static double GetNowTimeStamp()
        {
            // Uses UTC, so the difference between two stamps is not shifted by local time changes
            // such as daylight saving.
            return (DateTime.UtcNow - DateTime.MinValue).TotalMilliseconds;
        }
        private object _anyRefreshQueryLock;
        /// <summary>
        /// Allows a refresh when none has run, or when more than 1000 ms have passed since the last
        /// stamp. Example: with a stamp at t, a click at t+600 ms is refused; a click at t+1200 ms
        /// runs and re-stamps.
        /// </summary>
        private bool CanExecuteAnyRefreshQuery()
        {
            var executeAnyReQueryAllowed = false;

            var timeStampForAnyReQuery = TimeStampForAnyRefreshQuery;
            if (timeStampForAnyReQuery == 0d ||
                (GetNowTimeStamp() - timeStampForAnyReQuery) > 1000 /* milliseconds */)
            {
                executeAnyReQueryAllowed = true;
            }

            return executeAnyReQueryAllowed;
        }
        #endregion AnyRefreshQueryAllowed
        #endregion Command helper methods

        #region ApplyUpdatedQueryPropsCmd
        /// <summary>
        /// A bool parameter is used as given; anything else, including null, counts as true.
        /// UpdateActiveModel always runs first because it is the left operand. Values are
        /// re-queried unless it reports no change and the flag is an explicit false.
        /// </summary>
        private void ApplyUpdatedQueryProps(object forceReQueryValues)
        {
            bool natureOfQueryBinding = false;
            if (forceReQueryValues is bool reQueryBinding) { natureOfQueryBinding = reQueryBinding; }
            else { natureOfQueryBinding = true; /* the default to ensure query would be valid */ }

            if (NetworkQueryProps.UpdateActiveModel(logAction: false) || natureOfQueryBinding)
            {
                RefreshQueryValuesInternal();
            }
        }
        #endregion

#region Query and Identify Methods
        #region Secondary item TYpeOf handling for state containers with details of travel attributes and network dataset elements
        /// <summary>
        /// Predicate for the tree behavior: true only for element items whose root has a parent.
        /// QueryActiveElementModels treats that parent as the primary element that owns an
        /// adjacency sub-tree.
        /// </summary>
        public bool IsSecondaryNetworkDatasetElement(object itemData)
        {
            if (itemData is NetworkDatasetElementViewModel networkDatasetElement)
            {
                return IsSecondaryNetworkDatasetElement(networkDatasetElement);
            }
            return false;
        }

        public bool IsSecondaryNetworkDatasetElement(NetworkDatasetElementViewModel elem)
        {
            if (elem == null)
            {
                return false;
            }
            return elem.Root.Parent != null;
        }
        #endregion

        #region Heirarchy relationship helper methods
        /// <summary>
        /// Strict ancestor test for the tree selection behavior: an item is not its own ancestor,
        /// and inputs that are not query items give false.
        /// </summary>
        public bool IsAncestorRelationship(object ancestorCandidateItemData, object targetItemData)
        {
            if (ancestorCandidateItemData is NetworkQueryViewModelBase ancestorCandidateNetworkQueryItem)
            {
                if (targetItemData is NetworkQueryViewModelBase targetNetworkQueryItem)
                {
                    return IsAncestorRelationship(ancestorCandidateNetworkQueryItem, targetNetworkQueryItem);
                }
            }
            return false;
        }

        public bool IsAncestorRelationship(NetworkQueryViewModelBase ancestorCandidateNetworkQueryItem, NetworkQueryViewModelBase targetNetworkQueryItem)
        {
            if (ancestorCandidateNetworkQueryItem == null || targetNetworkQueryItem == null)
            {
                return false;
            }
            if (ancestorCandidateNetworkQueryItem == targetNetworkQueryItem)
            {
                return false;
            }
            return IsAncestorOrSelfRelationship(ancestorCandidateNetworkQueryItem, targetNetworkQueryItem);
        }

        /// <summary>
        /// Walks up from the target through Parent links, comparing each node with the candidate
        /// using the given comparer, or default equality when none is given. The walk stops at the
        /// first RootNetworkQueryViewModel. Example: candidate R and target chain E, then G, then R
        /// return true on the third comparison.
        /// </summary>
        private static bool IsAncestorOrSelfRelationship(
            NetworkQueryViewModelBase ancestorOrSelfCandidateNetworkQueryItem,
            NetworkQueryViewModelBase targetNetworkQueryItem,
            IEqualityComparer<NetworkQueryViewModelBase> equalityComparer = null)
        {
            if (ancestorOrSelfCandidateNetworkQueryItem == null || targetNetworkQueryItem == null)
            {
                return false;
            }
            if (equalityComparer == null)
            {
                equalityComparer = EqualityComparer<NetworkQueryViewModelBase>.Default;
            }
            if (equalityComparer.Equals(ancestorOrSelfCandidateNetworkQueryItem, targetNetworkQueryItem))
            {
                return true;
            }
            if (targetNetworkQueryItem is RootNetworkQueryViewModel)
            {
                return false;
            }
            targetNetworkQueryItem = targetNetworkQueryItem.Parent;
            while (targetNetworkQueryItem != null)
            {
                if (equalityComparer.Equals(ancestorOrSelfCandidateNetworkQueryItem, targetNetworkQueryItem))
                {
                    return true;
                }
                if (targetNetworkQueryItem is RootNetworkQueryViewModel)
                {
                    targetNetworkQueryItem = null;
                }
                else
                {
                    targetNetworkQueryItem = targetNetworkQueryItem.Parent;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Finds, in the target tree, the node that matches a node taken from another tree. It
        /// checks the target node itself, then descends into the first child that matches the
        /// search item or one of its ancestors, recursing until an equal node is found. It returns
        /// null for null inputs, for a root search item that did not match, or when no child
        /// qualifies.
        /// </summary>
        public NetworkQueryViewModelBase FindItem(NetworkQueryViewModelBase ancestorOrSelfTargetNetworkQueryItemInTargetTree, NetworkQueryViewModelBase searchNetworkQueryItemInSourceTree, IEqualityComparer<NetworkQueryViewModelBase> equalityComparer)
        {
            if (ancestorOrSelfTargetNetworkQueryItemInTargetTree == null || searchNetworkQueryItemInSourceTree == null)
            {
                return null;
            }
            if (equalityComparer == null)
            {
                equalityComparer = EqualityComparer<NetworkQueryViewModelBase>.Default;
            }
            if (equalityComparer.Equals(searchNetworkQueryItemInSourceTree, ancestorOrSelfTargetNetworkQueryItemInTargetTree))
            {
                return ancestorOrSelfTargetNetworkQueryItemInTargetTree;
            }
            if (searchNetworkQueryItemInSourceTree is RootNetworkQueryViewModel)
            {
                return null;
            }
            if (ancestorOrSelfTargetNetworkQueryItemInTargetTree is ContainerNetworkQueryViewModelBase containerNetworkQueryItem)
            {
                foreach (var childOfAncestorOrSelfTargetNetworkQueryItem in containerNetworkQueryItem.Children)
                {
                    if (IsAncestorOrSelfRelationship(childOfAncestorOrSelfTargetNetworkQueryItem, searchNetworkQueryItemInSourceTree, equalityComparer))
                    {
                        return FindItem(childOfAncestorOrSelfTargetNetworkQueryItem, searchNetworkQueryItemInSourceTree, equalityComparer);
                    }
                }
            }
            else
            {
                if (equalityComparer.Equals(searchNetworkQueryItemInSourceTree, ancestorOrSelfTargetNetworkQueryItemInTargetTree))
                {
                    return ancestorOrSelfTargetNetworkQueryItemInTargetTree;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the active primary's adjacency sub-tree for the first group of the given
        /// element type, then returns that group's element with the given EID. It returns null for
        /// an Undefined type, a negative EID, missing adjacencies or no match.
        /// </summary>
        public NetworkDatasetElementViewModel FindSecondaryNetworkDatasetElementItem(NDElementType eltType, long eid)
        {
            var adjacenciesRootItem = PrimaryActiveNetworkElementQueryItem?.AdjacenciesRoot;
            if (eltType == NDElementType.Undefined || eid < 0 || adjacenciesRootItem == null)
            {
                return null;
            }
            foreach (var adjCandElts in adjacenciesRootItem.Children)
            {
                if (adjCandElts is ElementTypeNetworkQueryViewModel adjacentElementTypesItem)
                {
                    if (adjacentElementTypesItem.ElementType == eltType)
                    {
                        List<NetworkDatasetElementViewModel> elts = new List<NetworkDatasetElementViewModel>();
                        // Note we should probably not allow investigating of selection candidate from among an existing query result
                        // Because in such a case we would need to consider if the item found is memebr of a primary .. or an indirect
                        // candidate given the user is starting a new query
                        QueryNetworkDatasetElementItems(adjacentElementTypesItem, ref elts);
                        return elts.FirstOrDefault(elt => elt.EID == eid);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Flattens the element items under a node into elts, depth-first in tree order. Containers
        /// are only traversed; other node kinds are skipped.
        /// </summary>
        public void QueryNetworkDatasetElementItems(NetworkQueryViewModelBase ancestorOrSelfTargetNetworkQueryItemInTargetTree, ref List<NetworkDatasetElementViewModel> elts)
        {
            if (ancestorOrSelfTargetNetworkQueryItemInTargetTree == null || elts == null)
            {
                return;
            }
            if (ancestorOrSelfTargetNetworkQueryItemInTargetTree is ContainerNetworkQueryViewModelBase container)
            {
                foreach (var qryItem in container.Children)
                {
                    QueryNetworkDatasetElementItems(
                        ancestorOrSelfTargetNetworkQueryItemInTargetTree: qryItem,
                        elts: ref elts
                        );
                }
            }
            else if (ancestorOrSelfTargetNetworkQueryItemInTargetTree is NetworkDatasetElementViewModel networkDatasetElement)
            {
                elts.Add(networkDatasetElement);
            }
        }

        /// <summary>
        /// Presumes NetworkElementsRootItem is set; a null result from GetElements becomes an empty
        /// array.
        /// </summary>
        public IEnumerable<NetworkDatasetElementViewModel> QueryPrimaryNetworkDatasetElementItems()
             => NetworkElementsRootItem.GetElements() ?? Array.Empty<NetworkDatasetElementViewModel>();

        /// <summary>
        /// Both finds use the structural comparer, so items are matched by content rather than by
        /// instance. This lets an item from an adjacency sub-tree be located among the primary
        /// items.
        /// </summary>
        public NetworkQueryViewModelBase FindPrimaryItem(
              NetworkQueryViewModelBase searchNetworkQueryItem
              )
        {
            return FindItem(
                ancestorOrSelfTargetNetworkQueryItemInTargetTree: NetworkElementsRootItem,
                searchNetworkQueryItemInSourceTree: searchNetworkQueryItem,
                equalityComparer: NetworkQueryViewModelStructuralEqualityComparer.Factory
                );
        }

        public NetworkQueryViewModelBase FindSecondaryItem(
              NetworkQueryViewModelBase searchNetworkQueryItem
              )
        {
            return FindItem(
                ancestorOrSelfTargetNetworkQueryItemInTargetTree: PrimaryActiveNetworkElementQueryItem?.AdjacenciesRoot,
                searchNetworkQueryItemInSourceTree: searchNetworkQueryItem,
                equalityComparer: NetworkQueryViewModelStructuralEqualityComparer.Factory
                );
        }

        /// <summary>
        /// True when the search item, or any of its ancestors up to a root, structurally matches
        /// the primary root.
        /// </summary>
        public bool IsMemberOfPrimaryItems(
              NetworkQueryViewModelBase searchNetworkQueryItem
              )
        {
            return IsAncestorOrSelfRelationship(
                ancestorOrSelfCandidateNetworkQueryItem: NetworkElementsRootItem,
                targetNetworkQueryItem: searchNetworkQueryItem,
                equalityComparer: NetworkQueryViewModelStructuralEqualityComparer.Factory
                );
        }
        #endregion


        #region NetworkElementsRootItem Refresh Methods
        /// <summary>
        /// Clears the pane message state and rebuilds the caption. When the connection has a
        /// verbose description, it is joined to the base title through the format resource. TabText
        /// is filled only when it is blank.
        /// </summary>
        internal void ResetStatus()
        {
            ShowMessageLabel = false;
            MessageSeverity = Severity.None;
            MessageType = MessageType.None;
            MessageLabel = string.Empty;
            var basicDockPaneTitle = LocalResources.NetworkElementsExploreDockPaneViewRes.DockPaneBaseTitle;
            if (string.IsNullOrWhiteSpace(TabText))
            {
                TabText = basicDockPaneTitle;
            }
            var caption = basicDockPaneTitle;
            var expandedTitleDescriptor = NDDataSourceConnection?.QueryStandaloneSingleLineDescription(verbose: true) ?? String.Empty;
            if (!string.IsNullOrWhiteSpace(expandedTitleDescriptor))
            {
                caption = string.Format(LocalResources.NetworkElementsExploreDockPaneViewRes.DockPaneExpandedTitleFormat2Arg,
                                              basicDockPaneTitle, expandedTitleDescriptor);
            }
            Caption = caption;
        }

        /// <summary>
        /// Compares newly queried travel mode candidates with the current query props and decides
        /// how much to refresh. Reset means a new data source. Query means the source, a layer
        /// travel mode or its temporal settings changed. Basic means only the offered candidate
        /// lists differ. TemporalSettingsLockedStatus means an unchanged layer source; otherwise
        /// None.
        /// </summary>
        internal (NetworkQueryUtils.QueryRefreshType           qryRefreshType,
                  NetworkQueryPropsData                        apply_nqpd,
                  TravelModeQueryContextDataCandidatesSet      apply_tmqCandidatesSet,
                  int                                          default_tmqctxtDataFromNDActiveIndex,
                  int                                          default_tmqctxtDataFromLayerActiveIndex) InternalMergeQueryIntoApplySchemaData(
                                                                                   bool updatedNetworkDataSource,
                                                                                   TravelModeQueryContextDataCandidatesSet tmQueryCandidatesSet,
                                                                                   int default_tmqctxtDataFromNDActiveIndex,
                                                                                   int default_tmqctxtDataFromLayerActiveIndex)
        {
            // Works on a new candidate set built from the input; the custom travel mode is written
            // into it below.
            var query_tmqCandidates = new TravelModeQueryContextDataCandidatesSet(tmQueryCandidatesSet);

            // -1 marks that no active index is chosen yet, until a match or a caller default is
            // used.
            var tmqctxtDataFromNDActiveIndex = -1;
            var tmqctxtDataFromLayerActiveIndex = -1;

            // With no active travel mode, the default context data is used, and its source type
            // becomes the requested source type for the comparisons below.
            var apply_tmqctxtData = NetworkQueryProps?.ActiveTravelMode?.ContextData ?? default(TravelModeQueryContextData);
            var requestedSourceType = apply_tmqctxtData.ContextSourceType;
            var apply_sourceType = requestedSourceType;
            var requiresQuery = false;
            var requiresBasicRefresh = false;

            // Temporal values start from the defaults. Only the same-data-source path replaces
            // them, with the current or layer-sourced settings.
            var (apply_synchronizeUsage, apply_day, apply_calDate, apply_todDate, apply_timeRefUsage) =
                NetworkQueryTemporalPropsData.DefaultFactory.ToTuple();

            // Same data source: the user's choices are kept wherever the new candidates still
            // contain them.
            if (!updatedNetworkDataSource && NetworkQueryProps != null)
            {
                var foundNetworkDatasetMatch = false;
                var foundLayerMatch = false;
                var changedLayerTravelMode = false;
                if (NetworkQueryProps.CustomSourceTravelMode != null)
                {
                    query_tmqCandidates.TravelModeDataFromCustom = NetworkQueryProps.CustomSourceTravelMode.ContextData;
                }

                var matchIndex = -1;
                // FindMatch gives the index of the current network dataset travel mode among the
                // new candidates, or a negative value. With no match, the caller's default index
                // is used.
                matchIndex = TravelModeQueryContextData.FindMatch(
                    NetworkQueryProps.ActiveTravelModeFromNetworkDataset?.ContextData ?? default,
                    query_tmqCandidates.TravelModeDatasFromNetworkDataset
                    );
                if (matchIndex >= 0)
                {
                    foundNetworkDatasetMatch = true;
                    tmqctxtDataFromNDActiveIndex = matchIndex;
                }
                else
                {
                    tmqctxtDataFromNDActiveIndex = default_tmqctxtDataFromNDActiveIndex;
                }

                var activeTravelModeFromLayer = NetworkQueryProps.ActiveTravelModeFromLayer?.ContextData ?? default;
                matchIndex = TravelModeQueryContextData.FindMatch(
                    activeTravelModeFromLayer,
                    query_tmqCandidates.TravelModeDatasFromLayer
                    );
                if (matchIndex >= 0)
                {
                    foundLayerMatch = true;
                    tmqctxtDataFromLayerActiveIndex = matchIndex;
                    // A layer match can still differ in content. AreIdentical detects that, and
                    // the travel mode is marked as changed, which forces a query when the source
                    // is Layer.
                    changedLayerTravelMode = !TravelModeQueryContextData.AreIdentical(query_tmqCandidates.TravelModeDatasFromLayer[matchIndex], activeTravelModeFromLayer);
                }
                else
                {
                    tmqctxtDataFromLayerActiveIndex = default_tmqctxtDataFromLayerActiveIndex;
                }

                // Handle when the requested source is no longer available
                if (apply_sourceType == NDTravelModeContextSourceType.NetworkDataset && !foundNetworkDatasetMatch)
                {
                    // Example: the user chose a network dataset travel mode that is no longer
                    // among the candidates. The source falls back to None, which differs from the
                    // requested source and forces a Query with the None travel mode.
                    apply_sourceType = NDTravelModeContextSourceType.None;
                }
                if (apply_sourceType == NDTravelModeContextSourceType.Layer && !foundLayerMatch)
                {
                    apply_sourceType = NDTravelModeContextSourceType.None;
                }

                // Handle temporal settings
                var changedLayerTemporalSettings = false;
                var current_synchronizeUsage = NetworkQueryProps.SynchronizeUsage;
                var current_day = NetworkQueryProps.DayOfWeek;
                var current_calDate = NetworkQueryProps.CalendarDate;
                var current_todDate = NetworkQueryProps.TimeOfDay;
                var current_timeRefUsage = NetworkQueryProps.TimeReferenceUsage;
                var currentTemporalPropsData = new NetworkQueryTemporalPropsData(NetworkQueryProps.ActiveNetworkQueryPropsData.TemporalPropsData);
                var lookupLayerSourcedTemporalPropsDatas = LayerSourcedNetworkQueryTemporalPropsData.ToDictionary(query_tmqCandidates.LayerSourcedTemporalPropsDatas);
                // True only when the active source is Layer and the props ask for layer temporal
                // settings. That source type implies a layer match was found, so
                // tmqctxtDataFromLayerActiveIndex is a valid index below.
                var useTemporalSettingsFromLayer =
                    apply_sourceType == NDTravelModeContextSourceType.Layer &&
                    NetworkQueryProps?.UseTemporalSettingsFromLayer == true;
                if (useTemporalSettingsFromLayer)
                {
                    var layerTravelMode = query_tmqCandidates.TravelModeDatasFromLayer[tmqctxtDataFromLayerActiveIndex];
                    // Layer temporal settings are looked up by source layer path. When the layer
                    // has none, the source drops to None, which forces a Query below.
                    if (lookupLayerSourcedTemporalPropsDatas.TryGetValue(layerTravelMode.SourceLayerPath, out var layerSourcedTemporalPropsData))
                    {
                        // default to the settings as they exist on the layer against which the tool is presumed to be executing.
                        changedLayerTemporalSettings = !NetworkQueryTemporalPropsData.AreEquivalent(layerSourcedTemporalPropsData.TemporalPropsData, currentTemporalPropsData);
                        (current_synchronizeUsage, current_day, current_calDate, current_todDate, current_timeRefUsage) =
                            layerSourcedTemporalPropsData.TemporalPropsData.ToTuple();
                    }
                    else
                    {
                        apply_sourceType = NDTravelModeContextSourceType.None;
                    }
                }

                apply_synchronizeUsage = current_synchronizeUsage;
                apply_day = current_day;
                apply_calDate = current_calDate;
                apply_todDate = current_todDate;
                apply_timeRefUsage = current_timeRefUsage;

                // A source change always requires a Query and resets the travel mode to the None
                // candidate.
                if (apply_sourceType != requestedSourceType)
                {
                    requiresQuery = true;
                    apply_tmqctxtData = query_tmqCandidates.TravelModeDataFromNone;
                }
                else if (apply_sourceType == NDTravelModeContextSourceType.Layer)
                {
                    // Uses a non-short-circuit OR. A changed layer travel mode or changed layer
                    // temporal settings forces a Query, but only a changed travel mode replaces
                    // the context data.
                    requiresQuery = changedLayerTravelMode | changedLayerTemporalSettings;
                    if (changedLayerTravelMode)
                    {
                        apply_tmqctxtData = query_tmqCandidates.TravelModeDatasFromLayer[tmqctxtDataFromLayerActiveIndex];
                    }
                }

                // When no query is needed, a Basic refresh is still required if the offered lists
                // no longer match the candidates. That covers different counts, an offered mode
                // with no match, a layer mode whose content differs, and temporal settings missing
                // on either side or not equivalent.
                if (!requiresQuery)
                {
                    // compare the available travel mode candidates with those currently offered
                    var ndCandidatesCount = query_tmqCandidates.TravelModeDatasFromNetworkDataset?.Length ?? 0;
                    var layerCandidatesCount = query_tmqCandidates.TravelModeDatasFromLayer?.Length ?? 0;
                    if (ndCandidatesCount != (NetworkQueryProps.NetworkDatasetSourcedTravelModes?.Count ?? 0))
                    {
                        requiresBasicRefresh = true;
                    }
                    else if (layerCandidatesCount != (NetworkQueryProps.LayerSourcedTravelModes?.Count ?? 0))
                    {
                        requiresBasicRefresh = true;
                    }
                    else
                    {
                        for (int ndIndex = 0; ndIndex < ndCandidatesCount; ndIndex++)
                        {
                            matchIndex = TravelModeQueryContextData.FindMatch(
                                NetworkQueryProps.NetworkDatasetSourcedTravelModes[ndIndex].ContextData,
                                query_tmqCandidates.TravelModeDatasFromNetworkDataset
                                );
                            if (matchIndex < 0)
                            {
                                requiresBasicRefresh = true;
                                break;
                            }
                        }
                        if (!requiresBasicRefresh)
                        {
                            for (int layerIndex = 0; layerIndex < layerCandidatesCount; layerIndex++)
                            {
                                var offeredTravelMode = NetworkQueryProps.LayerSourcedTravelModes[layerIndex].ContextData;
                                matchIndex = TravelModeQueryContextData.FindMatch(
                                    offeredTravelMode,
                                    query_tmqCandidates.TravelModeDatasFromLayer
                                    );
                                if (matchIndex < 0)
                                {
                                    requiresBasicRefresh = true;
                                    break;
                                }
                                var candidateTravelMode = query_tmqCandidates.TravelModeDatasFromLayer[matchIndex];
                                if (!TravelModeQueryContextData.AreIdentical(candidateTravelMode, offeredTravelMode))
                                {
                                    requiresBasicRefresh = true;
                                    break;
                                }
                                var equivalentTemporalSettings = true;
                                if (lookupLayerSourcedTemporalPropsDatas.TryGetValue(candidateTravelMode.SourceLayerPath, out var candidateTemporalPropsData))
                                {
                                    if (NetworkQueryProps.LookupTemporalQuerySettingsFromLayerDatas.TryGetValue(candidateTravelMode.SourceLayerPath, out var offeredTemporalPropsData))
                                    {
                                        equivalentTemporalSettings = NetworkQueryTemporalPropsData.AreEquivalent(candidateTemporalPropsData.TemporalPropsData, offeredTemporalPropsData.TemporalPropsData);
                                    }
                                    else
                                    {
                                        equivalentTemporalSettings = false;
                                    }
                                }
                                else
                                {
                                    equivalentTemporalSettings = false;
                                }
                                if (!equivalentTemporalSettings)
                                {
                                    requiresBasicRefresh = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // New data source: earlier choices are dropped and the caller's default indexes
                // apply. The travel mode starts as the None candidate and switches to the default
                // network dataset candidate when one exists and its context name does not match
                // the empty string.
                tmqctxtDataFromNDActiveIndex = default_tmqctxtDataFromNDActiveIndex;
                tmqctxtDataFromLayerActiveIndex = default_tmqctxtDataFromLayerActiveIndex;
                apply_tmqctxtData = query_tmqCandidates.TravelModeDataFromNone;
                if (default_tmqctxtDataFromNDActiveIndex >= 0)
                {
                    var currentTMCD = query_tmqCandidates.TravelModeDatasFromNetworkDataset[default_tmqctxtDataFromNDActiveIndex];
                    var doSkipNothingCandidate = !currentTMCD.ContextName.IsEquivalent(String.Empty, StringComparison.OrdinalIgnoreCase);
                    if (doSkipNothingCandidate)
                    {
                        apply_tmqctxtData = currentTMCD;
                    }
                }
            }

            // Tested in this order, so Reset beats Query, Query beats Basic, and Basic beats the
            // layer temporal lock status.
            var qryRefreshType = NetworkQueryUtils.QueryRefreshType.None;
            if (updatedNetworkDataSource)
            {
                qryRefreshType = NetworkQueryUtils.QueryRefreshType.Reset;
            }
            else if (requiresQuery)
            {
                qryRefreshType = NetworkQueryUtils.QueryRefreshType.Query;
            }
            else if (requiresBasicRefresh)
            {
                qryRefreshType = NetworkQueryUtils.QueryRefreshType.Basic;
            }
            else if (apply_sourceType == NDTravelModeContextSourceType.Layer)
            {
                qryRefreshType = NetworkQueryUtils.QueryRefreshType.TemporalSettingsLockedStatus;
            }
            else
            {
                qryRefreshType = NetworkQueryUtils.QueryRefreshType.None;
            }

            // The applied props pair the chosen travel mode with the temporal settings decided
            // above; on the new-data-source path these are the defaults.
            var apply_nqpd = new NetworkQueryPropsData(
                apply_tmqctxtData,
                new NetworkQueryTemporalPropsData(
                    apply_synchronizeUsage,
                    apply_day,
                    apply_calDate,
                    apply_todDate,
                    apply_timeRefUsage));

            return (
                qryRefreshType,
                apply_nqpd,
                query_tmqCandidates,
                tmqctxtDataFromNDActiveIndex,
                tmqctxtDataFromLayerActiveIndex
                );
        }

        /// <summary>
        /// Applies the merge result. None does nothing, and TemporalSettingsLockedStatus only
        /// reloads temporal settings from the active layer. The other types rebuild or update the
        /// schema model and push the props and travel mode context into NetworkQueryProps. They
        /// rebuild the attribute list except for Basic, then clear the tree for Reset or re-query
        /// it for Query.
        /// </summary>
        internal void InternalUpdateSchemaData(
            NetworkQueryUtils.QueryRefreshType qryRefreshType,
            NetworkQueryPropsData apply_nqpd,
            TravelModeQueryContextDataCandidatesSet tmApplyCandidatesSet,
            int tmqctxtDataFromNDActiveIndex,
            int tmqctxtDataFromLayerActiveIndex)
        {
            if (qryRefreshType == NetworkQueryUtils.QueryRefreshType.None)
            {
                return;
            }

            if (qryRefreshType == NetworkQueryUtils.QueryRefreshType.TemporalSettingsLockedStatus)
            {
                if (NetworkQueryProps != null && NetworkQueryProps.ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer)
                {
                    var sourceLayerPath = NetworkQueryProps.ActiveTravelModeFromLayer?.ContextData.SourceLayerPath ?? String.Empty;
                    // Layer paths are compared case-insensitively. When none matches,
                    // FirstOrDefault yields the default value, which is passed on as it is.
                    var lockedTemporalPropsData = tmApplyCandidatesSet.LayerSourcedTemporalPropsDatas
                        .FirstOrDefault(propsData => String.Equals(propsData.SourceLayerPath, sourceLayerPath, StringComparison.OrdinalIgnoreCase));
                    NetworkQueryProps.ResetTemporalSettingsFromLayerProperties(lockedTemporalPropsData);
                }
                return;
            }

            // A Basic refresh keeps the schema model only when one already exists; otherwise it
            // builds one like the other refresh types.
            if (qryRefreshType != NetworkQueryUtils.QueryRefreshType.Basic ||
                this.SchemaQueryContextModel == null)
            {
                NetworkSourceSchemaData[] networkSourceSchemaDatas = null;
                TravelAttributeSchemaData[] travelAttributeSchemaDatas = null;
                // Attributes are read only when the schema lists sources. The default travel
                // attribute entries come first, followed by one entry per schema attribute.
                if (NDXSchemaProperties.Sources?.Any() == true)
                {
                    networkSourceSchemaDatas = NDXSchemaProperties.Sources.Select(
                        ndsrc => new NetworkSourceSchemaData(ndsrc)).ToArray();
                    var travelAttributeSchemaDatasDefaults = TravelAttributeSchemaData.DefaultTravelAttributesSchemaDataFactoryProvider();
                    var possibleTravelAttributesSchemaData = NDXSchemaProperties.Attributes?.Select(
                        ndattr => new TravelAttributeSchemaData(ndattr)) ?? Array.Empty<TravelAttributeSchemaData>();
                    var travelAttributeSchemaDatasList = new List<TravelAttributeSchemaData>();
                    travelAttributeSchemaDatasList.AddRange(travelAttributeSchemaDatasDefaults);
                    travelAttributeSchemaDatasList.AddRange(possibleTravelAttributesSchemaData);
                    travelAttributeSchemaDatas = travelAttributeSchemaDatasList.ToArray();
                }
                else
                {
                    networkSourceSchemaDatas = Array.Empty<NetworkSourceSchemaData>();
                    travelAttributeSchemaDatas = Array.Empty<TravelAttributeSchemaData>();
                }

                SchemaQueryContextModel = new NetworkSchemaQueryContextModel(
                    netSourceSchemaDataArray: networkSourceSchemaDatas,
                    travelAttributeSchemaDataArray: travelAttributeSchemaDatas,
                    tmqctxtCandidatesSet: tmApplyCandidatesSet
                    );
            }
            else
            {
                SchemaQueryContextModel.TravelModeQueryContextDataCandidatesSet = tmApplyCandidatesSet;
            }

            // SchemaQueryContextModel is never null here: the branch above either built it or kept
            // an existing one, which the code below relies on.
            NetworkQueryProps.ActiveNetworkQueryPropsData = apply_nqpd;
            NetworkQueryProps.InitializeQueryProps();
            NetworkQueryProps.CanSupportUseTimeReference = SchemaQueryContextModel.CanUseTimeReference;
            NetworkQueryProps.InitializeTravelModeContext(tmApplyCandidatesSet, tmqctxtDataFromNDActiveIndex, tmqctxtDataFromLayerActiveIndex);
            if (qryRefreshType != NetworkQueryUtils.QueryRefreshType.Basic)
            {
                var tmqctxtData = NetworkQueryProps.ActiveTravelMode?.ContextData
                    ?? new TravelModeQueryContextData(NDTravelModeContextSourceType.None)
                    ;
                var sharedSchemaDatas = SchemaQueryContextModel.TravelAttributeSchemaDataArray;
                var queryvAttributeItemTemplates =
                    sharedSchemaDatas?.Select(
                        sd => new TravelAttributeQueryItemViewModel(sd, tmqctxtData))?.ToArray()
                    ?? Array.Empty<TravelAttributeQueryItemViewModel>();
                // Replaces the items in place instead of assigning a new collection, so
                // TravelAttributesItemsView, built over this same collection, keeps observing it.
                TravelAttributes.Clear();
                foreach (var attrTemplate in queryvAttributeItemTemplates)
                {
                    TravelAttributes.Add(attrTemplate);
                }
            }

            if (qryRefreshType == NetworkQueryUtils.QueryRefreshType.Reset)
            {
                InternalResetContent();
            }
            else if (qryRefreshType == NetworkQueryUtils.QueryRefreshType.Query)
            {
                // ReQueryAsync is async void and is not awaited, so this method returns before the
                // re-query finishes.
                ReQueryAsync();
            }
        }

        /// <summary>
        /// A stored by-elements definition applies only if it has element IDs and matches the
        /// current project, map, equivalent connection data and equal query props. It expects
        /// NDDataSourceConnection to be set; active props that do not implement IEquatable fail the
        /// check.
        /// </summary>
        internal bool IsApplicableQueryByElementsDefinition(NetworkQueryByElementsDefinition qeltsDef)
        {
            if (qeltsDef == null || !qeltsDef.PrimaryEIDsByEltType.Any())
            {
                return false;
            }
            if (qeltsDef.ProjectID != NDDataSourceConnection.ProjectID)
            {
                return false;
            }
            if (qeltsDef.MapID != NDDataSourceConnection.MapID)
            {
                return false;
            }
            if (!NDDataSourceConnectionsManager.AreEquivalent(qeltsDef.DataSourceConnectionData, NDDataSourceConnection.Data))
            {
                return false;
            }
            if (!(NetworkQueryProps.ActiveNetworkQueryPropsData is IEquatable<NetworkQueryPropsData> activeNetworkQueryPropsData) ||
                !activeNetworkQueryPropsData.Equals(qeltsDef.NetworkQueryPropsData))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bundles the current project, map, connection data and query props with the elements
        /// grouped by type. Null or empty elements, or a connection without data, give null.
        /// </summary>
        internal NetworkQueryByElementsDefinition GetActiveQueryByElementsDefinition(
            IEnumerable<NetworkDatasetElement> elts
            )
        {
            var ndSourceConnectionModel = NDDataSourceConnection;
            if (elts == null || !elts.Any() ||
                ndSourceConnectionModel?.HasData != true)
            {
                return null;
            }

            var eidsByEltType = NetworkDatasetElement.SplitIntoEIDsByEltType(elts);

            var projectID = NDDataSourceConnection.ProjectID;
            var mapID = NDDataSourceConnection.MapID;
            var dscd = ndSourceConnectionModel.Data;
            var nqpd = NetworkQueryProps.ActiveNetworkQueryPropsData;
            return new NetworkQueryByElementsDefinition(
                projectID, mapID, dscd, nqpd,
                eidsByEltType);
        }

        /// <summary>
        /// Chooses at most one information message, checked in order: no connection, a
        /// service-based connection, then no identified elements. With none, the label stays empty
        /// from ResetStatus and is hidden.
        /// </summary>
        internal void UpdateStatus()
        {
            ResetStatus();
            var statusMessage = string.Empty;
            var ndSourceConnectionModel = NDDataSourceConnection;
            if (ndSourceConnectionModel == null)
            {
                statusMessage = LocalResources.NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_None;
            }
            else if (ndSourceConnectionModel.UsesService)
            {
                statusMessage = LocalResources.NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_Service;
            }
            else if (!HasData)
            {
                statusMessage = LocalResources.NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkHasNoIdentifiedNetworkDatasetElements;
            }

            if (!string.IsNullOrWhiteSpace(statusMessage))
            {
                MessageType = MessageType.Information;
                MessageLabel = statusMessage;
            }
            ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
        }
        #endregion NetworkElementsRootItem Refresh Methods

        #region Execute Network Element and Travel Attribute Queries
        #region Connect to viewed map data
        /// <summary>
        /// Property changes may arrive off the UI thread; outside test mode they are re-dispatched
        /// synchronously to it. Only the travel mode filter flag is handled, by updating the filter
        /// of the existing view.
        /// </summary>
        private void NetworkQueryProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action<object, PropertyChangedEventArgs>(NetworkQueryProps_PropertyChanged),
                    DispatcherPriority.Normal,
                    sender, e);
                return;
            }
            if (e.PropertyName == nameof(NetworkQueryPropsViewModel.IsTravelModeFilterSet))
            {
                TravelAttributeQueryItemViewModel.ItemsViewUpdateFilter(TravelAttributesItemsView, NetworkQueryProps.IsTravelModeFilterSet);
            }
        }

        /// <summary>
        /// Acts only when the changed schema resolves to connection data equivalent to the pane's
        /// own. It then always marks the schema for re-query but reconnects only when visible; a
        /// hidden pane picks this up in OnShow.
        /// </summary>
        private async void OnNetworkDatasetSchemaChanged(NetworkDatasetSchemaChangedEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action<NetworkDatasetSchemaChangedEventArgs>(OnNetworkDatasetSchemaChanged),
                    DispatcherPriority.Normal,
                    args);
                return;
            }
            var ndSourceConnectionModel = _ndDataSourceConnection;
            if (ndSourceConnectionModel == null)
            {
                return;
            }
            if (!ndSourceConnectionModel.HasData)
            {
                return;
            }
            var project = Project.Current;
            var map = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map;
            var dscd = await NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.FindMatchingDSCD(Project.Current, map, args.SchemaIIV);
            if (!NDDataSourceConnectionsManager.AreEquivalent(dscd, ndSourceConnectionModel.Data))
            {
                return;
            }
            ForceRequerySchema = true;
            if (!IsVisible)
            {
                return;
            }
            UpdateActiveNetworkConnectionDataInternal(project, map, dscd);
        }

        /// <summary>
        /// Moves to the UI thread, then switches the pane to the connection data carried by the
        /// event.
        /// </summary>
        private void OnActiveNetworkConnectionDataChanged(NetworkConnectionDataChangedEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action<NetworkConnectionDataChangedEventArgs>(OnActiveNetworkConnectionDataChanged),
                    DispatcherPriority.Normal,
                    args);
                return;
            }
            UpdateActiveNetworkConnectionDataInternal(args.Project, args.Map, args.DSCD);
        }

        /// <summary>
        /// Handles only element-category sketches that have a map view and a finished geometry.
        /// Before initialization, the sketch is stored for replay; afterwards it is identified only
        /// when connection data exists. Exceptions are traced.
        /// </summary>
        private void OnQuerySketchCompleted(NetworkDatasetQuerySketchToolEventArgs args)
        {
            try
            {
                if (args.Category != NetworkQueryCategory.Elements)
                {
                    return;
                }
                if (args.ActiveMapView != null && args.FinishedSketch != null)
                {
                    if (!IsInitialized)
                    {
                        DelayQueryGeometryArgs = args;
                    }
                    else if (NDDataSourceConnection?.HasData ?? false)
                    {
                        IdentifyByQueryGeometry(args);
                    }
                }
            }
            catch (Exception anyEx)
            {
                Trace.WriteLine(anyEx.Message);
            }
        }

        /// <summary>
        /// Edits of travel mode or temporal property types start a travel mode refresh through the
        /// 500 invoker. That goes through RefreshQueryTravelModesInternal, which skips the
        /// one-second guard but re-stamps it.
        /// </summary>
        private void OnNAPropertyTypeEdited(NAPropertyTypeEditedEventArgs args)
        {
            if (!IsInitialized)
            {
                return;
            }
            var naPropertyType = args.PropertyType;
            var isRelevantPropertyType = IsTravelModeNAPropertyType(naPropertyType) || IsTemporalNAPropertyType(naPropertyType);
            if (!(_ndDataSourceConnection?.HasData ?? false) || !isRelevantPropertyType)
            {
                return;
            }
            if (_updatedNAPropertyTypeRefreshTravelModesInvoker == null)
            {
                _updatedNAPropertyTypeRefreshTravelModesInvoker = new SerialDelayedInvoker(500);
            }
            Util.NonAwaitCall(
                function: () =>
                    _updatedNAPropertyTypeRefreshTravelModesInvoker.Invoke(() =>
                        RefreshQueryTravelModesInternal()
                        )
                    );
        }

        /// <summary>
        /// Serialized by _lockActivated, with Loading shown during the update. Builds a model from
        /// the given data (IDs fall back to -1), runs the connection update with IsInitialized
        /// cleared, then replays a deferred sketch. Errors are traced between banner lines; the
        /// finally block always clears Loading and releases the semaphore.
        /// </summary>
        private async void UpdateActiveNetworkConnectionDataInternal(Project project, Map map, NDDataSourceConnectionData dscd)
        {
            try
            {
                await _lockActivated.WaitAsync();
                Loading = true;
                NDDataSourceConnectionModel ndSourceConnectionModel = null;
                if (project != null && map != null &&
                    NDDataSourceConnectionsManager.IsDefined(dscd))
                {
                    ndSourceConnectionModel = new NDDataSourceConnectionModel(
                        projectID: project?.GetID() ?? -1,
                        mapID: ((IInternalMap)map)?.ID ?? -1,
                        dscd: dscd
                        );
                }
                IsInitialized = false;
                await UpdateNDDataSourceConnectionAsync(project, map, ndSourceConnectionModel);
                IsInitialized = true;

                if (DelayQueryGeometryArgs != null)
                {
                    IdentifyByQueryGeometry(DelayQueryGeometryArgs);
                    DelayQueryGeometryArgs = null;
                }
            }
            catch (Exception anyEx)
            {
                var bannerFormat = "Network Elements Explore Dock Pane: {0}";
                Trace.WriteLine(NAStringExtensions.QueryBannerString(string.Format(bannerFormat, "begin"), null, 60));
                Trace.WriteLine(anyEx.Message);
                Trace.WriteLine(NAStringExtensions.QueryBannerString(string.Format(bannerFormat, "end"), null, 60));
            }
            finally
            {
                Loading = false;
                _lockActivated.Release();
            }
        }

        /// <summary>
        /// Redraws only when the pane is visible and has data. A candidate-geometry change needs a
        /// primary element, a selection-set change needs a secondary element, and the redraw is
        /// forced.
        /// </summary>
        private void OnSelectionSettingsChanged(SelectionSettingsEventArgs args)
        {
            if (!HasData)
            {
                // we dont want this code to run when we have not populated the pane with interesting
                // network elements - at least as badged candidates if not in a primary result.
                return;
            }
            var selectionCandidateChanged = args.PropertyName == SelectionProperty.SelectionCandidateGeometries;
            var selectionSetChanged = args.PropertyName == SelectionProperty.SelectionSetGeometries;
            if (selectionCandidateChanged || selectionSetChanged)
            {
                var (primaryElt, secondaryElt) = QueryActiveElementModels();
                // if the identify pane is visible...
                if (IsVisible)
                {
                    // ...update the graphics as directed by this prop change.
                    if ((selectionCandidateChanged && primaryElt != null) ||
                        (selectionSetChanged && secondaryElt != null))
                    {
                        QueueUpdateActiveIdentifyGraphicsAsync(primaryElt, secondaryElt, forceRedraw: true);
                    }
                }
            }
        }
        #endregion

        
        /// <summary>
        /// Looks up the registered pane instance by its ID and activates and shows it; nothing
        /// happens if the pane is not found or has another type.
        /// </summary>
        internal static void Show()
        {
            if (FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_transportation_NetworkElementsExplore_DockPane") is NetworkElementsExploreDockPaneViewModel vmPane)
            {
                // Invoking show or if visible Activate
                vmPane.Activate(true);
                vmPane.IsVisible = true;
            }
        }
        /// <summary>
        /// Sets the group name of each usage attribute from its schema and the given travel mode.
        /// </summary>
        internal static void UpdateActiveTravelModeGroupNames(TravelModeQueryContextData tmqctxtData, IEnumerable<TravelAttributeQueryItemViewModel> travelAttributes)
        {
            travelAttributes = travelAttributes?.ToArray() ?? Array.Empty<TravelAttributeQueryItemViewModel>();
#region TravelModeGroupNames
            var applicableTravelModeGroupNames = travelAttributes.Where(attr => attr.ItemType == TravelAttributeItemType.Usage)
                                                                 .ToArray();
            foreach (var attr in applicableTravelModeGroupNames)
            {
                attr.GroupName = TravelAttributeQueryItemViewModel.QueryGroupName(attr.Schema, tmqctxtData);
            }
#endregion
        }

        /// <summary>
        /// For each cost the travel mode names (impedance, time, distance), copies that cost
        /// attribute's units onto the item that currently holds the matching role; names compare
        /// case-insensitively. Roles are read as they stand, which in
        /// UpdateTravelModeAssignmentsOfAttributes is before UpdateActiveTravelModeAssignmentTypes
        /// runs.
        /// </summary>
        internal static void UpdateActiveTravelModeUnits(TravelModeQueryContextData tmqctxtData, IEnumerable<TravelAttributeQueryItemViewModel> travelAttributes)
        {
            travelAttributes = travelAttributes?.ToArray() ?? Array.Empty<TravelAttributeQueryItemViewModel>();

#region TravelModeUnits
            var applicableCostAttributes = travelAttributes.Where(attr => attr.ItemType == TravelAttributeItemType.Cost).ToArray();
            if (tmqctxtData.HasImpedance)
            {
                var attr = applicableCostAttributes.FirstOrDefault(attr => attr.Name.IsEquivalent(tmqctxtData.Impedance, StringComparison.OrdinalIgnoreCase));
                if (attr != null)
                {
                    var tma = travelAttributes.FirstOrDefault(tma => tma.ActiveTravelModeAssignmentType == NDTravelModeAttributeAssignmentType.Impedance);
                    if (tma != null)
                    {
                        tma.ActiveUnitsDescriptor = attr.ActiveUnitsDescriptor;
                    }
                }
            }
            if (tmqctxtData.HasTimeCost)
            {
                var attr = applicableCostAttributes.FirstOrDefault(attr => attr.Name.IsEquivalent(tmqctxtData.TimeCost, StringComparison.OrdinalIgnoreCase));
                if (attr != null)
                {
                    var tma = travelAttributes.FirstOrDefault(tma => tma.ActiveTravelModeAssignmentType == NDTravelModeAttributeAssignmentType.TimeCost);
                    if (tma != null)
                    {
                        tma.ActiveUnitsDescriptor = attr.ActiveUnitsDescriptor;
                    }
                }
            }
            if (tmqctxtData.HasDistanceCost)
            {
                var attr = applicableCostAttributes.FirstOrDefault(attr => attr.Name.IsEquivalent(tmqctxtData.DistanceCost, StringComparison.OrdinalIgnoreCase));
                if (attr != null)
                {
                    var tma = travelAttributes.FirstOrDefault(tma => tma.ActiveTravelModeAssignmentType == NDTravelModeAttributeAssignmentType.DistanceCost);
                    if (tma != null)
                    {
                        tma.ActiveUnitsDescriptor = attr.ActiveUnitsDescriptor;
                    }
                }
            }
#endregion
        }

        /// <summary>
        /// Gives each attribute its role in the travel mode. Cost attributes are tested for
        /// impedance, then time cost, then distance cost, so one named as both impedance and time
        /// cost gets Impedance. Restrictions use a case-insensitive set of the mode's names, and
        /// the hierarchy item follows UseHierarchy. Every cost and restriction attribute is
        /// reassigned, defaulting to None.
        /// </summary>
        internal static void UpdateActiveTravelModeAssignmentTypes(TravelModeQueryContextData tmqctxtData, IEnumerable<TravelAttributeQueryItemViewModel> travelAttributes)
        {
            travelAttributes = travelAttributes?.ToArray() ?? Array.Empty<TravelAttributeQueryItemViewModel>();
#region TravelModeAssignmentTypes
            var costAttrs      =                travelAttributes.Where(attr => attr.ItemType == TravelAttributeItemType.Cost      ).ToArray();
            var restrictionAttrs = travelAttributes.Where(attr => attr.ItemType == TravelAttributeItemType.Restriction).ToArray();
            var uhrAttr = travelAttributes.FirstOrDefault(attr => attr.ItemType == TravelAttributeItemType.UseHierarchyPreference);
            // Debug-only assert. In release builds, a missing hierarchy item is simply skipped by
            // the null check below.
            System.Diagnostics.Debug.Assert(uhrAttr != null, $"uhrAttr == null");

            // cost-based
            foreach (var costAttr in costAttrs)
            {
                var tmac = NDTravelModeAttributeAssignmentType.None;

                var attrName = costAttr.Name;

                if (tmqctxtData.HasImpedance                     && attrName.IsEquivalent(tmqctxtData.Impedance    , StringComparison.OrdinalIgnoreCase))
                {
                    tmac = NDTravelModeAttributeAssignmentType.Impedance;
                }
                else if (tmqctxtData.HasTimeCost && attrName.IsEquivalent(tmqctxtData.TimeCost, StringComparison.OrdinalIgnoreCase))
                {
                    tmac = NDTravelModeAttributeAssignmentType.TimeCost;
                }
                else if (tmqctxtData.HasDistanceCost    && attrName.IsEquivalent(tmqctxtData.DistanceCost   , StringComparison.OrdinalIgnoreCase))
                {
                    tmac = NDTravelModeAttributeAssignmentType.DistanceCost;
                }

                costAttr.ActiveTravelModeAssignmentType = tmac;
            }

            // restriction-based, etc.
            var restrictions = new HashSet<string>(tmqctxtData.Restrictions ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            // With an empty restriction list, every restriction attribute gets None.
            var restrictionsDefineTruthTableForAttributes = restrictions.Any();
            foreach (var restrictionAttr in restrictionAttrs)
            {
                var tmac = NDTravelModeAttributeAssignmentType.None;

                var attrName = restrictionAttr.Name;
                if (restrictionsDefineTruthTableForAttributes && restrictions.Contains(attrName))
                {
                    tmac = NDTravelModeAttributeAssignmentType.Restriction;
                }

                restrictionAttr.ActiveTravelModeAssignmentType = tmac;
            }

            // use-hierarchy-referecne
            if (uhrAttr != null)
            {
                var tmac = tmqctxtData.UseHierarchy
                    ? NDTravelModeAttributeAssignmentType.Hierarchy
                    : NDTravelModeAttributeAssignmentType.None
                    ;
                uhrAttr.ActiveTravelModeAssignmentType = tmac;
            }
#endregion
        }
        #endregion

        /// <summary>
        /// Sets the active primary element from the selection, or from the first leaf under the
        /// root. A leaf that is not an element item becomes null.
        /// </summary>
        public void UpdatePrimaryActiveNetworkElementQueryItem()
        {
            PrimaryActiveNetworkElementQueryItem = QueryPrimaryActiveNetworkElementQueryItem() as NetworkDatasetElementViewModel;
        }

        internal NetworkQueryViewModelBase QueryPrimaryActiveNetworkElementQueryItem()
        {
            // With no selection, or with a selection outside the current tree, the search starts at
            // the root. It descends through first children until it reaches an item that is not a
            // container, which may be null for an empty container.
            NetworkQueryViewModelBase activeOrFirstNetworkElementQueryItem = NetworkElementsRootItem;
            if (PrimarySelectedGenericNetworkQueryItem != null && PrimarySelectedGenericNetworkQueryItem.Root == NetworkElementsRootItem)
            {
                activeOrFirstNetworkElementQueryItem = PrimarySelectedGenericNetworkQueryItem;
            }
            while (activeOrFirstNetworkElementQueryItem != null)
            {
                if (activeOrFirstNetworkElementQueryItem is ContainerNetworkQueryViewModelBase container)
                {
                    activeOrFirstNetworkElementQueryItem = container.Children?.FirstOrDefault();
                    continue;
                }
                break;
            }
            return activeOrFirstNetworkElementQueryItem;
        }

        /// <summary>
        /// Same descent for the secondary side, starting only from the secondary selection; with
        /// nothing selected, the active secondary becomes null.
        /// </summary>
        public void UpdateSecondaryActiveNetworkElementQueryItem()
        {
            SecondaryActiveNetworkElementQueryItem = QuerySecondaryActiveNetworkElementQueryItem() as NetworkDatasetElementViewModel;
        }

        internal NetworkQueryViewModelBase QuerySecondaryActiveNetworkElementQueryItem()
        {
            NetworkQueryViewModelBase activeOrFirstNetworkElementQueryItem = SecondarySelectedGenericNetworkQueryItem;
            while (activeOrFirstNetworkElementQueryItem != null)
            {
                if (activeOrFirstNetworkElementQueryItem is ContainerNetworkQueryViewModelBase container)
                {
                    activeOrFirstNetworkElementQueryItem = container.Children?.FirstOrDefault();
                    continue;
                }
                break;
            }

            return activeOrFirstNetworkElementQueryItem;
        }

        #region Query
        /// <summary>
        /// Groups the primary elements' IDs by type, queries their travel attribute values, and
        /// writes each result onto the element model with the same type and EID. Results without a
        /// matching model are ignored. It presumes a connection model exists; afterwards the
        /// message, assignments and values are refreshed, with errors logged.
        /// </summary>
        internal async Task QueryTravelAttributeValuesAsync()
        {
            if (NetworkElementsRootItem == null)
            {
                return;
            }
            var vmPrimaryElts = QueryPrimaryNetworkDatasetElementItems();
            var eltsByEIDs = NetworkDatasetElement.SplitIntoEIDsByEltType(vmPrimaryElts.Select(vm => vm.NetworkDastasetElement));

            var projectID = NDDataSourceConnection.ProjectID;
            var mapID = NDDataSourceConnection.MapID;
            var dscd = NDDataSourceConnection.Data;

            // Asks the active props to reset their query timestamp before the query; the returned
            // value is not used.
            NetworkQueryProps.ActiveNetworkQueryPropsData.InteropFactory(forceResetQueryTimeStamp: true);

            var (elts, qryResultsTimeStampData) = await NetworkAnalysisTransportationModule.QueryTravelAttributeValuesByElementIDsAsync(
                   project: Project.Current,
                   mapView: NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.ToMapView(),
                   dscm: NDDataSourceConnection,
                   nqpd: NetworkQueryProps.ActiveNetworkQueryPropsData,
                   schemaQueryCtxtModel: this.SchemaQueryContextModel,
                   dEIDsByEltType: eltsByEIDs
                   );
            // ToDictionary throws if two primary items share a (type, EID) pair, and this line is
            // outside the try block.
            var dictMatch = vmPrimaryElts.ToDictionary((vmelt) => (vmelt.ElementType, vmelt.EID), (vmelt) => vmelt);
            foreach (var elt in elts)
            {
                if (dictMatch.TryGetValue((elt.ElementType, elt.EID), out var matchingViewModelItem))
                {
                    var travelAttributeValuesQueryResults = elt.TravelAttributeValuesQueryResults;
                    matchingViewModelItem.NetworkDastasetElement.TravelAttributeValuesQueryResults = travelAttributeValuesQueryResults;
                }
            }
            try
            {
                UpdateQueryTemporalResultsSettingsMessage(qryResultsTimeStampData);
                UpdateTravelModeAssignmentsOfAttributes();
                RefreshActiveValuesOfTravelAttributeItems(fullRefresh: true);
            }
            catch (Exception anyEx)
            {
                NAStringExtensions.SafeLogError(nameof(QueryTravelAttributeValuesAsync), anyEx);
            }
        }

        /// <summary>
        /// Re-runs the element query for all current primary elements with the current props, then
        /// rebuilds the tree. The active primary's type and EID are passed as a hint, so the same
        /// element can stay selected. Does nothing without data.
        /// </summary>
        internal  async void ReQueryAsync()
        {
            var project = Project.Current;
            if (HasData)
            {
                // Employ higher-level facility...
                var (primaryElt, secondaryElt) = this.QueryActiveElementModels();

                var mapView = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.ToMapView();
                // Cache definitions/definition of primary/secondary elements in preparation for a new 
                // invocation with tht same potentially only slightly changed schema query properties.
                var (primaryEltType, primaryEIDs) = primaryElt?.QueryIdentifyElementKeyValues ?? (NDElementType.Undefined, -1);
                var eltsByEIDs = NetworkDatasetElement.SplitIntoEIDsByEltType(
                    QueryPrimaryNetworkDatasetElementItems().Select(
                        vm => vm.NetworkDastasetElement).ToArray());

                var (elts, primaryEltCount, qryResultsTimeStampData) =
                    await NetworkAnalysisTransportationModule.QueryNetworkDatasetElementsByElementIDsAsync(
                        project,
                        mapView,
                        NDDataSourceConnection,
                        NetworkQueryProps.ActiveNetworkQueryPropsData,
                        this.SchemaQueryContextModel,
                        eltsByEIDs
                        );

                InternalResetContent(RootFactory(), elts, primaryEltCount, qryResultsTimeStampData, hintPrimaryEltType: primaryEltType, hintPrimaryEID: primaryEIDs);
            }
        }

        #endregion Query and Identify Methods

        #region Identify Methods
        /// <summary>
        /// Defers a graphics update through the 100 invoker; the arguments are captured separately
        /// for each call.
        /// </summary>
        private void QueueUpdateActiveIdentifyGraphicsAsync(NetworkDatasetElement primaryElt = null, NetworkDatasetElement secondaryElt = null, bool forceRedraw = false)
        {
            if (_updateGraphicsDelayedInvoker == null)
            {
                _updateGraphicsDelayedInvoker = new SerialDelayedInvoker(100);
            }
            Util.NonAwaitCall(
                function: () =>
                    _updateGraphicsDelayedInvoker.Invoke(() =>
                        UpdateActiveIdentifyGraphicsAsync(primaryElt:primaryElt, secondaryElt:secondaryElt, forceRedraw)
                        )
                    );
        }
        /// <summary>
        /// With data, it hands the elements to the module's graphics update without awaiting.
        /// Without data, it resets the cached identify geometry.
        /// </summary>
        private  void UpdateActiveIdentifyGraphicsAsync(NetworkDatasetElement primaryElt = null, NetworkDatasetElement secondaryElt = null, bool forceRedraw = false)
        {
            var project = Project.Current;
            if (HasData)
            {
                // Employ higher-level facility...
                var mapView = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.ToMapView();
                NetworkAnalysisTransportationModule.UpdateActiveIdentifyGraphicsAsync(project, mapView, primaryElt, secondaryElt, forceRedraw);
            }
            else
            {
                NetworkAnalysisTransportationModule.ResetCachedIdentifyGeometryAsync(project);
            }
        }
#endregion Identify Methods

        #region Termporal and NAEnvironment Settings Query Methods
        /// <summary>
        /// Date part of the results message: short date for a custom date, localized words for
        /// Today and Now, the weekday name for DayOfWeek, empty otherwise.
        /// </summary>
        private static string GetFormattedDatePart(NASynchronizeUsageType usage, DateTime dt)
        {
            return usage switch
            {
                NASynchronizeUsageType.CustomDateAndTimeOfDay => $"{dt:d}",
                NASynchronizeUsageType.Today                  => LocalResources.NetworkElementsExploreDockPaneViewRes.DatePart_Today,
                NASynchronizeUsageType.DayOfWeek              => $"{dt:dddd}",
                NASynchronizeUsageType.Now                    => LocalResources.NetworkElementsExploreDockPaneViewRes.DatePart_Now,
                _                                             => String.Empty,
            };
        }
        /// <summary>
        /// Time part for the same four usages: long time when seconds are nonzero and the usage is
        /// not Now, otherwise short time. A UTC suffix is added for queries that are not geo-local.
        /// Example: a custom 14:30:15 uses the long pattern, 14:30:00 the short one.
        /// </summary>
        private static string GetFormattedTimePart(
            NASynchronizeUsageType   usage,
            DateTime                 dt,
            bool                     isGeoLocal)
        {
            var usesTimeComponent = usage is
                NASynchronizeUsageType.CustomDateAndTimeOfDay or
                NASynchronizeUsageType.Now or
                NASynchronizeUsageType.Today or
                NASynchronizeUsageType.DayOfWeek
                ;
            var includesSeconds = usesTimeComponent &&
                !(usage == NASynchronizeUsageType.Now) &&
                dt.Second != 0
                ;
            var timePart = String.Empty;
            if (usesTimeComponent)
            {
                timePart = dt.ToString(includesSeconds ? "T" : "t");
                if (!isGeoLocal)
                {
                    timePart += " " + LocalResources.NetworkElementsExploreDockPaneViewRes.TimePart_Suffix_UTC;
                }
            }

            return timePart;
        }
        /// <summary>
        /// Joins the two parts. None uses its own resource, the custom, Today and DayOfWeek usages
        /// join with the list delimiter, Now puts the time in parentheses, and other values give an
        /// empty string.
        /// </summary>
        internal static string GetFormattedDateTime(
            NASynchronizeUsageType   synchronizeUsage,
            DateTime                 dt,
            bool                     isGeoLocalQuery)
        {
            var datePart = GetFormattedDatePart(synchronizeUsage, dt);
            var timePart = GetFormattedTimePart(synchronizeUsage, dt, isGeoLocalQuery);
            var pieceDelim = StringUtility.DefaultListDelimiter(forceSpaceAtEnd: true);
            var queryResultCalenderTimeDescriptor = synchronizeUsage switch
            {
                NASynchronizeUsageType.None => LocalResources.NetworkElementsExploreDockPaneViewRes.QueryTemporalResultsSettings_None,

                NASynchronizeUsageType.CustomDateAndTimeOfDay or
                NASynchronizeUsageType.Today or
                NASynchronizeUsageType.DayOfWeek              => datePart + pieceDelim + timePart,

                NASynchronizeUsageType.Now                    => datePart + " (" + timePart + ")",

                _                                             => String.Empty,
            };
            return queryResultCalenderTimeDescriptor;
        }

        /// <summary>
        /// Shows the temporal results message only when a descriptor exists; an empty descriptor
        /// clears the label and hides it.
        /// </summary>
        internal void UpdateQueryTemporalResultsSettingsMessage(NetworkQueryResultsTimeStampData qryResultsTimeStampData)
        {
            if (this.TravelAttributesValuesMsgInfo == null)
            {
                return;
            }

            #region Temporal Query Results message
            var queryResultCalenderTimeDescriptor = GetFormattedDateTime(qryResultsTimeStampData.ImpliedSynchronizeUsage, qryResultsTimeStampData.OutQueryCalendarDateTime, qryResultsTimeStampData.OutIsGeoLocalQuery);
            var hasDescriptor = !String.IsNullOrWhiteSpace(queryResultCalenderTimeDescriptor);
            var messageText = string.Empty;

            if (hasDescriptor)
            {
                messageText = string.Format(
                    LocalResources.NetworkElementsExploreDockPaneViewRes.QueryTemporalResultsSettings_HeaderAndMessageFormat1Args,
                    queryResultCalenderTimeDescriptor
                    );
            }
            this.TravelAttributesValuesMsgInfo.MessageLabel = messageText;
            this.TravelAttributesValuesMsgInfo.MessageType  =
                (hasDescriptor)
                ? MessageType.Information
                : MessageType.None
                ;
            this.TravelAttributesValuesMsgInfo.ShowMessageLabel = hasDescriptor;
            #endregion
        }
        #endregion Termporal Settings
        #region Utilities
        /// <summary>
        /// Prefix of the usage-log event names written by this pane.
        /// </summary>
        private static string EUEIHeader { get; } = "naxplore.";
        #endregion Utilities

        #region Travel Attributes Query Methods
        // Query Transactions....
        internal void UpdateTravelModeAssignmentsOfAttributes()
        {
            // set current values
            var current_tmqCandidate = NetworkQueryProps?.ActiveTravelMode?.ContextData
                    ?? new TravelModeQueryContextData(NDTravelModeContextSourceType.None)
                    ;
            // When no travel mode source is active, the filter is reset. Group names, units and
            // assignment types are then updated in that order; NetworkQueryProps must be set.
            if (current_tmqCandidate.ContextSourceType == NDTravelModeContextSourceType.None)
            {// reset travel mode filter
                NetworkQueryProps.IsTravelModeFilterSet = false;
            }

            UpdateActiveTravelModeGroupNames(current_tmqCandidate, TravelAttributes);
            UpdateActiveTravelModeUnits(current_tmqCandidate, TravelAttributes);
            UpdateActiveTravelModeAssignmentTypes(current_tmqCandidate, TravelAttributes);
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Reduces the raw active items to models for graphics. A primary is dropped when its root
        /// is an adjacency root or missing. A secondary is kept only if its root is an adjacency
        /// root whose parent is the kept primary. Example: an adjacency of A stays while A is
        /// primary and is dropped once B becomes primary.
        /// </summary>
        internal (NetworkDatasetElement primaryElt, NetworkDatasetElement secondaryElt) QueryActiveElementModels()
        {
            var primaryElt = PrimaryActiveNetworkElementQueryItem;
            var secondaryElt = SecondaryActiveNetworkElementQueryItem;
            var doClearActiveAdjacentIfTopItemOfPopulatedTree = primaryElt != null && (primaryElt.Root?.IsAdjacency != false);
            if (doClearActiveAdjacentIfTopItemOfPopulatedTree)
            {
                primaryElt = null;
            }
            var doClearActiveIfNotOwnedByPrimarySelect =
                secondaryElt != null &&
                (primaryElt == null || secondaryElt.Root?.IsAdjacency != true || secondaryElt.Root.Parent != primaryElt)
                          ;
            if (doClearActiveIfNotOwnedByPrimarySelect)
            {
                secondaryElt = null;
            }
            return (primaryElt?.NetworkDastasetElement, secondaryElt?.NetworkDastasetElement);
        }

        /// <summary>
        /// Builds a new root that follows the logical elevation support of the last schema read, so
        /// NDXSchemaProperties must already be set.
        /// </summary>
        private RootNetworkQueryViewModel RootFactory()
        {
            return new RootNetworkQueryViewModel(NDXSchemaProperties.SupportsLogicalElevation);
        }

        /// <summary>
        /// Clears the results: no root, no elements, default timestamp data and no hint.
        /// </summary>
        private void InternalResetContent()
        {
            InternalResetContent(root: null, elts: Array.Empty<NetworkDatasetElement>(), primaryEltCount: 0,   qryResultsTimeStampData: NetworkQueryResultsTimeStampData.DefaultFactory, hintPrimaryEltType: NDElementType.Undefined, hintPrimaryEID: -1);
        }

        /// <summary>
        /// Rebuilds the tree from query results; hintPrimaryIndex is -1 when no element matches the
        /// hint. If root.Initialize yields no primary, the fallback reads NetworkElementsRootItem
        /// before the new root is assigned. HasData is set before the root, so UpdateStatus runs
        /// first. Errors are logged.
        /// </summary>
        private void InternalResetContent(RootNetworkQueryViewModel root, NetworkDatasetElement[] elts, int primaryEltCount, NetworkQueryResultsTimeStampData qryResultsTimeStampData, NDElementType hintPrimaryEltType = NDElementType.Undefined, long hintPrimaryEID = -1)
        {
            try
            {
                UpdateQueryTemporalResultsSettingsMessage(qryResultsTimeStampData);
                UpdateTravelModeAssignmentsOfAttributes();
                NetworkQueryViewModelBase primaryElt = null;
                if (root != null)
                {
                    var hintPrimaryIndex = (elts ?? Array.Empty<NetworkDatasetElement>()).ToList().FindIndex(
                        elt => (elt.ElementType == hintPrimaryEltType && elt.EID == hintPrimaryEID)
                        );
                    primaryElt = root.Initialize(elts ?? Array.Empty<NetworkDatasetElement>(), primaryEltCount, hintPrimaryIndex)
                                ?? QueryPrimaryActiveNetworkElementQueryItem();
                }
                HasData = (root?.ItemCount ?? 0) > 0;
                // keep selection of primary among related items - should the underlying TM change.
                NetworkElementsRootItem = root;
                PrimarySelectedGenericNetworkQueryItem = primaryElt;
                TravelAttributesItemsView?.Refresh();
            }
            catch (Exception anyEx)
            {
                NAStringExtensions.SafeLogError(nameof(InternalResetContent), anyEx);
            }
        }

        /// <summary>
        /// Pushes the active primary element's standard and opposite values into every attribute
        /// item, with null arrays when nothing is active. The view itself is refreshed only on a
        /// full refresh.
        /// </summary>
        private void RefreshActiveValuesOfTravelAttributeItems(bool fullRefresh)
        {
            string[] standardItemValues = null;
            string[] oppositeItemValues = null;
            var travelAttributeValuesQueryResults = PrimaryActiveNetworkElementQueryItem?.NetworkDastasetElement?.TravelAttributeValuesQueryResults;
            if (travelAttributeValuesQueryResults != null)
            {
                standardItemValues = travelAttributeValuesQueryResults.StandardItemValues;
                oppositeItemValues = travelAttributeValuesQueryResults.OppositeItemValues;
            }
            TravelAttributeQueryItemViewModel.RefreshActiveValues(TravelAttributes, standardItemValues, oppositeItemValues);
            if (fullRefresh)
            {
                TravelAttributesItemsView?.Refresh();
            }
        }

        /// <summary>
        /// First decides whether the data source changed: if presence differs, it changed; the same
        /// instance is unchanged; if both exist, it changed unless equivalent; if both are absent,
        /// unchanged. It then rebinds the model, re-reads schema when forced or changed, merges
        /// candidates and applies the result on the UI thread. Any exception clears the tree.
        /// </summary>
        private async Task UpdateNDDataSourceConnectionAsync(Project project, Map map, NDDataSourceConnectionModel dscm)
        {
            try
            {
                var isSameConnectionModel = dscm == _ndDataSourceConnection;
                NDDataSourceConnectionData? nullable_ndscd_previous = _ndDataSourceConnection?.Data;
                NDDataSourceConnectionData? nullable_ndscd_next = dscm?.Data;
                var updatedNetworkDataSource = false;
                if (nullable_ndscd_previous.HasValue != nullable_ndscd_next.HasValue)
                {
                    updatedNetworkDataSource = true;
                }
                else if (isSameConnectionModel)
                {
                    updatedNetworkDataSource = false;
                }
                else if (nullable_ndscd_previous.HasValue && nullable_ndscd_next.HasValue)
                {
                    updatedNetworkDataSource = !NDDataSourceConnectionsManager.AreEquivalent(nullable_ndscd_previous.Value, nullable_ndscd_next.Value);
                }

                if (nullable_ndscd_next.HasValue)
                {
                    // When an available connection matches, the model is rebuilt from that entry;
                    // otherwise the model passed in stays.
                    var availableDSCDs = NDDataSourceConnectionsManager.Current.FindDSCDs(project, map);
                    var matchIndex = NDDataSourceConnectionsManager.FindMatchingDataSource(nullable_ndscd_next.Value, availableDSCDs);
                    if (matchIndex >= 0)
                    {
                        dscm = new NDDataSourceConnectionModel(
                            projectID: project?.GetID() ?? -1,
                            mapID: ((IInternalMap)map)?.ID ?? -1,
                            dscd: availableDSCDs[matchIndex]
                            );
                        nullable_ndscd_next = dscm.Data;
                    }
                }
                _ndDataSourceConnection = dscm;

                var didSchemaQuery = false;
                // The flag is cleared before the schema read is awaited, so a request made during
                // the read stays set for the next update.
                if (ForceRequerySchema || updatedNetworkDataSource)
                {
                    didSchemaQuery = true;
                    ForceRequerySchema = false;
                    NDXSchemaProperties = await QuerySchemaPropertiesAsync();
                }

                var qryRefreshType = NetworkQueryUtils.QueryRefreshType.None;
                var apply_nqpd = default(NetworkQueryPropsData);
                var tmApplyCandidatesSet = default(TravelModeQueryContextDataCandidatesSet);
                var tmqctxtDataFromNDActiveIndex = -1;
                var tmqctxtDataFromLayerActiveIndex = -1;
                var forceReQuery = false;
                if (nullable_ndscd_next.HasValue)
                {
                    if (!updatedNetworkDataSource)
                    {
                        // For the same data source, pending edits in the props are applied first.
                        // A reported change, or a fresh schema read, turns the refresh into Query
                        // below unless the merge chose Reset.
                        forceReQuery = NetworkQueryProps.UpdateActiveModel(logAction: false);
                    }
                    forceReQuery |= didSchemaQuery;

                    var cimBasedTravelModes = NDXSchemaProperties.CIMBasedTravelModes;
                    var implicitCIMTravelMode = NDXSchemaProperties.ImplicitCIMTravelMode;
                    NDXCIMBasedTravelMode? implicitTravelMode = implicitCIMTravelMode == null
                        ? (NDXCIMBasedTravelMode?)null
                        : NAStructFactory.NDXCIMBasedTravelModeFactory(NDTravelModeRefType.Implicit, null, implicitCIMTravelMode, null);
                    var travelModes = cimBasedTravelModes;
                    // With no CIM-based travel modes, the implicit one is used if it exists;
                    // otherwise the list is empty.
                    if (travelModes == null || !travelModes.Any())
                    {
                        travelModes = implicitTravelMode.HasValue
                            ? new[] { implicitTravelMode.Value }
                            : Array.Empty<NDXCIMBasedTravelMode>();
                    }

                    var (tmQueryCandidatesSet, default_tmqctxtDataFromNDActiveIndex, default_tmqctxtDataFromLayerActiveIndex) =
                        await NetworkQueryUtils.InternalQuerySchemaDataAsync(project, map, NDDataSourceConnection, travelModes, NDXSchemaProperties.DefaultTravelModeName, true);

                    (qryRefreshType, apply_nqpd, tmApplyCandidatesSet, tmqctxtDataFromNDActiveIndex, tmqctxtDataFromLayerActiveIndex) =
                        InternalMergeQueryIntoApplySchemaData(updatedNetworkDataSource, tmQueryCandidatesSet, default_tmqctxtDataFromNDActiveIndex, default_tmqctxtDataFromLayerActiveIndex);

                    if (forceReQuery && qryRefreshType != NetworkQueryUtils.QueryRefreshType.Reset)
                    {
                        qryRefreshType = NetworkQueryUtils.QueryRefreshType.Query;
                    }
                }
                else
                {
                    // Without connection data, results are cleared only if some are shown.
                    qryRefreshType = HasData
                        ? NetworkQueryUtils.QueryRefreshType.Reset
                        : NetworkQueryUtils.QueryRefreshType.None;
                }

                // Dispatcher.Invoke runs this synchronously on the UI thread.
                // NDDataSourceConnection is notified only for a real data source change.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    InternalUpdateSchemaData(qryRefreshType, apply_nqpd, tmApplyCandidatesSet, tmqctxtDataFromNDActiveIndex, tmqctxtDataFromLayerActiveIndex);
                    UpdateStatus();
                    if (updatedNetworkDataSource)
                    {
                        this.NotifyPropertyChanged(() => this.NDDataSourceConnection);
                    }
                });
            }
            catch
            {
                InternalResetContent();
            }
        }

        /// <summary>
        /// Starts from an Undefined schema and reads properties only for Geodatabase or Enterprise
        /// connections that do not use a service. The layer ID is the first associated layer ID, or
        /// -1.
        /// </summary>
        private async Task<NDXSchemaProperties> QuerySchemaPropertiesAsync()
        {
            var schemaProperties = NAStructFactory.NDXSchemaPropertiesFactory(NDDataSourceType.Undefined);
            if ((NDDataSourceConnection?.HasData ?? false) && !NDDataSourceConnection.UsesService)
            {
                if (NDDataSourceConnection.CategoryType == NDDataSourceType.Geodatabase ||
                    NDDataSourceConnection.CategoryType == NDDataSourceType.Enterprise)
                {
                    var dscd = NDDataSourceConnection.Data;
                    var projectID = NDDataSourceConnection.ProjectID;
                    var mapID = NDDataSourceConnection.MapID;
                    var layerID = dscd.AssociatedLayerIDs.Any() ? dscd.AssociatedLayerIDs.First() : -1;
                    schemaProperties = await NetworkAnalysisTransportationModule.GetNDSourceConnectionDataPropertiesAsync(
                        projectID, mapID, layerID, dscd, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
                }
            }
            return schemaProperties;
        }
        #endregion

        #region Execute EditableIdentify and UpdateValues
        /// <summary>
        /// With Ctrl held, a visible pane and data, it finds the best adjacent element near the
        /// sketch among the current results and selects it as secondary if it is in the adjacency
        /// tree. Otherwise a new primary query replaces the tree, using the found element as a
        /// hint, and the pane is shown. Exceptions are traced.
        /// </summary>
        internal async void IdentifyByQueryGeometry(NetworkDatasetQuerySketchToolEventArgs args)
        {
            try
            {
                var ndsourceConnectionModel = NDDataSourceConnection;
                if (ndsourceConnectionModel?.HasData == true && args.ActiveMapView != null)
                {
                    var geometry = args.FinishedSketch;
                    if (geometry != null)
                    {
                        if (IsVisible && HasData && ((args.ModifierKeys & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control))
                        {
                            var (foundEltType, foundEID) = await NetworkAnalysisTransportationModule.FilterActiveResultsForBestAdjacentNetworkDatasetElementByLocationAsync(Project.Current, args.ActiveMapView, NDDataSourceConnection, geometry);
                            UserExperienceImprovementLog.Log(UserExperienceEventType.UsageLog, $"{EUEIHeader}{nameof(IdentifyByQueryGeometry)}", $"Secondary {foundEltType}");
                            var vmItem = FindSecondaryNetworkDatasetElementItem(foundEltType, foundEID);
                            if (vmItem != null)
                            {
                                SecondarySelectedGenericNetworkQueryItem = vmItem;
                            }
                        }
                        else
                        {
                            var (networkDatasetElements, activeElementItemCount, eltType, eid, qryResultsTimeStampData) = await NetworkAnalysisTransportationModule.QueryNetworkDatasetElementsByLocationAsync(Project.Current, args.ActiveMapView, NDDataSourceConnection, NetworkQueryProps.ActiveNetworkQueryPropsData, this.SchemaQueryContextModel, geometry);
                            UserExperienceImprovementLog.Log(UserExperienceEventType.UsageLog, $"{EUEIHeader}{nameof(IdentifyByQueryGeometry)}", $"Primary {eltType} {activeElementItemCount}");
                            InternalResetContent(RootFactory(), networkDatasetElements, activeElementItemCount, qryResultsTimeStampData, hintPrimaryEltType: eltType, hintPrimaryEID: eid);
                            Show();
                        }
                    }
                }
            }
            catch (Exception anyEx)
            {
                System.Diagnostics.Trace.WriteLine(anyEx.Message);
            }
        }
        /// <summary>
        /// Activates the viewer pane that shows the given view. SingleOrDefault throws when more
        /// than one pane matches, and the catch traces it.
        /// </summary>
        internal static void EnsureViewerPaneIsActivated(View view)
        {
            try
            {
                FrameworkApplication.Panes
                    ?.Cast<Pane>()
                    .Where(p => (p as ViewerPaneViewModel)?.View == view)
                    .Select(p => p as ViewerPaneViewModel)
                    .SingleOrDefault()
                    ?.Activate();
            }
            catch (Exception anyEx)
            {
                Trace.WriteLine($"{anyEx.Message}, {nameof(NetworkElementsExploreDockPaneViewModel)}, {nameof(EnsureViewerPaneIsActivated)}");
            }
        }
        #endregion

        #region ...
        /// <summary>
        /// Promotes an adjacency item to primary. If the chain of unmatched items is empty, the
        /// item is already primary and is just selected. Otherwise its model moves from the root's
        /// adjacency-only list into the root, is selected, and the tree is re-queried. A stale item
        /// missing from that list is ignored.
        /// </summary>
        internal void EnsureAdjacentItemAddedAsPrimary(object vmItem)
        {
            if (vmItem is NetworkDatasetElementViewModel adjElement)
            {
                if (!(adjElement.Root?.IsAdjacency == true))
                {
                    return;
                }
                var primaryElt = FindAncestorOrSelfPrimaryItem(adjElement, out var routeToCandidatesPrimary);
                var root = primaryElt?.Root;
                if (root == null)
                {
                    return;
                }
                var wasAlreadyAPrimaryElement = !routeToCandidatesPrimary.Any();
                if (!wasAlreadyAPrimaryElement)
                {// copy it to root and then primary...
                    var adjacencyOnlyElements = root.AdjacencyOnlyElementModels;
                    var adjacencyOnlyElementIndex = adjacencyOnlyElements.FindIndex(
                        elt => elt.ElementType == adjElement.ElementType && elt.EID == adjElement.EID);
                    if (adjacencyOnlyElementIndex < 0)
                    { 
                        // the passed-in value is stale
                        return;
                    }
                    var adjacencyElement = adjacencyOnlyElements[adjacencyOnlyElementIndex];
                    // no need to create another - we know we do not have any other container
                    // pointing to this instance
                    adjacencyOnlyElements.RemoveAt(adjacencyOnlyElementIndex);
                    primaryElt = root.Insert(adjacencyElement);
                }
                if (primaryElt == null)
                {
                    return;
                }
                UserExperienceImprovementLog.Log(UserExperienceEventType.UsageLog, $"{EUEIHeader}{nameof(EnsureAdjacentItemAddedAsPrimary)}", $"WasAlreadyPrimary.{wasAlreadyAPrimaryElement}");
                PrimarySelectedGenericNetworkQueryItem = primaryElt;
                if (!wasAlreadyAPrimaryElement)
                {
                    ReQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns the top most item in the TreeView that is presumed intended as the primary selection state/item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="requiredItemChain"></param>
        /// <returns></returns>
        private NetworkQueryViewModelBase FindAncestorOrSelfPrimaryItem(NetworkQueryViewModelBase item, out NetworkQueryViewModelBase[] requiredItemChain)
        {
            // Walks up from the item. Each unmatched item is inserted at the front, so the chain
            // runs from the top-most unmatched ancestor down to the item; a null item gives an
            // empty chain and null.
            NetworkQueryViewModelBase primaryAncestorOrSelf = null;
            var ancestorChain = new List<NetworkQueryViewModelBase>();
            while (item != null)
            {// don't resolve collections here - they might be presumed for sync/adding candidates - unresolved root includes all.
                primaryAncestorOrSelf = FindPrimaryItem(item);
                if (primaryAncestorOrSelf != null)
                {
                    break;
                }
                ancestorChain.Insert(0, item);
                item = item.Parent;
            }
            requiredItemChain = ancestorChain.ToArray();
            return primaryAncestorOrSelf;
        }
        #endregion
    }
}
