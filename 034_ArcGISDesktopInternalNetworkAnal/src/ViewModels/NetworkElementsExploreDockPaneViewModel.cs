/*
 * Backs a dock pane for exploring the elements of a network dataset: it tracks the active network
 * data source connection, rebuilds the travel-attribute schema and the element tree when that
 * connection changes, and keeps the travel-attribute values in step with the element chosen in the
 * primary tree. A connection arrives through OnShow or the connection-changed event and goes to
 * the NDDataSourceConnection setter, which refreshes the status banner. The event handler then
 * calls InternalResetSchema and InternalResetData, which build a new RootNetworkQueryViewModel. A
 * selection change resolves an active element, and that element drives UpdateTravelAttributeItems.
 * A semaphore makes connection-change handling run one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    /// <summary>
    /// Several properties chain into one another through their setters.
    /// SelectedPrimaryGenericNetworkQueryItem leads to ActivePrimaryNetworkElementQueryItem, and
    /// that leads to the travel attribute refresh. Setting a property can therefore cascade through
    /// most of the pane's state.
    /// </summary>
    internal sealed class NetworkElementsExploreDockPaneViewModel : DockPane
    {
        /// <summary>
        /// Bound flag that is true only while OnActiveNetworkConnectionDataChanged holds the lock
        /// and reloads.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// True when the current element tree holds at least one item; a change re-runs
        /// UpdateStatus.
        /// </summary>
        private bool _hasData;

        private NDDataSourceConnectionModel _ndDataSourceConnection;

        /// <summary>
        /// Token for the ActiveNetworkConnectionDataChangedEvent subscription; Dispose(false)
        /// releases it and sets it back to null.
        /// </summary>
        private SubscriptionToken? _networkConnectionDataChangedToken;

        private MessageType _messageType = MessageType.Undefined;
        private Severity _messageSeverity;
        private bool _showMessageLabel;
        private string _messageLabel;

        /// <summary>
        /// Starts with one free slot, so connection-change handlers wait for each other and never
        /// reset schema and data at the same time.
        /// </summary>
        private SemaphoreSlim _lockActivated = new SemaphoreSlim(1);

        private ObservableCollection<TravelAttributeQueryItemViewModel> _travelAttributes;
        private ICollectionView _travelAttributesItemsView;

        private RootNetworkQueryViewModel _networkElementsRootItem;
        /// <summary>
        /// While true, SelectedGenericNetworkQueryItemChanged discards one selection notification
        /// and clears the flag. This keeps tree-replacement churn from overwriting the selection.
        /// </summary>
        private bool _ignoreSelectionInPrimaryTree;

        private NetworkQueryViewModelBase _selectedPrimaryGenericNetworkQueryItem;
        private NetworkDatasetElementViewModel _activePrimaryNetworkElementQueryItem;

        private NetworkQueryViewModelBase _selectedAdjacencyGenericNetworkQueryItem;

        /// <summary>
        /// Sub-page shown for the travel attributes; the selection-changed command can execute only
        /// while this is Values.
        /// </summary>
        private TravelAttributeQueryItemType _itemTypeOfActiveTravelAttributeQueryItemSubPage;

        /// <summary>
        /// Both resets run after the subscription exists, so the pane starts with an empty tree and
        /// settings built without a travel mode. Any exception is traced and swallowed, so
        /// construction never throws but can leave later members unset.
        /// </summary>
        public NetworkElementsExploreDockPaneViewModel()
        {
            Disposed = false;
            try
            {
                // Created before TravelAttributes is assigned, because that setter reads
                // NetworkQuerySettings.IsFilterSet to build the filtered items view.
                NetworkQuerySettings = new NetworkQuerySettingsViewModel();

                TravelAttributes = new ObservableCollection<TravelAttributeQueryItemViewModel>();

                NetworkQuerySettings.PropertyChanged += NetworkQuerySettings_PropertyChanged;

                FindOrAddThenPrimarySelectGenericNetworkQueryItemCmd = new RelayCommand((param) => { FindOrAddThenPrimarySelectGenericNetworkQueryItem(param); }, (param) => true, false, false);
                // Its can-execute predicate depends on
                // ItemTypeOfActiveTravelAttributeQueryItemSubPage, so selection changes are routed
                // only while the Values sub-page is active.
                SelectedGenericNetworkQueryItemChangedCmd = new RelayCommand(SelectedGenericNetworkQueryItemChanged, () => ItemTypeOfActiveTravelAttributeQueryItemSubPage == TravelAttributeQueryItemType.Values, true, true);

                // The null-coalescing assignment subscribes once, even if this line runs again
                // while a token is held.
                _networkConnectionDataChangedToken ??= ActiveNetworkConnectionDataChangedEvent.Subscribe(OnActiveNetworkConnectionDataChanged);

                InternalResetSchema();
                // forceClear passes no elements, so the tree is empty until a later non-forced
                // InternalResetData call.
                InternalResetData(forceClear: true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Passes true, so finalization only marks the instance disposed and skips the unsubscribe
        /// branch that touches other managed objects.
        /// </summary>
        ~NetworkElementsExploreDockPaneViewModel()
        {
            Dispose(garbageCollector: true);
        }

        private bool Disposed { get; set; }

        /// <summary>
        /// Idempotent through Disposed. Only the false path detaches the event subscription, the
        /// settings handler and both commands. Either path sets Disposed.
        /// </summary>
        private void Dispose(bool garbageCollector)
        {
            if (Disposed)
            {
                return;
            }

            if (!garbageCollector)
            {
                if (_networkConnectionDataChangedToken != null)
                {
                    ActiveNetworkConnectionDataChangedEvent.Unsubscribe(_networkConnectionDataChangedToken);
                    _networkConnectionDataChangedToken = null;
                }

                NetworkQuerySettings.PropertyChanged -= NetworkQuerySettings_PropertyChanged;

                (FindOrAddThenPrimarySelectGenericNetworkQueryItemCmd as RelayCommand)?.Disconnect();
                FindOrAddThenPrimarySelectGenericNetworkQueryItemCmd = null;

                (SelectedGenericNetworkQueryItemChangedCmd as RelayCommand)?.Disconnect();
                SelectedGenericNetworkQueryItemChangedCmd = null;
            }

            Disposed = true;
        }

        public bool Loading
        {
            get { return _loading; }
            set { SetProperty(ref _loading, value, () => Loading); }
        }

        public NDDataSourceConnectionModel NDDataSourceConnection
        {
            get { return _ndDataSourceConnection; }
            // Compares the Data payloads rather than the model objects. Example: both old and new
            // have no Data, so nothing is stored and no notification is raised, even for a
            // different model instance. One side with Data and the other without always counts as
            // a change. Two payloads count as a change only when AreEquivalent says they differ.
            set
            {
                var newData = value?.Data;
                var oldData = _ndDataSourceConnection?.Data;

                bool updated = false;
                if (newData.HasValue != oldData.HasValue)
                {
                    updated = true;
                }
                else if (newData.HasValue && oldData.HasValue)
                {
                    updated = !NDDataSourceConnectionModel.AreEquivalent(newData.Value, oldData.Value);
                }
                if (updated)
                {
                    _ndDataSourceConnection = value;
                    // Runs before the change notification, so status and caption already match the
                    // new connection when listeners react.
                    UpdateStatus();
                    NotifyPropertyChanged(() => NDDataSourceConnection);
                }
            }
        }

        public MessageType MessageType
        {
            get { return _messageType; }
            set { SetProperty(ref _messageType, value, () => MessageType); }
        }

        public Severity MessageSeverity
        {
            get { return _messageSeverity; }
            set { SetProperty(ref _messageSeverity, value, () => MessageSeverity); }
        }

        public bool ShowMessageLabel
        {
            get { return _showMessageLabel; }
            set { SetProperty(ref _showMessageLabel, value, () => ShowMessageLabel); }
        }

        public string MessageLabel
        {
            get { return _messageLabel; }
            set { SetProperty(ref _messageLabel, value, () => MessageLabel); }
        }

        public NetworkQuerySettingsViewModel NetworkQuerySettings { get; }

        public ObservableCollection<TravelAttributeQueryItemViewModel> TravelAttributes
        {
            get { return _travelAttributes; }
            // The items view is rebuilt only when a different collection instance is assigned.
            // InternalResetSchema clears and refills the same instance, so the existing view stays
            // bound.
            set
            {
                if (SetProperty(ref _travelAttributes, value, () => TravelAttributes))
                {
                    TravelAttributesItemsView = TravelAttributeQueryItemViewModel.ItemsViewProviderFactory(value, NetworkQuerySettings?.IsFilterSet ?? false);
                }
            }
        }

        public ICollectionView TravelAttributesItemsView
        {
            get { return _travelAttributesItemsView; }
            set { SetProperty(ref _travelAttributesItemsView, value, () => TravelAttributesItemsView); }
        }

        public RootNetworkQueryViewModel NetworkElementsRootItem
        {
            get { return _networkElementsRootItem; }
            // Raises the ignore flag before replacing the tree, so the tree view's selection churn
            // during rebinding drops one notification. The flag is cleared after the active
            // element has been recomputed against the new root.
            set
            {
                _ignoreSelectionInPrimaryTree = true;

                SetProperty(ref _networkElementsRootItem, value, () => NetworkElementsRootItem);
                UpdatePrimaryActiveNetworkElementQueryItem();

                _ignoreSelectionInPrimaryTree = false;
            }
        }

        public bool HasData
        {
            get { return _hasData; }
            set
            {
                // UpdateStatus runs only when the value actually changes, because SetProperty
                // returns false for an equal value.
                if (SetProperty(ref _hasData, value, () => HasData))
                {
                    UpdateStatus();
                }
            }
        }

        public ICommand FindOrAddThenPrimarySelectGenericNetworkQueryItemCmd { get; private set; }

        public ICommand SelectedGenericNetworkQueryItemChangedCmd { get; private set; }

        public NetworkQueryViewModelBase SelectedPrimaryGenericNetworkQueryItem
        {
            get { return _selectedPrimaryGenericNetworkQueryItem; }
            set
            {
                // A real change resolves the selection down to a leaf element and makes it the
                // active element.
                if (SetProperty(ref _selectedPrimaryGenericNetworkQueryItem, value, () => SelectedPrimaryGenericNetworkQueryItem))
                {
                    UpdatePrimaryActiveNetworkElementQueryItem();
                }
            }
        }

        public NetworkDatasetElementViewModel ActivePrimaryNetworkElementQueryItem
        {
            get { return _activePrimaryNetworkElementQueryItem; }
            set
            {
                // Only a real change refreshes the travel attributes and clears the adjacency
                // selection.
                if (SetProperty(ref _activePrimaryNetworkElementQueryItem, value, () => ActivePrimaryNetworkElementQueryItem))
                {
                    ActiveNetworkElementQueryItemUpdated();
                }
            }
        }

        public NetworkQueryViewModelBase SelectedAdjacencyGenericNetworkQueryItem
        {
            get { return _selectedAdjacencyGenericNetworkQueryItem; }
            set { SetProperty(ref _selectedAdjacencyGenericNetworkQueryItem, value, () => SelectedAdjacencyGenericNetworkQueryItem); }
        }

        /// <summary>
        /// A new delegate is built on each read; it lets tree view behaviors ask whether an item
        /// belongs to an adjacency tree.
        /// </summary>
        public TreeViewItemActionBehavior.FilterPredicate IsAdjacencyNetworkDatasetElementPredicate => new TreeViewItemActionBehavior.FilterPredicate(IsAdjacencyNetworkDatasetElement);

        /// <summary>
        /// A new delegate is built on each read; it lets the selection behavior test strict
        /// ancestry between two tree items.
        /// </summary>
        public TreeViewBindableSelectionBehavior.HierarchyPredicate IsAncestorRelationshipPredicate => new TreeViewBindableSelectionBehavior.HierarchyPredicate(IsAncestorRelationship);

        public TravelAttributeQueryItemType ItemTypeOfActiveTravelAttributeQueryItemSubPage
        {
            get { return _itemTypeOfActiveTravelAttributeQueryItemSubPage; }
            set
            {
                // Switching to Values re-applies travel-mode assignments and re-sorts and regroups
                // the view only when UpdateActiveModelDataValue reports true. Other sub-pages only
                // store the value.
                if (SetProperty(ref _itemTypeOfActiveTravelAttributeQueryItemSubPage, value, () => ItemTypeOfActiveTravelAttributeQueryItemSubPage))
                {
                    if ((value == TravelAttributeQueryItemType.Values) && NetworkQuerySettings.UpdateActiveModelDataValue())
                    {
                        UpdateActiveTMAssignmentsOfTravelAttributeItems();
                        TravelAttributeQueryItemViewModel.ItemsViewUpdateSortingAndGrouping(TravelAttributesItemsView);
                    }
                }
            }
        }

        /// <summary>
        /// The model is built only when a project, a map view and defined connection data all
        /// exist; otherwise null is assigned. The setter ignores the assignment when it is
        /// equivalent to the current connection.
        /// </summary>
        protected override void OnShow(bool show)
        {
            NDDataSourceConnectionModel nsModel = null;
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(
                out var project, out var mapView, out var _, out var _, out var dataConnectionData);
            if ((project != null) && (mapView != null) && NDDataSourceConnectionsManager.IsConnectionDataDefined(dataConnectionData))
            {
                // The map view is cast to IInternalMap to read its numeric ID, which keys the
                // connection model together with the project ID.
                nsModel = new NDDataSourceConnectionModel(project.GetID(), ((IInternalMap)mapView).ID, dataConnectionData);
            }
            NDDataSourceConnection = nsModel;

            base.OnShow(show);
        }

        /// <summary>
        /// Runs as async void from the event, so every failure must be caught here. The catch
        /// traces the message between two banner lines, and finally always clears Loading and
        /// releases the semaphore.
        /// </summary>
        private async void OnActiveNetworkConnectionDataChanged(ActiveNetworkConnectionDataChangedEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            try
            {
                await _lockActivated.WaitAsync();
                Loading = true;

                NDDataSourceConnectionModel nsModel = null;
                NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(
                    out var project, out var mapView, out var _, out var _, out var dataConnectionData);
                // The connection comes from the event arguments, not from the queried context. A
                // negative project or map ID, or undefined connection data, yields a null
                // connection.
                if ((args.ProjectID >= 0) && (args.MapID >= 0) && NDDataSourceConnectionsManager.IsConnectionDataDefined(args.DSCD))
                {
                    nsModel = new NDDataSourceConnectionModel(args.ProjectID, args.MapID, args.DSCD);
                }
                NDDataSourceConnection = nsModel;

                InternalResetSchema();
                // forceClear leaves the tree empty after a connection change; elements are loaded
                // only through a later non-forced reset such as the static ResetData.
                InternalResetData(forceClear: true);
            }
            catch (Exception exc)
            {
                const string bannerLabelTarget = "Network Elements Explore Dock Pane: {0}";
                Trace.WriteLine(String.Format(bannerLabelTarget, "begin").QueryBannerString(60));
                Trace.WriteLine(exc.Message);
                Trace.WriteLine(String.Format(bannerLabelTarget, "end").QueryBannerString(60));
            }
            finally
            {
                Loading = false;

                _lockActivated.Release();
            }
        }

        /// <summary>
        /// Acts only on items whose root is an adjacency tree. It finds the nearest
        /// ancestor-or-self with a structural match in the primary tree and selects that match.
        /// When the item itself has no match and is an element, it moves the element's model from
        /// the primary root's adjacency-only list into the primary tree and selects the inserted
        /// item.
        /// </summary>
        internal void FindOrAddThenPrimarySelectGenericNetworkQueryItem(object param)
        {
            if (param is NetworkQueryViewModelBase genericNetworkQueryItem)
            {
                if (!(genericNetworkQueryItem.Root?.IsAdjacency ?? false))
                {
                    return;
                }
                var primaryNetworkQueryItem = FindAncestorOrSelfPrimaryItem(genericNetworkQueryItem, out var requiredItemChain);
                var primaryRootItem = primaryNetworkQueryItem?.Root;

                if (primaryRootItem == null)
                {
                    return;
                }

                // An empty chain means the item itself already has a primary counterpart, so it is
                // selected without any merge.
                if (requiredItemChain.Any())
                {
                    // merge adjacency item into primary
                    if (genericNetworkQueryItem is NetworkDatasetElementViewModel adjacencyEmulation)
                    {
                        var adjacencyOnlyElementModels = primaryRootItem.AdjacencyOnlyElementModels;
                        // Matches by element type and EID. With no matching model the method
                        // returns and leaves the selection unchanged.
                        var adjacencyElementModelIndex = adjacencyOnlyElementModels.FindIndex(elt => (elt.ElementType == adjacencyEmulation.ElementType) && (elt.EID == adjacencyEmulation.EID));
                        if (adjacencyElementModelIndex < 0)
                        {
                            return;
                        }

                        var adjacencyElementModel = adjacencyOnlyElementModels[adjacencyElementModelIndex];
                        // Removed before the insert, so the model is never held both as
                        // adjacency-only and as a primary element.
                        adjacencyOnlyElementModels.RemoveAt(adjacencyElementModelIndex);

                        primaryNetworkQueryItem = primaryRootItem.Insert(adjacencyElementModel);
                    }
                }

                // set selection in primary tree view
                SelectedPrimaryGenericNetworkQueryItem = primaryNetworkQueryItem;
            }
        }

        /// <summary>
        /// Walks up through Parent until some item has a structural match in the primary tree. Each
        /// unmatched item is inserted at the front, so the chain reads from the outermost unmatched
        /// item down to the start item. Example: element E under folder F, where F matches: the
        /// result is F's match and the chain is [E]. When nothing matches, the result is null and
        /// the chain is the whole path from the root.
        /// </summary>
        private NetworkQueryViewModelBase FindAncestorOrSelfPrimaryItem(NetworkQueryViewModelBase item, out NetworkQueryViewModelBase[] requiredItemChain)
        {
            NetworkQueryViewModelBase target = null;
            var itemChain = new List<NetworkQueryViewModelBase>();
            while (item != null)
            {
                if ((target = FindPrimaryItem(item)) != null)
                {
                    break;
                }

                itemChain.Insert(0, item);
                item = item.Parent;
            }

            requiredItemChain = itemChain.ToArray();
            return target;
        }

        /// <summary>
        /// Ignores notifications while no tree exists, and discards exactly one while the ignore
        /// flag is raised. Any other sender that is a tree item becomes the primary selection.
        /// </summary>
        internal void SelectedGenericNetworkQueryItemChanged(object sender)
        {
            if (NetworkElementsRootItem == null)
            {
                return;
            }

            if (_ignoreSelectionInPrimaryTree)
            {
                _ignoreSelectionInPrimaryTree = false;
                return;
            }

            if (sender is NetworkQueryViewModelBase selectedItem)
            {
                SelectedPrimaryGenericNetworkQueryItem = selectedItem;
            }
        }

        private void NetworkQuerySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Outside test mode a call from a background thread is re-dispatched synchronously to
            // the UI thread, because the filter update touches a bound collection view.
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(NetworkQuerySettings_PropertyChanged), System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }
            // Only IsFilterSet changes are handled; every other settings property is ignored here.
            if (e.PropertyName == "IsFilterSet")
            {
                UpdateFilterOfTravelAttributeQueryItemsView();
            }
        }

        /// <summary>
        /// Clears the message banner and rebuilds the caption. When the connection has a non-blank
        /// short description, the caption becomes the default title combined with that description
        /// through the expanded title format. Otherwise it is the default title.
        /// </summary>
        internal void ResetStatus()
        {
            ShowMessageLabel = false;
            MessageSeverity = Severity.Success;
            MessageType = MessageType.Undefined;
            MessageLabel = string.Empty;

            var defaultTitle = NetworkElementsExploreDockPaneViewRes.DockPaneBaseTitle;

            // do NOT reset TabText - PropertyTabControl cannot work within a DockPane if this is not defined (throws exception).
            if (String.IsNullOrWhiteSpace(TabText))
            {
                TabText = defaultTitle;
            }

            var title = defaultTitle;
            var ndsDescription = NDDataSourceConnection?.QueryShortDescription(false, 80) ?? String.Empty;
            if (!String.IsNullOrWhiteSpace(ndsDescription))
            {
                title = String.Format(NetworkElementsExploreDockPaneViewRes.DockPaneExpandedTitleFormat2Arg, defaultTitle, ndsDescription);
            }

            Caption = title;
        }

        /// <summary>
        /// Finds the registered pane by its ID, then activates it and makes it visible; nothing
        /// happens when the pane is not found or has another type.
        /// </summary>
        internal static void Show()
        {
            if (FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_transportation_NetworkElementsExplore_DockPane") is NetworkElementsExploreDockPaneViewModel vm)
            {
                vm.Activate();
                vm.IsVisible = true;
            }
        }

        /// <summary>
        /// Calls the non-forced reset, so elements are generated when the current connection has
        /// data.
        /// </summary>
        internal static void ResetData()
        {
            if (FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_transportation_NetworkElementsExplore_DockPane") is NetworkElementsExploreDockPaneViewModel vm)
            {
                vm.InternalResetData();
            }
        }

        /// <summary>
        /// With a connection that has data, the schema comes from the factory providers, and the
        /// settings are seeded from the first travel mode candidate, or no mode when the list is
        /// empty. Without data, both arrays are empty and the settings are built with no travel
        /// mode.
        /// </summary>
        internal void InternalResetSchema()
        {
            TravelModeContextData[] tmContextDataCandidates = null;
            TravelAttributeSchemaData[] travelAttributeSchemaData = null;
            NetworkQuerySettingsData networkQuerySettingsData = default;
            if (NDDataSourceConnection?.HasData ?? false)
            {
                tmContextDataCandidates = NetworkElementQueryFakes.DemoTravelModeContextDataCandidatesFactoryProvider();
                travelAttributeSchemaData = NetworkElementQueryFakes.DemoTravelAttributesSchemaDataFactoryProvider();
                networkQuerySettingsData = NetworkElementQueryFakes.DemoNetworkQuerySettingsDataFactoryProvider(tmContextDataCandidates?.FirstOrDefault());
            }
            else
            {
                tmContextDataCandidates = Array.Empty<TravelModeContextData>();
                travelAttributeSchemaData = Array.Empty<TravelAttributeSchemaData>();
                networkQuerySettingsData = NetworkElementQueryFakes.DemoNetworkQuerySettingsDataFactoryProvider(default(TravelModeContextData?));
            }
            InternalResetSchema(tmContextDataCandidates, travelAttributeSchemaData, networkQuerySettingsData);
        }

        /// <summary>
        /// Elements are requested only when not forced and the connection has data, and they are
        /// generated for the current ActiveModelDataValue. In all other cases the private overload
        /// gets a null array and a zero count. Exceptions are traced and swallowed.
        /// </summary>
        internal void InternalResetData(bool forceClear = false)
        {
            try
            {
                NetworkDatasetElement[] elts = null;
                int primaryEltCount = 0;
                if (!forceClear)
                {
                    if (NDDataSourceConnection?.HasData ?? false)
                    {
                        (elts, primaryEltCount) = NetworkElementQueryFakes.DemoNetworkDatasetElementModelFactoryProvider(NetworkQuerySettings.ActiveModelDataValue);
                    }
                }
                InternalResetData(elts, primaryEltCount);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Tells the settings whether any schema entry is a non-cost restriction. It then clears
        /// the existing TravelAttributes collection and refills it in place, so the bound items
        /// view keeps working.
        /// </summary>
        private void InternalResetSchema(TravelModeContextData[] travelModeContextDataArray, TravelAttributeSchemaData[] travelAttributeSchemaDataArray, NetworkQuerySettingsData networkQuerySettingsData)
        {
            bool schemaDefinesNonCostRestrictions = travelAttributeSchemaDataArray?.Any(sd => sd.ItemType == TravelAttributeItemType.NonCostRestrictions) ?? false;
            NetworkQuerySettings.Initialize(networkQuerySettingsData, travelModeContextDataArray, schemaDefinesNonCostRestrictions);

            var attributes = travelAttributeSchemaDataArray?.Select(sd => new TravelAttributeQueryItemViewModel(sd)).ToArray() ?? Array.Empty<TravelAttributeQueryItemViewModel>();
            TravelAttributes.Clear();
            foreach (var attribute in attributes)
            {
                TravelAttributes.Add(attribute);
            }
        }

        /// <summary>
        /// Travel-mode assignments are applied first, using a default context when no travel mode
        /// is set. Then the new root is built; assigning it recomputes the active element. Finally
        /// the selection is recomputed, and because the old selection's Root is not the new root,
        /// it falls back to the first leaf of the new tree.
        /// </summary>
        private void InternalResetData(NetworkDatasetElement[] elts, int primaryEltCount)
        {
            try
            {
                var tmCtxtData = NetworkQuerySettings.TravelModeContext?.TMContextData ?? default;
                InternalUpdateActiveTMAssignmentsOfTravelAttributeItems(tmCtxtData, TravelAttributes);

                var rootItem = new RootNetworkQueryViewModel(treeFlattensAdjacencyItems: true);
                rootItem.Initialize(elts, primaryEltCount);
                NetworkElementsRootItem = rootItem;

                // Set before the selection, so UpdateStatus can show the no-elements message for
                // an empty tree.
                HasData = rootItem.ItemCount > 0;
                SelectedPrimaryGenericNetworkQueryItem = QueryPrimaryActiveNetworkElementQueryItem();
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Starts from ResetStatus, so the banner is hidden unless one of the checks below sets a
        /// label. Checks run in a fixed order: no connection, service connection, shapefile source,
        /// then no data. Example: a shapefile source that also has no elements shows only the
        /// shapefile status message.
        /// </summary>
        internal void UpdateStatus()
        {
            // Default:
            ResetStatus();

            string statusMsg = String.Empty;
            string errorMsg = String.Empty;
            string informationMsg = String.Empty;

            var shapefileCheckData = NDDataSourceConnection;
            if (shapefileCheckData == null)
            {
                statusMsg = NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_None;
            }
            else if (shapefileCheckData.UsesService)
            {
                statusMsg = NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_Service;
            }
            else if (shapefileCheckData.CategoryType == NDDataSourceType.Shapefile)
            {
                statusMsg = NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_Shapefile;
            }
            else if (!HasData)
            {
                informationMsg = NetworkElementsExploreDockPaneViewRes.StatusMessage_ExploreNetworkHasNoIdentifiedNetworkDatasetElements;
            }

            // Status wins over error, and error over information; only the first non-blank message
            // sets MessageType and MessageLabel.
            if (!string.IsNullOrWhiteSpace(statusMsg))
            {
                MessageType = MessageType.Status;
                MessageLabel = statusMsg;
            }
            else if (!string.IsNullOrWhiteSpace(errorMsg))
            {
                MessageType = MessageType.Error;
                MessageLabel = errorMsg;
            }
            else if (!string.IsNullOrWhiteSpace(informationMsg))
            {
                MessageType = MessageType.Information;
                MessageLabel = informationMsg;
            }

            // Derived from the label rather than the type, so a connection with data and elements
            // ends with the banner hidden.
            ShowMessageLabel = !String.IsNullOrWhiteSpace(MessageLabel);
        }

        /// <summary>
        /// Descends through containers to their first child, so a selected folder or the root
        /// resolves to a leaf element. The result is null when a container along the way has no
        /// children. With nothing selected, or with a selection outside the current tree, the
        /// search starts at the root.
        /// </summary>
        internal NetworkQueryViewModelBase QueryPrimaryActiveNetworkElementQueryItem()
        {
            NetworkQueryViewModelBase defaultItem = NetworkElementsRootItem;
            NetworkQueryViewModelBase selectedItem = SelectedPrimaryGenericNetworkQueryItem;
            if ((selectedItem != null) && (selectedItem != defaultItem) && (selectedItem.Root != defaultItem))
            {
                selectedItem = null;
            }
            NetworkQueryViewModelBase target = selectedItem ?? defaultItem;
            // Stops at the first item that is not a container, or at null when a container has no
            // children.
            while (target is ContainerNetworkQueryViewModelBase containerItem)
            {
                target = containerItem.Children?.FirstOrDefault();
            }
            return target;
        }

        /// <summary>
        /// The cast gives null when the resolved leaf is not a network dataset element or when none
        /// exists, which clears the active element.
        /// </summary>
        public void UpdatePrimaryActiveNetworkElementQueryItem()
        {
            ActivePrimaryNetworkElementQueryItem = QueryPrimaryActiveNetworkElementQueryItem() as NetworkDatasetElementViewModel;
        }

        /// <summary>
        /// The adjacency selection referred to items of the previously active element, so it is
        /// cleared after the travel attributes are refreshed.
        /// </summary>
        public void ActiveNetworkElementQueryItemUpdated()
        {
            UpdateTravelAttributeItems();
            SelectedAdjacencyGenericNetworkQueryItem = null;
        }

        public bool IsAdjacencyNetworkDatasetElement(object itemData)
        {
            // Object overload for the tree view filter predicate; any non-element data yields
            // false.
            return (itemData is NetworkDatasetElementViewModel elem) && IsAdjacencyNetworkDatasetElement(elem);
        }

        public bool IsAdjacencyNetworkDatasetElement(NetworkDatasetElementViewModel elem)
        {
            if (elem == null)
            {
                return false;
            }
            // Root is an adjacency element when a Parent exists
            return elem.Root.Parent != null;
        }

        public bool IsAncestorRelationship(object ancestorCandidateItemData, object targetItemData)
        {
            if (ancestorCandidateItemData is NetworkQueryViewModelBase ancestorCandidateNetworkQueryItem &&
                targetItemData is NetworkQueryViewModelBase targetNetworkQueryItem)
            {
                return IsAncestorRelationship(ancestorCandidateNetworkQueryItem, targetNetworkQueryItem);
            }
            return false;
        }

        /// <summary>
        /// Strict ancestry: an item is never its own ancestor, and a null on either side yields
        /// false. It compares by reference through the default comparer.
        /// </summary>
        public bool IsAncestorRelationship(NetworkQueryViewModelBase ancestorCandidateNetworkQueryItem, NetworkQueryViewModelBase targetNetworkQueryItem)
        {
            if ((ancestorCandidateNetworkQueryItem == null) || (targetNetworkQueryItem == null))
            {
                return false;
            }

            if (ancestorCandidateNetworkQueryItem == targetNetworkQueryItem)
            {
                return false;
            }

            // Note that we further cull out consideration of cross-over adjacency trees <Item><AdjacencyItem></AdjacencyItem></Item>
            // as invalid filter target cues (as are all direct relationships of items between these two parallel domains).

            return IsAncestorOrSelfRelationship(ancestorCandidateNetworkQueryItem, targetNetworkQueryItem);
        }

        /// <summary>
        /// Compares the candidate with the target, then with each ancestor of the target, using the
        /// default comparer when none is given. The walk stops after the first root it reaches, so
        /// it never climbs from an adjacency root into the item that hosts it. Example: candidate
        /// folder F and target element E whose parent is F gives true. A root target that differs
        /// from the candidate gives false at once.
        /// </summary>
        private bool IsAncestorOrSelfRelationship(NetworkQueryViewModelBase ancestorOrSelfCandidateNetworkQueryItem, NetworkQueryViewModelBase targetNetworkQueryItem, IEqualityComparer<NetworkQueryViewModelBase> equalityComparer = null)
        {
            if ((ancestorOrSelfCandidateNetworkQueryItem == null) || (targetNetworkQueryItem == null))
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

            // No need to lookup in the adjacency tree (firstly because we identify its non-incestual references as a target search anomaly,
            // and secondly because if we did, the following logic would not work since there is no parent to the root item of the adjacency tree).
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

                // No need to lookup in the adjacency tree (firstly because we identify its non-incestual references as a target search anomaly,
                // and secondly because if we did, the following logic would not work).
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

        /// <summary>
        /// Descends from the target-tree node toward the search item. At each container it follows
        /// the first child that is an ancestor-or-self of the search item under the comparer, and
        /// returns the node that compares equal. With a structural comparer this maps an item in
        /// one tree to its counterpart in another. It returns null when no path matches or when the
        /// search item is a root that differs from the start node.
        /// </summary>
        public NetworkQueryViewModelBase FindItem(NetworkQueryViewModelBase ancestorOrSelfTargetNetworkQueryItemInTargetTree, NetworkQueryViewModelBase searchNetworkQueryItemInSourceTree, IEqualityComparer<NetworkQueryViewModelBase> equalityComparer)
        {
            if ((searchNetworkQueryItemInSourceTree == null) || (ancestorOrSelfTargetNetworkQueryItemInTargetTree == null))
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

            // Detect when the target tree is completely unrelated to the source tree (e.g. would need to cross-over into e.g. adjacency tree beneath root to locate the target).
            if (searchNetworkQueryItemInSourceTree is RootNetworkQueryViewModel)
            {
                return null;
            }

            if (ancestorOrSelfTargetNetworkQueryItemInTargetTree is ContainerNetworkQueryViewModelBase containerItem)
            {
                // Only the first child on the search item's ancestor path is followed; a later
                // sibling that would also match is never visited.
                foreach (var child in containerItem.Children)
                {
                    if (IsAncestorOrSelfRelationship(child, searchNetworkQueryItemInSourceTree, equalityComparer))
                    {
                        return FindItem(child, searchNetworkQueryItemInSourceTree, equalityComparer);
                    }
                }
            }
            // Deal with singularly targeted item cues within primary tree that are not contained within either a folder or ordinary structured container type
            else if (equalityComparer.Equals(searchNetworkQueryItemInSourceTree, ancestorOrSelfTargetNetworkQueryItemInTargetTree))
            {
                return ancestorOrSelfTargetNetworkQueryItemInTargetTree;
            }

            return null;
        }

        /// <summary>
        /// Searches the current primary tree with structural equality, so adjacency-tree items with
        /// the same structure resolve to their primary counterparts; returns null while no tree
        /// exists.
        /// </summary>
        public NetworkQueryViewModelBase FindPrimaryItem(NetworkQueryViewModelBase searchNetworkQueryItem) => FindItem(NetworkElementsRootItem, searchNetworkQueryItem, NetworkQueryViewModelStructuralEqualityComparer.Factory);

        /// <summary>
        /// True when the primary root structurally equals the item or one of its ancestors, up to
        /// the item's own root.
        /// </summary>
        public bool IsMemberOfPrimaryItems(NetworkQueryViewModelBase searchNetworkQueryItem) => IsAncestorOrSelfRelationship(NetworkElementsRootItem, searchNetworkQueryItem, NetworkQueryViewModelStructuralEqualityComparer.Factory);

        private void UpdateTravelAttributeItems()
        {
            // With no active element the default element type is applied, and values are then
            // cleared through the lookup below.
            TravelAttributeQueryItemViewModel.UpdateActiveElementTypes(TravelAttributes, ActivePrimaryNetworkElementQueryItem?.ElementType ?? default(esriNetworkElementType));

            UpdateValuesOfTravelAttributeItems();
        }

        private void UpdateValuesOfTravelAttributeItems()
        {
            Dictionary<bool, string[]> elementDictionary = null;
            // Values are keyed first by the full query settings, then by a boolean, so they must
            // be looked up for the currently active settings.
            Dictionary<NetworkQuerySettingsData, Dictionary<bool, string[]>> settingsDictionary = ActivePrimaryNetworkElementQueryItem?.NetworkDastasetElement?.AttributeValues;
            if (settingsDictionary != null)
            {
                var settings = NetworkQuerySettings.ActiveModelDataValue;
                // A miss leaves the attribute values empty rather than showing values computed for
                // other settings.
                if (!settingsDictionary.TryGetValue(settings, out elementDictionary))
                {
                    elementDictionary = null;
                }
            }
            TravelAttributeQueryItemViewModel.UpdateValues(TravelAttributes, elementDictionary);
        }

        internal void UpdateFilterOfTravelAttributeQueryItemsView()
        {
            TravelAttributeQueryItemViewModel.ItemsViewUpdateFilter(TravelAttributesItemsView, NetworkQuerySettings.IsFilterSet);
        }

        internal void UpdateActiveTMAssignmentsOfTravelAttributeItems()
        {
            InternalUpdateActiveTMAssignmentsOfTravelAttributeItems(NetworkQuerySettings.TravelModeContext?.TMContextData ?? default, TravelAttributes);
        }

        /// <summary>
        /// Gives each travel attribute its role in the travel mode. Cost multipliers match the
        /// impedance, time cost or distance cost by name, checked in that order. Restrictions match
        /// by set membership. Non-cost items keep their schema assignment only when that role is
        /// defined. Any other item type gets None. Example: impedance and time cost both "Minutes"
        /// and distance cost "Miles": a cost multiplier named "Minutes" becomes Impedance, and a
        /// non-cost item with schema role TimeCost becomes None.
        /// </summary>
        internal static void InternalUpdateActiveTMAssignmentsOfTravelAttributeItems(TravelModeContextData tmctxtData, IEnumerable<TravelAttributeQueryItemViewModel> travelAttributes)
        {
            if (travelAttributes == null)
            {
                return;
            }
            // A null restriction list becomes an empty set, and membership uses the default
            // case-sensitive string comparison.
            var restrictions = new HashSet<string>(tmctxtData.Restrictions ?? Array.Empty<string>());
            var impedance = tmctxtData.Impedance;
            var timeCost = tmctxtData.TimeCost;
            var distanceCost = tmctxtData.DistanceCost;

            bool impParsed = !String.IsNullOrWhiteSpace(impedance);
            bool timParsed = !String.IsNullOrWhiteSpace(timeCost);
            bool disParsed = !String.IsNullOrWhiteSpace(distanceCost);

            bool impDefined = impParsed;
            // Time and distance roles count as defined for non-cost items only when their name
            // differs from the impedance. A shared name is reported once, as the impedance.
            bool timDefined = timParsed && (timeCost != impedance);
            bool disDefined = disParsed && (distanceCost != impedance);

            foreach (var attri in travelAttributes)
            {
                TravelModeAttributeAssignmentType tmAssignment = TravelModeAttributeAssignmentType.None;

                string attriName = attri.Name;
                switch (attri.ItemType)
                {
                    case TravelAttributeItemType.NonCost:
                        {
                            var candidate = attri.SchemaTMAttributeAssignmentType;
                            if (impDefined && (candidate == TravelModeAttributeAssignmentType.Impedance))
                            {
                                tmAssignment = candidate;
                            }
                            else if (timDefined && (candidate == TravelModeAttributeAssignmentType.TimeCost))
                            {
                                tmAssignment = candidate;
                            }
                            else if (disDefined && (candidate == TravelModeAttributeAssignmentType.DistanceCost))
                            {
                                tmAssignment = candidate;
                            }
                        }
                        break;
                    case TravelAttributeItemType.CostMultipliers:
                        if (impParsed && attriName == impedance)
                        {
                            tmAssignment = TravelModeAttributeAssignmentType.Impedance;
                        }
                        else if (timParsed && attriName == timeCost)
                        {
                            tmAssignment = TravelModeAttributeAssignmentType.TimeCost;
                        }
                        else if (disParsed && attriName == distanceCost)
                        {
                            tmAssignment = TravelModeAttributeAssignmentType.DistanceCost;
                        }
                        break;
                    case TravelAttributeItemType.Restrictions:
                        if (restrictions.Contains(attriName))
                        {
                            tmAssignment = TravelModeAttributeAssignmentType.Restriction;
                        }
                        break;
                }
                // Every item is overwritten, so any assignment from an earlier travel mode is
                // replaced, with None when nothing matches.
                attri.ActiveTMAttributeAssignmentType = tmAssignment;
            }
        }
    }
}
