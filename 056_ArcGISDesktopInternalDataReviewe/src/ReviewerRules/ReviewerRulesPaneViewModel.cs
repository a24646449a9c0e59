/*
 * Keeps a map's Data Reviewer validation rules in a dockable pane and writes edits back to the map
 * definition. The constructor keys the pane to one map by URI, wires map, layer and table events,
 * and sets up a view of ReviewerRules sorted by Severity; InitializeAsync then passes that key to
 * SetMapURI. PopulatePaneRules fills ReviewerRules from the active map's rules and drops layer
 * descriptions that SourceMap cannot resolve. Edits return to the map through UpdateRulesInMap
 * (merge by RuleID) or ResetRulesInMap (replace), both of which save serialized rules through
 * ReviewerRulesService and publish ReviewerRulesChangedEvent. Removing an item from ReviewerRules
 * rewrites the whole saved rule set, and page and resource events are handled only while the pane
 * is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ProMsgBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class ReviewerRulesPaneViewModel : TOCActiveMapViewProviderPane
    {

        /// <summary>
        /// Pane type id that CreatePane passes to the framework. It is static, so CreatePane and
        /// PaneTypeId both use it without needing an instance.
        /// </summary>
        private static string _paneTypeId = "esri_dataReviewer_reviewerRulesPane";

        /// <summary>
        /// Last non-null rule given to SelectedRuleItem. It is separate from SelectedRuleItems,
        /// which reads each rule's IsRuleSelected flag instead.
        /// </summary>
        private BaseReviewerValidationRule _selectedRuleItem;
        /// <summary>
        /// Backing store for ReviewerRules. The constructor hooks its CollectionChanged event, so a
        /// removal from it rewrites the map's saved rules.
        /// </summary>
        private ItemsChangeObservableCollection<BaseReviewerValidationRule> _reviewerRules;
        /// <summary>
        /// Filled from SourceMap.OperationManager the first time OperationManager is read, then
        /// reused.
        /// </summary>
        private OperationManager _operationManager;
        private bool _isBusy;
        /// <summary>
        /// Page view model taken from the last RulesPanePageIndexChangedEvent, or null when that
        /// event carried no argument.
        /// </summary>
        private object _rulesPanePageViewModel;
        /// <summary>
        /// Built once from _strContextMenuId on the first read of ItemsContextMenu and reused after
        /// that.
        /// </summary>
        private ContextMenu _itemsContextMenu;
        private string _emptyMessage = ReviewerRulesRes.SelectValidationRule;
        /// <summary>
        /// PopulatePaneRules swaps this for the loading text while it runs, and its finally block
        /// restores the no-rules text.
        /// </summary>
        private string _noRulesMessage = ReviewerRulesRes.NoReviewerRules;
        /// <summary>
        /// True shows the rules list. ReviewerRulesPanePageIndexChangedEvent sets it to false for
        /// any page other than index 0.
        /// </summary>
        private bool _showItemsControl = true;
        /// <summary>
        /// When this is null or empty, ItemsContextMenu returns null and creates no menu.
        /// </summary>
        private string _strContextMenuId = "esri_dataReviewer_SelectedRulesContextMenu";

        #region constructor
        /// <summary>
        /// The base receives null. Every map-specific value comes from srcMap: its URI becomes Key,
        /// its Name is appended to the caption, and it becomes SourceMap for every later layer
        /// lookup.
        /// </summary>
        public ReviewerRulesPaneViewModel(Map srcMap) : base(null)
        {
            // The event handlers compare against SourceMap.URI, and InitializeAsync hands this
            // same key to SetMapURI.
            Key = srcMap.URI;
            this.UserSort = false;
            this.SourceMap = srcMap;
            this.Caption += srcMap.Name;
            _reviewerRules = new ItemsChangeObservableCollection<BaseReviewerValidationRule>();
            _reviewerRules.CollectionChanged += ReviewerRules_CollectionChanged;
            // Wraps ReviewerRules in a view sorted by Severity, ascending. RefreshPane calls
            // View.Refresh so this sort is applied again after items change in place.
            ReviewerRulesViewSource = new CollectionViewSource();
            ReviewerRulesViewSource.Source = this.ReviewerRules;
            ReviewerRulesViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription("Severity", System.ComponentModel.ListSortDirection.Ascending));

            // Each of these five subscriptions is removed again in UninitializeAsync. Without
            // that, handlers would keep firing for a pane that is gone.
            MapClosedEvent.Subscribe(OnMapClosed);
            LayersAddedEvent.Subscribe(OnTOCLayerAdded);
            LayersRemovedEvent.Subscribe(OnTOCLayerRemoved);
            StandaloneTablesAddedEvent.Subscribe(OnStandaloneTableAdded);
            StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTableRemoved);

            //Deactivates the Delete state initially
            FrameworkApplication.State.Deactivate("esri_dataReviewer_deleteReviewerRulesState");
        }

        /// <summary>
        /// If the base initialization throws, the error is only traced, and SetMapURI is skipped
        /// for this pane.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : Base InitializeAsync method failed. Error : " + ex.Message);
                return;
            }

            await SetMapURI(Key);
        }

        /// <summary>
        /// Runs after the base teardown and undoes the constructor's subscriptions in reverse
        /// order. Page-index and participating-resource events are subscribed and unsubscribed in
        /// OnActivate instead.
        /// </summary>
        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();

            StandaloneTablesRemovedEvent.Unsubscribe(OnStandaloneTableRemoved);
            StandaloneTablesAddedEvent.Unsubscribe(OnStandaloneTableAdded);
            LayersRemovedEvent.Unsubscribe(OnTOCLayerRemoved);
            LayersAddedEvent.Unsubscribe(OnTOCLayerAdded);
            MapClosedEvent.Unsubscribe(OnMapClosed);
            _reviewerRules.CollectionChanged -= ReviewerRules_CollectionChanged;
        }

        /// <summary>
        /// Returns null, so this pane supplies no saved view state.
        /// </summary>
        public override ArcGIS.Core.CIM.CIMView ViewState
        {
            get { return null; }
        }
        #endregion constructor

        #region Event Handling
        //As soon as a standalonetable is added in the SourceMap, the reviewer rules pane will call add methodTo update
        //the rule VM.
        private async void OnStandaloneTableAdded(StandaloneTableEventArgs e)
        {
            // Tables is an enumerable, so Count() walks it. An empty add needs no rule refresh.
            if (e == null || e.Tables == null || e.Tables.Count() == 0) //nothing added so leave
                return;

            try
            {
                CIMMap mapDef = null;

                // Only the map of the first table is checked. The other tables in the event are
                // not compared.
                Map sourceMap = e.Tables.FirstOrDefault()?.Map;

                // An ordinal, case-sensitive comparison, so table events from any other map end
                // the handler here.
                if (string.Compare(sourceMap.URI, SourceMap.URI, false) != 0) //not the same map
                    return;

                // GetDefinition is CIM access, so it runs inside QueuedTask.Run on the ArcGIS Pro
                // main CIM thread. The value reaches mapDef through the closure.
                await QueuedTask.Run(() => { mapDef = sourceMap?.GetDefinition(); });
                var mapValidationRules = mapDef?.ValidationRules;
                // A map with no validation rules has nothing that could reference the new table.
                if ((mapValidationRules != null) && mapValidationRules.Count() > 0)
                {
                    var requiredPane = sourceMap.FindRulesPane();
                    if (requiredPane == null)
                        return;
                    // Every rule VM in the pane that FindRulesPane returns reruns
                    // InitSupportedLayer against this pane's SourceMap. This lets its candidate
                    // layer lists pick up the new table.
                    for (int i = 0; i < requiredPane.ReviewerRules.Count(); i++)
                    {
                        var itm = requiredPane.ReviewerRules[i];                        
                        await (itm as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : OnStandaloneTableAdded method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same guards and refresh as the add handler, then drops each removed table's URI
        /// from every rule's ParticipatingLayers.
        /// </summary>
        private async void OnStandaloneTableRemoved(StandaloneTableEventArgs e)
        {
            if (e == null || e.Tables == null || e.Tables.Count() == 0) //nothing removed so leave
                return;

            try
            {
                CIMMap mapDef = null;

                Map sourceMap = e.Tables.FirstOrDefault()?.Map;

                if (string.Compare(sourceMap.URI, SourceMap.URI, false) != 0) //not the same map
                    return;

                await QueuedTask.Run(() => { mapDef = sourceMap?.GetDefinition(); });
                var mapValidationRules = mapDef?.ValidationRules;
                if ((mapValidationRules != null) && mapValidationRules.Count() > 0)
                {
                    var requiredPane = sourceMap.FindRulesPane();
                    if (requiredPane == null)
                        return;
                    for (int i = 0; i < requiredPane.ReviewerRules.Count(); i++)
                    {
                        var itm = requiredPane.ReviewerRules[i];
                        // The rule's supported layers are rebuilt first, and then stale references
                        // to the removed tables are filtered out below.
                        await (itm as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);

                        foreach (var table in e.Tables)
                        {
                            CIMRuleLayerDescription[] currentAssociatedRuleLayers = itm.ParticipatingLayers;
                            // Only the first description with a matching LayerURI is found and
                            // removed for each table.
                            CIMRuleLayerDescription layerDescriptionToBeRemoved = currentAssociatedRuleLayers?.FirstOrDefault(x => x.LayerURI == table.URI);
                            if(layerDescriptionToBeRemoved!=null)
                            {
                                // The list is built, edited and assigned back as a new array, so
                                // the ParticipatingLayers setter runs. For example, [A, B, C] with
                                // B removed becomes [A, C].
                                var allResultLyrDescList = itm.ParticipatingLayers.ToList();
                                allResultLyrDescList.Remove(layerDescriptionToBeRemoved);
                                itm.ParticipatingLayers = allResultLyrDescList.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : OnStandaloneTableRemoved method failed. Error : " + ex.Message);
            }
        }

        //As soon as new layer is added in the SourceMap, reviewer rules pane will call add methodTo update
        //the rule VM.
        private async void OnTOCLayerAdded(LayerEventsArgs e)
        {
            // An empty or missing layer list means there is nothing to add, so the handler leaves.
            if (e == null || e.Layers == null || (e.Layers.Count() <= 0))
                return;

            try
            {
                //get the map from one of the layers
                Map sourceMap = e.Layers.FirstOrDefault()?.Map;
                // Layers with no map cannot be matched to this pane, so the handler stops.
                if (sourceMap is null)
                    return;
                
                if (string.Compare(sourceMap.URI, SourceMap.URI, false) != 0) //not the same map
                    return;

                // Shares its add logic with UpdateRulesOnLayerOrTableAdded, which also creates VMs
                // for any rules the pane does not yet hold.
                await this.UpdateRulesOnLayerOrTableAdded(sourceMap, e);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : OnTOCLayerAdded method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// For EventOnEventRuleVM rules, the removed layers are dropped from the route and overlay
        /// event lists instead of calling InitSupportedLayer. Every other rule re-initializes its
        /// layers. After that, all rules lose matching ParticipatingLayers entries, and
        /// EventOnEventRuleVM rules also lose matching SecondaryLayers entries.
        /// </summary>
        private async void OnTOCLayerRemoved(LayerEventsArgs e)
        {
            if (e == null || e.Layers == null || (e.Layers.Count() <= 0)) //nothing removed so leave
                return;
            try
            {
                CIMMap mapDef = null;

                Map sourceMap = e.Layers.FirstOrDefault()?.Map;
                if (sourceMap is null)
                    return;

                if (string.Compare(sourceMap.URI, SourceMap.URI, false) != 0) //not the same map
                    return;

                await QueuedTask.Run(() => { mapDef = sourceMap?.GetDefinition(); });
                var mapValidationRules = mapDef?.ValidationRules;
                if ((mapValidationRules != null) && mapValidationRules.Count() > 0)
                {
                    var requiredPane = sourceMap.FindRulesPane();
                    if (requiredPane == null)
                        return;

                    for (int i = 0; i < requiredPane.ReviewerRules.Count(); i++)
                    {
                        var itm = requiredPane.ReviewerRules[i];
                        if (itm is EventOnEventRuleVM)
                        {
                            //remove the layer from the route and overlay event layers
                            foreach (var lyr in e.Layers)
                            {
                                // Route layer VMs are matched by the URI of their
                                // ReviewerMapMember, and only the first match is removed.
                                var routeLayerToBeRemoved = (itm as EventOnEventRuleVM)?.MapLayers?.FirstOrDefault(x => x.ReviewerMapMember.URI == lyr.URI);
                                if (routeLayerToBeRemoved != null)
                                    (itm as EventOnEventRuleVM).MapLayers.Remove(routeLayerToBeRemoved);

                                // Uses the same matching for overlay event layers, so a layer
                                // found in both lists is removed from both.
                                var eventLayerToBeRemoved = (itm as EventOnEventRuleVM)?.MapOverlayEventLayers?.FirstOrDefault(x => x.ReviewerMapMember.URI == lyr.URI);
                                if (eventLayerToBeRemoved != null)
                                    (itm as EventOnEventRuleVM).MapOverlayEventLayers.Remove(eventLayerToBeRemoved);
                            }
                        }
                        else
                        {
                            await (itm as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);
                        }

                        //foreach removed layer...
                        foreach (var layer in e.Layers)
                        {
                            //Filtering the layer from ParticipatingLayers and SecondaryLayers
                            CIMRuleLayerDescription[] currentAssociatedRuleLayers = itm.ParticipatingLayers;
                            // ParticipatingLayers is matched by LayerURI against the removed
                            // layer's URI, then rebuilt without that entry.
                            CIMRuleLayerDescription layerDescriptionToBeRemoved = currentAssociatedRuleLayers?.FirstOrDefault(x => x.LayerURI == layer.URI);
                            if (layerDescriptionToBeRemoved != null)
                            {
                                var allResultLyrDescList = itm.ParticipatingLayers.ToList();
                                allResultLyrDescList.Remove(layerDescriptionToBeRemoved);
                                itm.ParticipatingLayers = allResultLyrDescList.ToArray();
                            }

                            if (itm is EventOnEventRuleVM)
                            {
                                var eventOnEventRule = itm as EventOnEventRuleVM;
                                CIMRuleLayerDescription[] currentSecondaryLayers = eventOnEventRule.SecondaryLayers;
                                // SecondaryLayers gets the same single-entry removal and
                                // reassignment as ParticipatingLayers.
                                CIMRuleLayerDescription secondaryDescriptionToBeRemoved = currentSecondaryLayers?.FirstOrDefault(x => x.LayerURI == layer.URI);
                                if (secondaryDescriptionToBeRemoved != null)
                                {
                                    var allSecondaryLyrDescList = eventOnEventRule.SecondaryLayers.ToList();
                                    allSecondaryLyrDescList.Remove(secondaryDescriptionToBeRemoved);
                                    eventOnEventRule.SecondaryLayers = allSecondaryLyrDescList.ToArray();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : OnTOCLayerRemoved method failed. Error : " + ex.Message);
            }
        }
        /// <summary>
        /// Closes this pane when the closed map's URI matches SourceMap.URI. Unlike the layer
        /// handlers, this comparison ignores case.
        /// </summary>
        private void OnMapClosed(MapClosedEventArgs e)
        {
            if (e == null || e.MapPane == null || e.MapPane.MapView == null || e.MapPane.MapView.Map == null)
                return;

            var eventMap = e.MapPane.MapView.Map;
            if (eventMap != null)
            {
                if (string.Compare(this.SourceMap.URI, eventMap.URI, true) == 0)
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Publishes the page view model for binding. The rules list is shown only when an argument
        /// arrives with PageIndex 0, and a null argument hides it.
        /// </summary>
        private void ReviewerRulesPanePageIndexChangedEvent(RulesPanePageIndexChangedEventArgs obj)
        {
            var selectedRule = SelectedRuleItems.FirstOrDefault();
            this.RulesPanePageViewModel = obj?.PageViewModel;
            if (obj != null && obj.PageIndex == 0)
                ShowItemsControl = true;
            else
                ShowItemsControl = false;
        }
        #endregion Event Handling

        #region Useful properties
        /// <summary>
        /// Raises a change notification through SetProperty, so a bound page host can switch views.
        /// </summary>
        public object RulesPanePageViewModel
        {
            get { return _rulesPanePageViewModel; }
            set
            {
                SetProperty(ref _rulesPanePageViewModel, value, () => RulesPanePageViewModel);
            }
        }

        /// <summary>
        /// Get-only, so the constructor's map stays fixed for the life of the pane.
        /// </summary>
        internal Map SourceMap { get; }

        internal string Key { get; private set; }


        // The identifier for this ReviewerRules Pane.
        internal static string PaneTypeId
        {
            get
            {
                return _paneTypeId;
            }
        }

        // Keep track if the Pane is Active or Not
        internal bool IsCurrentlyActive { get; set; } = false;

        internal bool UserSort { get; set; }

        /// <summary>
        /// A null value is ignored, so binding cannot clear the selection this way. Every non-null
        /// assignment runs OnRowSelected after SetProperty.
        /// </summary>
        public BaseReviewerValidationRule SelectedRuleItem
        {
            get { return _selectedRuleItem; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedRuleItem, value, () => SelectedRuleItem);
                    OnRowSelected(_selectedRuleItem);
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read from the rules whose IsRuleSelected is true. Callers
        /// such as SetDeleteRuleState and ClearSelection see a snapshot.
        /// </summary>
        public List<BaseReviewerValidationRule> SelectedRuleItems
        {
            get
            {
                if (this._reviewerRules != null)
                    return this._reviewerRules.Where(x => (x as IReviewerValidationRuleVM).IsRuleSelected).ToList();

                return null;
            }
        }

        public string EmptyMessage
        {
            get { return _emptyMessage; }
            set
            {
                SetProperty(ref _emptyMessage, value, () => EmptyMessage);
            }
        }

        public string NoRulesMessage
        {
            get { return _noRulesMessage; }
            set
            {
                SetProperty(ref _noRulesMessage, value, () => NoRulesMessage);
            }
        }
        /// <summary>
        /// Stays true for the whole of PopulatePaneRules. The finally block there resets it even
        /// when loading fails.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetProperty(ref _isBusy, value, () => IsBusy);
            }
        }
        /// <summary>
        /// Set true by row selection and by page 0, and false by any other page index.
        /// </summary>
        public bool ShowItemsControl
        {
            get { return _showItemsControl; }
            set
            {
                SetProperty(ref _showItemsControl, value, () => ShowItemsControl);
            }
        }
        /// <summary>
        /// Activation switches to the validation ribbon tab, fills the new-rules gallery for this
        /// pane and syncs the delete state. Only then does it subscribe to page and resource
        /// events. Deactivation removes those two handlers, so an inactive pane ignores them.
        /// </summary>
        protected override void OnActivate(bool active)
        {
            base.OnActivate(active);

            IsCurrentlyActive = active;

            if (active)
            {
                FrameworkApplication.ActivateTab("esri_dataReviewer_validationTab");
                DataReviewerModule.CurrentModule.PopulateNewRulesGallery(this);
                SetDeleteRuleState();
                RulesPanePageIndexChangedEvent.Subscribe(ReviewerRulesPanePageIndexChangedEvent);
                ReviewerRuleParticipatingResourcesChangedEvent.Subscribe(ParticipatingResourcesChangedEvent);
            }
            else
            {
                RulesPanePageIndexChangedEvent.Unsubscribe(ReviewerRulesPanePageIndexChangedEvent);
                ReviewerRuleParticipatingResourcesChangedEvent.Unsubscribe(ParticipatingResourcesChangedEvent);
            }
        }
        //NOTES: watch for changes to the participating layer and source layer
        private async void ParticipatingResourcesChangedEvent(ReviewerRuleParticipatingResourcesChangedEventArgs obj)
        {
            string updatedRuleProperty = obj.UpdatedPropertyName;
            //Find the rule object , use the updated CIM for the rule VM
            ReviewerMapMemberExtension rrme = obj.SourceMapMember;
            if (rrme == null || _selectedRuleItem == null||SelectedRuleItems==null || SelectedRuleItems.Count != 1)
                return;

            if(!(_selectedRuleItem is EventOnEventRuleVM))
                return;

            // UpdateEventOnEventCIMResources reports whether the rule's CIM resources actually
            // changed.
            bool anyChange = await (_selectedRuleItem as EventOnEventRuleVM).UpdateEventOnEventCIMResources(obj);
            // Only an empty, non-null ParticipatingLayers array leads to EnableAllLayers. A null
            // array skips it.
            if (_selectedRuleItem.ParticipatingLayers != null && _selectedRuleItem.ParticipatingLayers.Count() == 0)
            {
                ReviewerRulesUtilities.EnableAllLayers(this);                
            }
            //apply the changes only if there are changes
            if (anyChange)
            {
                // Saves only the selected rule's CIMRule. UpdateRulesInMap merges it by RuleID
                // into the map's existing rules.
                await UpdateRulesInMap(new CIMReviewerValidationRule[] { (_selectedRuleItem as IReviewerValidationRuleVM).CIMRule as CIMReviewerValidationRule });
            }
        }
        /// <summary>
        /// Undo and redo for this pane run through the source map's operation manager, which is
        /// cached after the first read.
        /// </summary>
        public override OperationManager OperationManager
        {
            get
            {
                if (this._operationManager == null)
                    this._operationManager = this.SourceMap.OperationManager;

                return this._operationManager;
            }
        }

        /// <summary>
        /// The data source for the grid view
        /// </summary>
        public CollectionViewSource ReviewerRulesViewSource { set; get; }
        //This is added only for select and status columns. The actual data source are the rules from the map definition
        public ItemsChangeObservableCollection<BaseReviewerValidationRule> ReviewerRules
        {
            // This collection fills the grid through ReviewerRulesViewSource. Its changes drive
            // writes to the map in ReviewerRules_CollectionChanged.
            get { return _reviewerRules; }
        }

        /// <summary>
        /// On Remove, the remaining VMs' CIM rules replace the map's rule set wholesale. For
        /// example, deleting one of three rules saves two. Add and Remove both resync the delete
        /// state, while Reset (from Clear) writes nothing.
        /// </summary>
        private async void ReviewerRules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //If Remove operation then reset the whole collection VM. This will remove the rules from mapdef and will add the rules from the viewmodel
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                CIMReviewerValidationRule[] rules = null;
                List<CIMReviewerValidationRule> lstRules = new List<CIMReviewerValidationRule>();               
                    // Every remaining VM contributes its CIMRule. A VM whose CIMRule is not a
                    // CIMReviewerValidationRule adds null here.
                    foreach (BaseReviewerValidationRule vm in this.ReviewerRules)
                    {
                        lstRules.Add((vm as IReviewerValidationRuleVM).CIMRule as CIMReviewerValidationRule);
                    }
                rules = lstRules.ToArray();

                // The handler is async void, so the caller's Remove returns before the save and
                // the later steps finish.
                await this.ResetRulesInMap(rules);

                //set if no rule is selected
                foreach (BaseReviewerValidationRule vm in this.ReviewerRules)
                {
                    if (vm is IReviewerValidationRuleVM)
                        (vm as IReviewerValidationRuleVM).IsRuleSelected = false;
                }
                //to avoid confusion when one deletes the selected rule - not selecting any rule.
                this.SelectedRuleItem = new MonotonicityRuleVM(new CIMMonotonicityRule());

            }
            // Only enable the delete rule state if the minimum rules are available
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
                SetDeleteRuleState();
        }

        /// <summary>
        /// The context menu is created on first use from the menu id, and each read sets it back to
        /// Visible.
        /// </summary>
        public ContextMenu ItemsContextMenu
        {
            get
            {
                if (string.IsNullOrEmpty(_strContextMenuId))
                    return null;

                if (_itemsContextMenu == null)
                    _itemsContextMenu = FrameworkApplication.CreateContextMenu(_strContextMenuId, null);
                _itemsContextMenu.Visibility = System.Windows.Visibility.Visible;
                return _itemsContextMenu;
            }
        }
        #endregion Useful properties

        #region Methods
        /// <summary>
        /// Called when the grid view updated and it needs to refresh
        /// </summary>
        internal void RefreshPane()
        {
            // Reapplies the Severity sort and refreshes the view when item values change without a
            // collection change.
            this.ReviewerRulesViewSource.View.Refresh();
        }

        /// <summary>
        /// The framework builds the pane with sourceMap as its constructor argument. The `as` cast
        /// gives null if the pane created is not this type.
        /// </summary>
        internal static ReviewerRulesPaneViewModel CreatePane(Map sourceMap)
        {
            return FrameworkApplication.Panes.Create(_paneTypeId, new object[] { sourceMap }) as ReviewerRulesPaneViewModel;
        }

        /// <summary>
        /// Nothing happens when the collection is empty. Each Remove raises CollectionChanged, so
        /// deleting three rules saves the map three times, each time with the collection as it then
        /// stands.
        /// </summary>
        internal void DeleteRules(List<BaseReviewerValidationRule> listReviewerRules)
        {
            try
            {
                if (_reviewerRules != null && _reviewerRules.Count() > 0)
                {
                    foreach (BaseReviewerValidationRule rule in listReviewerRules)
                    {
                        _reviewerRules.Remove(rule);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Loads rules in three steps: optional additional rules, then the active map's rules with
        /// unresolvable layer descriptions pruned, then appends. IsBusy and the loading message
        /// cover the whole run.
        /// </summary>
        internal async Task PopulatePaneRules(CIMReviewerValidationRule[] additionalRules)
        {
            try
            {
                IsBusy = true;
                NoRulesMessage = ReviewerRulesRes.LoadingValidationRules;
                //add the rules from the XML
                if (additionalRules != null && additionalRules.Length > 0)
                {
                    // The collection is cleared only when additionalRules is non-empty. Otherwise
                    // the map's rules are appended to whatever items it already holds.
                    this._reviewerRules.Clear();
                    foreach (CIMReviewerValidationRule rule in additionalRules)
                    {
                        // A rule that is already an IReviewerValidationRuleVM is skipped here and
                        // is not added.
                        var instance = rule as IReviewerValidationRuleVM;
                        if (instance == null)
                        {
                            var vr = ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(rule);
                            if (vr is IReviewerValidationRuleVM)
                            {
                                // Layers are initialized before the VM joins the collection, and
                                // EventOnEventRuleVM also gets its overlay event layers.
                                await (vr as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);
                                if (vr is EventOnEventRuleVM)
                                {
                                    await (vr as EventOnEventRuleVM).InitSupportedOverlayEventLayers(this.SourceMap);
                                }
                                this._reviewerRules.Add(vr as BaseReviewerValidationRule);
                            }
                        }
                    }
                }

                //populate reviewer rules from map
                var rulesVM = await GetReviewerRulesVMForActiveMap();

                //remove validation rules associated with the layer which doesn't belongs to the source map
                if (rulesVM != null && rulesVM.Count() > 0)
                {
                    foreach (var rule in rulesVM)
                    {
                        // removedInvalidRules collects the descriptions that are kept: those whose
                        // LayerURI resolves to a layer, searched recursively, or to a standalone
                        // table in SourceMap. For example, [A in map, B gone, C table] becomes [A,
                        // C], and a null array becomes an empty one.
                        CIMRuleLayerDescription[] lyrDescList = (rule as BaseReviewerValidationRule).ParticipatingLayers;
                        List<CIMRuleLayerDescription> removedInvalidRules = new List<CIMRuleLayerDescription>();
                        if (lyrDescList!=null)
                        {
                            foreach (CIMRuleLayerDescription lyrDesc in lyrDescList)
                            {
                                if (this.SourceMap.FindLayer(lyrDesc.LayerURI, true)!=null)
                                {
                                    removedInvalidRules.Add(lyrDesc);
                                }
                                else if (this.SourceMap.FindStandaloneTable(lyrDesc.LayerURI)!=null)
                                {
                                    removedInvalidRules.Add(lyrDesc);
                                }
                            }
                        }
                        CIMRuleLayerDescription[] lyrDescListIntended = removedInvalidRules.ToArray();
                        (rule as BaseReviewerValidationRule).ParticipatingLayers = lyrDescListIntended;
                    }
                }

                //remove validation rules associated with the secondary layer which doesn't belongs to the source map
                if (rulesVM != null && rulesVM.Count() > 0)
                {
                    foreach (var rule in rulesVM)
                    {
                        // Only dependent rules have SecondaryLayers, and they are pruned with the
                        // same layer-or-table test.
                        if(rule is BaseReviewerDependentValidationRule)
                        {
                            CIMRuleLayerDescription[] secondaryLyrDescList = (rule as BaseReviewerDependentValidationRule).SecondaryLayers;
                            List<CIMRuleLayerDescription> removedInvalidRules = new List<CIMRuleLayerDescription>();
                            if (secondaryLyrDescList!=null)
                            {
                                foreach (CIMRuleLayerDescription lyrDesc in secondaryLyrDescList)
                                {
                                    if (this.SourceMap.FindLayer(lyrDesc.LayerURI, true)!=null)
                                    {
                                        removedInvalidRules.Add(lyrDesc);
                                    }
                                    else if (this.SourceMap.FindStandaloneTable(lyrDesc.LayerURI)!=null)
                                    {
                                        removedInvalidRules.Add(lyrDesc);
                                    }
                                }
                            }
                            CIMRuleLayerDescription[] secondaryLyrDescListIntended = removedInvalidRules.ToArray();
                            (rule as BaseReviewerDependentValidationRule).SecondaryLayers = secondaryLyrDescListIntended;
                        }
                    }
                }
                if (rulesVM != null && rulesVM.Count() > 0)
                {
                    foreach (BaseReviewerValidationRule rule in rulesVM)
                    {
                        // The pruned VMs are added last, so each Add raises CollectionChanged only
                        // after its layers are final.
                        this._reviewerRules.Add(rule);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are traced only. The finally block still restores NoRulesMessage and
                // IsBusy.
                Trace.WriteLine("--------> DataReviewer : PopulatePane function failed : Error : " + ex.Message);
                return;
            }
            finally
            {
                NoRulesMessage = ReviewerRulesRes.NoReviewerRules;
                IsBusy = false;
            }
        }
        /// <summary>
        /// Reads the map's current rules, replaces any whose RuleID matches a new rule, and saves
        /// the merged array.
        /// </summary>
        internal async Task UpdateRulesInMap(CIMReviewerValidationRule[] arrayOfNewRulesToSave)
        {
            try
            {
                //retrieve exiting Validation rules 
                var existingRules = await ReviewerRulesUtilities.GetExistingRules(SourceMap);
                // Keeps only the first rule per RuleID, and a null result becomes an empty list.
                var existingRulestemp = existingRules?.GroupBy(x => x.RuleID).Select(g => g.First()).ToList() ?? new List<CIMValidationRule>(); //any updatesyou don't want both

                // Duplicate RuleIDs within the new rules also collapse to the first one.
                var newRules = arrayOfNewRulesToSave?.GroupBy(x => x.RuleID).Select(g => g.First()).ToList();//any updatesyou don't want both
                if (newRules != null)
                {
                    foreach (var rule in newRules)
                    {
                        // A replaced rule moves to the end. For example, existing [R1, R2, R3]
                        // with a new R2' becomes [R1, R3, R2'].
                        var existingRule = existingRulestemp.FirstOrDefault(x => x.RuleID == rule.RuleID); //this sniffs for a matching rule in the def that should be replaced
                        if (existingRule != null)
                            existingRulestemp.Remove(existingRule);
                        //if it is a monotonicity no change is required in the rule save - it only needs to be added back
                        if (rule is IReviewerValidationRuleVM)
                        {
                            var cimRuleMonotonicity = (rule as IReviewerValidationRuleVM).CIMRule as CIMValidationRule;
                            if (cimRuleMonotonicity != null)
                                existingRulestemp.Add(cimRuleMonotonicity);
                        }
                        else
                            existingRulestemp.Add(rule);
                        
                    }
                }

                var updatedRules = existingRulestemp.ToArray();
                await UpdateMapValidationRuleDefinition(updatedRules);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : UpdateRulesInMap method failed. Error : " + ex.Message);
                return;
            }
        }
        /// <summary>
        /// A null input returns without saving, while an empty array saves an empty rule set. The
        /// saved set is exactly the given rules after deduplication by RuleID.
        /// </summary>
        internal async Task ResetRulesInMap(CIMReviewerValidationRule[] newValue)
        {
            if (newValue == null)
                return;

            try
            {
                CIMValidationRule[] rules = null;

                List<CIMValidationRule> tempRules = new List<CIMValidationRule>();
                var newRules = newValue?.GroupBy(x => x.RuleID).Select(g => g.First()).ToList();//any updates you don't want both
                if (newRules != null)
                {
                    foreach (var rule in newRules)
                    {
                        //There is no monotinicity rules directly so add to the validation rules
                        if (rule is IReviewerValidationRuleVM)
                        {
                            // VM-backed rules are saved as their CIMRule, and a null CIMRule drops
                            // that rule.
                            var cimRuleMonotonicity = (rule as IReviewerValidationRuleVM).CIMRule as CIMValidationRule;
                            if (cimRuleMonotonicity != null)
                                tempRules.Add(cimRuleMonotonicity);
                        }
                        else
                            tempRules.Add(rule);
                    }
                }

                rules = tempRules.ToArray();

                await UpdateMapValidationRuleDefinition(rules);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : ResetRulesInMap method failed. Error : " + ex.Message);
                return;
            }

        }
        /// <summary>
        /// Clears only the IsRuleSelected flags. SelectedRuleItem and the delete state are left as
        /// they are.
        /// </summary>
        internal void ClearSelection()
        {
            if (SelectedRuleItems != null && SelectedRuleItems.Count > 0)
            {
                foreach (BaseReviewerValidationRule rule in SelectedRuleItems)
                {
                    if (rule is IReviewerValidationRuleVM)
                        (rule as IReviewerValidationRuleVM).IsRuleSelected = false;
                }
            }
        }

        //If minimum rules are available, enables the Delete state
        private void SetDeleteRuleState()
        {
            if (SelectedRuleItems?.Count > 0)
            {
                FrameworkApplication.State.Activate("esri_dataReviewer_deleteReviewerRulesState");
                return;
            }
            FrameworkApplication.State.Deactivate("esri_dataReviewer_deleteReviewerRulesState");
        }

        //when the page is OnSelectionChange, change the State
        private void OnRowSelected(BaseReviewerValidationRule selectedRule)
        {
            try
            {

                if (selectedRule != null)
                {
                    foreach (BaseReviewerValidationRule vM in _reviewerRules)
                    {
                        if (vM is IReviewerValidationRuleVM)
                            (vM as IReviewerValidationRuleVM).ExecuteDuplicateSelection();
                    }
                    UpdateDisplatPage();
                }
                SetDeleteRuleState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : OnRowSelected method failed. Error : " + ex.Message);
            }
        }

        private void UpdateDisplatPage()
        {
            ShowItemsControl = true;
        }

        //NOTES: if the validation rules are changed outside the dataReviewer extension, then they can not be added dynamically.
        // deleting and adding the rules will just do that. 
        // modiying the rule and updating that is not yet supported.
        private async Task<IReviewerValidationRuleVM[]> GetReviewerRulesVMForActiveMap()
        {
            IReviewerValidationRuleVM[] mapRules = null;
            Map activeMap = ReviewerRulesUtilities.GetCurrentActiveMap();
            if (activeMap == null)
                return null;

            var mapValidationRules = await ReviewerRulesUtilities.GetExistingRules(activeMap);
            // Non-reviewer validation rules in the map are ignored.
            List<CIMValidationRule> cimValidationRules = mapValidationRules.Where(x => x is CIMReviewerValidationRule).ToList();

            if ((cimValidationRules != null) && (cimValidationRules.Count > 0))
            {
                List<IReviewerValidationRuleVM> listRevRulesVM = new List<IReviewerValidationRuleVM>();
                for (int iter = 0; iter < cimValidationRules.Count; iter++)
                {
                    CIMReviewerValidationRule rule = cimValidationRules[iter] as CIMReviewerValidationRule;
                    // Rules that do not produce an IReviewerValidationRuleVM are left out of the
                    // result.
                    var vM = ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(rule);
                    if (vM is IReviewerValidationRuleVM)
                    {
                        await (vM as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);                        
                        if(vM is EventOnEventRuleVM)
                        {
                            await (vM as EventOnEventRuleVM).InitSupportedOverlayEventLayers(this.SourceMap);
                        }
                        listRevRulesVM.Add(vM as IReviewerValidationRuleVM);
                    }
                }
                mapRules = listRevRulesVM.ToArray();
            }
            return mapRules;
        }
        /// <summary>
        /// collects together the existing non-reviewer validation rules within the map and 
        /// attempts to save the updated rule set to the map's ValidationRules
        /// </summary>
        /// <param name="updatedRules"></param>
        private async Task UpdateMapValidationRuleDefinition(CIMValidationRule[] updatedRules)
        {
            if (updatedRules == null || this.SourceMap == null)
                return;

            await QueuedTask.Run(() =>
            {
                var serailizedUpdatedRules = XmlUtil.SerializeCartoXObject(updatedRules);
                DataReviewerModule.ReviewerRulesService.SaveRulesToMap(InternalProjectExtensions.GetID(Project.Current), this.SourceMap.URI, serailizedUpdatedRules);
            });

            //Publish event
            ReviewerRulesChangedEvent.Publish(new ReviewerRulesChangedEventArgs(this.ReviewerRules));
        }

        /// <summary>
        /// Adds a VM for each map rule whose RuleID the pane lacks, then updates every rule's
        /// layers for the added layers. For EventOnEventRuleVM this appends route and event layer
        /// VMs that pass its filters; other rules rerun InitSupportedLayer.
        /// </summary>
        private async Task UpdateRulesOnLayerOrTableAdded(Map sourceMap, LayerEventsArgs e)
        {
            if (sourceMap is null)
                return;
            try
            {
                //this filtering is required as the event is triggered for multiple add operation
                //get the validation rules
                CIMMap mapDef = null;
                await QueuedTask.Run(() => { mapDef = sourceMap?.GetDefinition(); });
                var mapValidationRules = mapDef?.ValidationRules;
                
                //find the pane to update
                if (mapValidationRules != null && mapValidationRules.Length > 0)
                {
                    //Find the dataReviewerRulesPane

                    var requiredPane = sourceMap.FindRulesPane();
                    if (requiredPane == null)
                        return;

                    foreach (var rule in mapValidationRules)
                    {
                        //check with the rule VM
                        bool isContain = false;
                        if (requiredPane.ReviewerRules != null)
                            isContain = requiredPane.ReviewerRules.Where(x => x.RuleID == rule.RuleID).Count() > 0;

                        if (!isContain)
                        {
                            //add to reviewerRules
                            var vr = ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(rule);
                            if (vr is IReviewerValidationRuleVM)
                            {
                                requiredPane.ReviewerRules.Add(vr as BaseReviewerValidationRule);
                            }
                        }
                    }
                    
                    //initialize the layers from the pane based on new layer/table availablity
                    for (int k = 0; k < requiredPane.ReviewerRules.Count(); k++)
                    {
                        var itmPane = requiredPane.ReviewerRules[k];
                        if (itmPane is EventOnEventRuleVM)
                        {
                            var routeFilter = (itmPane as EventOnEventRuleVM).RuleResourceFilter;
                            var eventFilter = (itmPane as EventOnEventRuleVM).SecondaryResourceFilter;
                            foreach(var lyr in e.Layers)
                            {
                                // Each added layer is checked against both filters separately, so
                                // one layer can be added as a route layer and as an event layer.
                                if(await routeFilter.CanAdd(lyr))
                                {
                                    //Route Rule from Line layer
                                    var routeLayerVM = new RouteLayerViewModel(lyr, "", false, reviewerLayerResourceType.primary, true);
                                    await routeLayerVM.InitializeAsync("", null);
                                    List<string> lyrFieldDesc = routeLayerVM.SourceLayerFields.ToList();
                                    (itmPane as EventOnEventRuleVM).MapLayers.Add(routeLayerVM);                                    
                                }

                                if (await eventFilter.CanAdd(lyr))
                                {                                    
                                    //Event Rule from Line layer
                                    var eventLayerVMPrimary = new EventLayerViewModel(lyr, "", false, reviewerLayerResourceType.secondary, true);
                                    await eventLayerVMPrimary.InitializeAsync("", null);
                                    (itmPane as EventOnEventRuleVM).MapOverlayEventLayers.Add(eventLayerVMPrimary);
                                }
                            }
                        }
                        else
                        {
                            await (itmPane as IReviewerValidationRuleVM).InitSupportedLayer(this.SourceMap);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : UpdateRulesOnLayerOrTableAdded method failed. Error : " + ex.Message);
            }
        }
        #endregion Methods
    }
}
