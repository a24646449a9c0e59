/*
 * Backs a multi-select tree of map selection results, where top-level nodes hold a map member such
 * as a layer and their children hold object IDs. When SynchronizeWithMap is on, map selection
 * changes rebuild the tree through SetWithMapSelection. That method reads the active map's
 * selection on the QueuedTask worker, optionally filters it by layer shape type, and has the
 * SelectionQueryManager build the nodes. Layer removal, renderer changes and active view changes,
 * subscribed in the constructor, keep the tree in step. A default context menu wires its buttons
 * to flash, pan, zoom, select-only and unselect actions, which turn the tree selection into
 * per-layer OID lists and send them back to the map.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using MenuButton = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Button;
using Menu = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Menu;
using ContextMenu = System.Windows.Controls.ContextMenu;

using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

using SMx = ArcGIS.Desktop.Internal.Maritime.Controls.SelectionMode;
using GMx = ArcGIS.Core.CIM.mitaDorType;
using SnGenT = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask;


namespace ArcGIS.Desktop.Internal.Maritime.ViewModels
{
    /// <summary>
    /// Nodes are SelectionTreeViewObjectViewModel objects whose Item is either a MapMember (a layer
    /// node) or a numeric object ID (a feature node whose Parent is the layer node). The code below
    /// depends on this two-level shape for every parent lookup and long cast. ItemSelection is the
    /// selection shared with the tree control through IMultiSelectTreeViewModel.
    /// </summary>
    internal class SelectionTreeViewVM : ViewModelBase, IMultiSelectTreeViewModel
    {
        #region private fileds

        /// <summary>
        /// Set only while map synchronization is on; UnSyncWithMap unsubscribes it and sets it back
        /// to null.
        /// </summary>
        private SubscriptionToken _selectionToken = null;
        private SubscriptionToken _layerRemovedToken = null;
        private SubscriptionToken _activeMapToken = null;
        private SubscriptionToken _layerPropertyToken = null;

        /// <summary>
        /// Set when a map selection change has queued a deferred refresh. Later changes are ignored
        /// until OnMapSelectionChanged clears it, so a burst of events queues only one refresh at a
        /// time.
        /// </summary>
        private bool _bdelaySelection = false;
        private SelectionQueryManager _queryManager = null;
        /// <summary>
        /// Runs OnMapSelectionChanged later, outside the selection-changed event handler; the
        /// constructor argument is passed through as given.
        /// </summary>
        private DelayedInvoker _delayInvoker = new DelayedInvoker(200);
        /// <summary>
        /// True until the first SyncWithMap has loaded the current selection. Later re-syncs only
        /// resubscribe and do not reload the tree by themselves.
        /// </summary>
        private bool _bfirstSync = true;

        private ObservableCollection<SelectionTreeViewObjectViewModel> _items = null;
        private string _strContextMenuID = null;
        private ContextMenu _itemsContextMenu = null;
        private SMx _eSelectionMode;
        private bool _bSyncWithMap = false;

        /// <summary>
        /// Shape type a layer must match to appear in the tree. SetWithMapSelection treats both
        /// mitaDorAny and mitaDorNull as "no filter".
        /// </summary>
        private GMx _geometryFilter;

        /// <summary>
        /// True when the last rebuild found a selection; layer removal and unselect set it back to
        /// false once no tree node is selected.
        /// </summary>
        private bool _hasSelection = false;

        #endregion private fileds

        /// <summary>
        /// Subscribes to layer removal, active view and member property events for the life of the
        /// object; the map selection event is subscribed only by SyncWithMap. The query manager is
        /// given this VM.
        /// </summary>
        public SelectionTreeViewVM()
        {
            ItemSelection = new TreeViewSelection();

            _queryManager = new SelectionQueryManager(this);

            _layerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved, false);
            _activeMapToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged, false);
            _layerPropertyToken = MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertyChanged, false);
        }

        public ObservableCollection<SelectionTreeViewObjectViewModel> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, () => Items); }
        }

        public string ContextMenuID
        {
            get { return _strContextMenuID; }
            // The menu is recreated only when the ID really changes, compared ordinally and
            // case-sensitively. Assigning the same ID again keeps the existing menu and its wired
            // handlers.
            set
            {
                // Must be worked out before SetProperty overwrites the field, otherwise the change
                // could not be detected.
                var changed = !String.Equals(_strContextMenuID, value);

                SetProperty(ref _strContextMenuID, value, () => ContextMenuID);

                if (changed)
                {
                    ItemsContextMenu = FrameworkApplication.CreateContextMenu(_strContextMenuID, null);
                    // Only the default tree menu ID, matched case-insensitively, gets its buttons
                    // rewired to this VM; other menus keep their own commands.
                    if (_strContextMenuID.Equals("esri_maritime_treecontextmenu", StringComparison.OrdinalIgnoreCase))
                    {
                        this.InitDefaultContextMenu();
                    }
                }
            }
        }

        public ContextMenu ItemsContextMenu
        {
            get { return _itemsContextMenu; }
            private set { SetProperty(ref _itemsContextMenu, value, () => ItemsContextMenu); }
        }

        public SMx SelectionMode
        {
            get { return _eSelectionMode; }
            set { SetProperty(ref _eSelectionMode, value, () => SelectionMode); }
        }

        public bool SynchronizeWithMap
        {
            get { return _bSyncWithMap; }
            // Acts on every assignment, even when the value is unchanged. Setting true goes
            // through SyncWithMap, which unsubscribes first, so repeated true assignments never
            // stack subscriptions. Setting false only drops the subscription and leaves the tree
            // as it is.
            set
            {
                SetProperty(ref _bSyncWithMap, value, () => SynchronizeWithMap);
                if (_bSyncWithMap)
                    MaritimeUtilities.NonAwaitCall(() => SyncWithMap());
                else
                    UnSyncWithMap();
            }
        }

        public GMx GeometryFilter
        {
            get { return _geometryFilter; }
            set { SetProperty(ref _geometryFilter, value, () => GeometryFilter); }
        }

        public bool HasSelection
        {
            get { return _hasSelection; }
            set { SetProperty(ref _hasSelection, value, () => HasSelection); }
        }

        #region SelectionTreeViewMethods

        /// <summary>
        /// The tree control's selected nodes. The context-menu enable rules and every action below
        /// read their targets from here, not from Items.
        /// </summary>
        public TreeViewSelection ItemSelection { get; private set; }

        /// <summary>
        /// Resubscribes to map selection changes and, only on the first sync, loads the current
        /// selection. The flag is cleared after the load has finished, so a second call made while
        /// the first load is still awaiting will load again.
        /// </summary>
        private async Task SyncWithMap()
        {
            UnSyncWithMap();
            // Only the first change of a burst queues OnMapSelectionChanged; _bdelaySelection
            // blocks further queuing until that call runs.
            _selectionToken = MapSelectionChangedEvent.Subscribe((args) =>
            {
                if (!_bdelaySelection)
                {
                    _bdelaySelection = true;
                    _delayInvoker.Invoke(OnMapSelectionChanged);
                }
            }, false);

            if (_bfirstSync)
            {
                await SetWithMapSelection();
                _bfirstSync = false;
            }
        }

        private void UnSyncWithMap()
        {
            if (null != _selectionToken)
            {
                MapSelectionChangedEvent.Unsubscribe(_selectionToken);
            }
            _selectionToken = null;
        }

        /// <summary>
        /// The flag is cleared right after the rebuild is started, not when it ends, so the next
        /// selection change can queue another rebuild while this one is still running.
        /// </summary>
        private void OnMapSelectionChanged()
        {
            MaritimeUtilities.NonAwaitCall(SetWithMapSelection);
            _bdelaySelection = false;
        }

        /// <summary>
        /// For each removed layer, drops its top-level node. If any selected node is that layer or
        /// one of its children, the whole tree selection is cleared. Example: removing layer A
        /// while one OID under A and one under B are selected clears both selections, not just A's.
        /// </summary>
        private void OnLayerRemoved(LayerEventsArgs args)
        {
            foreach (var layer in args.Layers)
            {
                var items = Items?.Where(item => layer.Equals(item.Item as Layer)).ToList() ?? new List<SelectionTreeViewObjectViewModel>();
                foreach (var item in items)
                {
                    Items.Remove(item);
                }

                var select = ItemSelection.SelectedItems.Where(item => (layer.Equals(((item as SelectionTreeViewObjectViewModel).Item as Layer)) || layer.Equals((item.Parent as SelectionTreeViewObjectViewModel)?.Item as Layer)));
                if (0 < select.Count())
                    ItemSelection.ClearSelection();
            }

            // HasSelection here follows the tree selection, not the map selection.
            if (ItemSelection?.SelectedItems?.Count <= 0)
                HasSelection = false;
        }

        /// <summary>
        /// Only renderer changes are handled. For each changed member that has a top-level node,
        /// that node and its child OIDs are passed to the query manager's SetDisplayExpressions,
        /// which is started without being awaited.
        /// </summary>
        private void OnLayerPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {
            if (!args.EventHints.Contains(MapMemberEventHint.Renderer))
                return;

            if (Items == null)
                return;

            foreach (var layer in args.MapMembers)
            {
                var layerItem = Items.Where(item => item.Item == layer).FirstOrDefault();
                if (layerItem != null)
                {
                    // Requires every child Item of a layer node to be a boxed long, because the
                    // unboxing cast is exact.
                    var oids = layerItem.Children.Cast<SelectionTreeViewObjectViewModel>().Select(item => (long)item.Item);
                    MaritimeUtilities.NonAwaitCall(() => _queryManager.SetDisplayExpressions(layerItem, oids));
                }
            }
        }

        /// <summary>
        /// A new incoming view rebuilds the tree from its selection on the UI thread. No incoming
        /// view (the last map view closed) only clears the nodes and leaves HasSelection as it was.
        /// </summary>
        private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
        {
            if (args.IncomingView != null)
                MaritimeUtilities.NonAwaitUIThread(() => SetWithMapSelection());
            else
            {
                if (Items != null)
                    MaritimeUtilities.NonAwaitUIThread(() => Items.Clear());
            }
        }
		
      /// <summary>
      /// Clears the nodes and the tree selection, reads the active map's selection, filters it, and
      /// rebuilds the tree from it. With no active view, currentMap is null and the selection is
      /// treated as empty.
      /// </summary>
      internal async Task SetWithMapSelection()
        {
            if (Items != null)
                Items.Clear();

            ItemSelection.ClearSelection();

            var currentMap = MapView.Active?.Map;
            // GetSelection runs inside QueuedTask (aliased as SnGenT), as the ArcGIS Pro SDK
            // requires for map selection queries. ToDictionary gives each selected member's OID
            // list.
            var selection = await SnGenT.Run(() => currentMap?.GetSelection()?.ToDictionary());

            // Any other GeometryFilter value keeps only FeatureLayer entries whose ShapeType
            // equals it. Other map members, including non-feature layers and tables, are dropped.
            if (GeometryFilter != GMx.mitaDorAny && GeometryFilter != GMx.mitaDorNull)
            {
                selection = selection?.Where(a => (a.Key is FeatureLayer) && (a.Key as FeatureLayer)?.ShapeType == GeometryFilter).ToDictionary(a => a.Key, a => a.Value);
            }

            // An empty or missing selection leaves Items cleared, or still null if it never had a
            // value, and sets HasSelection to false.
            if (null != selection && 0 < selection.Count)
            {
                HasSelection = true;

                // Replaces the collection instance rather than filling the cleared one, then
                // expands every top-level node.
                Items = _queryManager.GetItems(selection);
                foreach (var item in Items)
                {
                    item.IsExpanded = true;
                }
            }
            else
                HasSelection = false;

        }

        #endregion SelectionTreeViewMethods

        #region ContextMenu

        /// <summary>
        /// Expects the first entry of the context menu to be a ribbon Menu and does nothing
        /// otherwise. Each button has its Command removed, and those with a known name get a Click
        /// handler on this VM instead; buttons with any other name are left with no action.
        /// </summary>
        private void InitDefaultContextMenu()
        {
            if (null == ItemsContextMenu)
                return;

            var menu = 0 < ItemsContextMenu.Items.Count ? ItemsContextMenu.Items[0] as Menu : null;
            if (null != menu)
            {
                // Attached once per created menu. Enabled states are recomputed on every load, so
                // they follow the tree selection at the moment the menu opens.
                menu.Loaded += new RoutedEventHandler(DefaultContextMenu_Loaded);

                foreach (var item in menu.Items)
                {
                    var button = item as MenuButton;
                    if (null != button)
                    {
                        var id = button.Name;
                        button.Command = null;

                        if (id.Equals("esri_maritime_treecontextflash", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnFlashClicked;
                        }
                        else if (id.Equals("esri_maritime_treecontextzoom", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnZoomToClicked;
                        }
                        else if (id.Equals("esri_maritime_treecontextpan", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnPanToClicked;
                        }
                        else if (id.Equals("esri_maritime_treecontextselectonly", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnSelectClicked;
                        }
                        else if (id.Equals("esri_maritime_treecontextunselect", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnUnSelectClicked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each button is disabled first and then re-enabled only by its own rule, so buttons with
        /// unknown names stay disabled.
        /// </summary>
        private void DefaultContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            if (null == ItemsContextMenu)
                return;

            var menu = 0 < ItemsContextMenu.Items.Count ? ItemsContextMenu.Items[0] as Menu : null;
            if (null != menu)
            {
                foreach (var menuItem in menu.Items)
                {
                    var button = menuItem as MenuButton;
                    if (null != button)
                    {
                        var id = button.Name;
                        button.IsEnabled = false;

                        if (id.Equals("esri_maritime_treecontextflash", StringComparison.OrdinalIgnoreCase))
                        {
                            // Flash needs exactly one selected node, and that node's Item must be
                            // an int or a long object ID.
                            var resultItem = ItemSelection.SelectedItems.FirstOrDefault() as SelectionTreeViewObjectViewModel;
                            bool canFlash = (null != resultItem) && (resultItem.Item is int || resultItem.Item is long);
                            button.IsEnabled = (1 == ItemSelection.SelectedItems.Count() && canFlash);
                        }
                        else if (id.Equals("esri_maritime_treecontextzoom", StringComparison.OrdinalIgnoreCase)
                                || id.Equals("esri_maritime_treecontextpan", StringComparison.OrdinalIgnoreCase))
                        {
                            // If the first selected node is a layer node, pan and zoom are
                            // enabled. Otherwise the first node's parent layer is used, and every
                            // selected node must be a child of that same layer. Example: two OIDs
                            // under A enable them; one OID under A and one under B disable them; a
                            // first node that has no parent disables them.
                            var item = ItemSelection.SelectedItems.FirstOrDefault() as SelectionTreeViewObjectViewModel;
                            bool ownerItemSelected = (null != item) ? item.Item is MapMember : false;

                            var parent = item?.Parent as SelectionTreeViewObjectViewModel;

                            MapMember layer = null;
                            if (ownerItemSelected)
                            {
                                layer = item.Item as MapMember;
                            }
                            else
                            {
                                layer = (null != parent) ? parent.Item as MapMember : null;
                            }

                            if (null == layer)
                            {
                                button.IsEnabled = false;
                            }
                            else if (ownerItemSelected)
                            {
                                button.IsEnabled = true;
                            }
                            else
                            {
                                button.IsEnabled = !ItemSelection.SelectedItems.Any(selectedItem =>
                                {
                                    var ownerItem = (selectedItem.Parent as SelectionTreeViewObjectViewModel);
                                    return (null == ownerItem) || !layer.Equals(ownerItem.Item);
                                });
                            }
                        }
                        else if (id.Equals("esri_maritime_treecontextselectonly", StringComparison.OrdinalIgnoreCase)
                                    || id.Equals("esri_maritime_treecontextunselect", StringComparison.OrdinalIgnoreCase))
                        {
                            // Select-only and unselect are enabled whenever any node is selected,
                            // including a layer node.
                            button.IsEnabled = ItemSelection.SelectedItems.Any();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each click handler starts its async action through MaritimeUtilities.NonAwaitCall and
        /// does not await it here.
        /// </summary>
        private void OnFlashClicked(object sender, ExecuteRoutedEventArgs e)
        {
            MaritimeUtilities.NonAwaitCall(() => FlashSelectedFeature());
        }

        private void OnPanToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            MaritimeUtilities.NonAwaitCall(() => PanToSelectedFeatures());
        }

        private void OnZoomToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            MaritimeUtilities.NonAwaitCall(() => ZoomToSelectedFeatures());
        }

        private void OnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            MaritimeUtilities.NonAwaitCall(() => SelectOnlySelectedFeatures());
        }

        private void OnUnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            MaritimeUtilities.NonAwaitCall(() => UnSelectSelectedFeatures());
        }

        /// <summary>
        /// Needs a single selected node whose Item is a boxed long and whose parent holds a
        /// MapMember. It also needs a ready active view and an OID of zero or more; any other case
        /// returns without flashing.
        /// </summary>
        internal async Task FlashSelectedFeature()
        {
            if (1 != ItemSelection.SelectedItems.Count())
                return;

            var selectedItem = ItemSelection.SelectedItems.FirstOrDefault() as SelectionTreeViewObjectViewModel;
            if ((null == selectedItem) || (null == selectedItem.Parent) || !(selectedItem.Item is long))
                return;

            var oid = (long)selectedItem.Item;
            var layer = ((selectedItem.Parent as SelectionTreeViewObjectViewModel).Item) as MapMember;
            if (null == layer)
                return;

            var currentView = MapView.Active;
            if ((null != currentView && (currentView.IsReady) && -1 < oid))
            {
                // FlashFeature is called inside QueuedTask with the layer cast to
                // BasicFeatureLayer.
                await QueuedTask.Run(() =>
                {
                    currentView.FlashFeature(layer as BasicFeatureLayer, oid);
                });
            }
        }

        /// <summary>
        /// If any selected node is a layer node, the children of the first such node become the
        /// targets and the other selections are ignored. Otherwise the selected OID nodes are the
        /// targets. The layer comes from the first target's parent, so all targets are taken to
        /// belong to one layer, which is the case the Loaded rule enables.
        /// </summary>
        internal async Task PanToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
                return;

            var owner = ItemSelection.SelectedItems.Where(item => ((item as SelectionTreeViewObjectViewModel).Item is MapMember)).FirstOrDefault();
            IEnumerable<SelectionTreeViewObjectViewModel> selectedItems = null;

            if (null != owner)
            {
                selectedItems = owner.Children.Cast<SelectionTreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedItems = ItemSelection.SelectedItems.Where(item =>
                {
                    var selectedItem = item as SelectionTreeViewObjectViewModel;
                    return (selectedItem.Item is int || selectedItem.Item is long);
                })
                .Cast<SelectionTreeViewObjectViewModel>();
            }

            if (1 > selectedItems.Count())
                return;

            var layer = (selectedItems.First().Parent as SelectionTreeViewObjectViewModel).Item as MapMember;

            // Every target Item must be a boxed long for Cast<long> to succeed.
            var listOIDs = selectedItems.Select(item => item.Item).Cast<long>().ToList();

            var currentView = MapView.Active;
            if (null != currentView && (currentView.IsReady) && (null != listOIDs) && (0 < listOIDs.Count()))
            {
                await QueuedTask.Run(() =>
                {
                    // The pan call is made inside QueuedTask, and its returned task is not
                    // awaited.
                    currentView.PanToAsync(layer as BasicFeatureLayer, listOIDs);
                });
            }
        }

        /// <summary>
        /// Picks targets and their layer just like PanToSelectedFeatures, then zooms to them.
        /// </summary>
        internal async Task ZoomToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
                return;

            var owner = ItemSelection.SelectedItems.Where(item => ((item as SelectionTreeViewObjectViewModel).Item is MapMember)).FirstOrDefault();
            IEnumerable<SelectionTreeViewObjectViewModel> selectedItems = null;

            if (null != owner)
            {
                selectedItems = owner.Children.Cast<SelectionTreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedItems = ItemSelection.SelectedItems.Where(item =>
                {
                    var selectedItem = item as SelectionTreeViewObjectViewModel;
                    return (selectedItem.Item is int || selectedItem.Item is long);
                })
                .Cast<SelectionTreeViewObjectViewModel>();
            }

            if (1 > selectedItems.Count())
                return;

            var layer = (selectedItems.First().Parent as SelectionTreeViewObjectViewModel).Item as MapMember;

            var listOIDs = selectedItems.Select(item => item.Item).Cast<long>().ToList();

            var currentView = MapView.Active;
            if (null != currentView && (currentView.IsReady) && (null != listOIDs) && (0 < listOIDs.Count()))
            {
                await QueuedTask.Run(() =>
                {
                    // The null and false arguments are passed to ZoomToAsync as given, and its
                    // returned task is not awaited.
                    currentView.ZoomToAsync(layer as BasicFeatureLayer, listOIDs, null, false);
                });
            }
        }

        /// <summary>
        /// Groups the target OIDs by their parent layer and removes them from the tree. A selected
        /// layer node is removed whole; otherwise each OID node is removed, then any layer node
        /// left with no children. The tree selection is then cleared, and the groups are subtracted
        /// from the map selection.
        /// </summary>
        internal async Task UnSelectSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
                return;

            var owner = ItemSelection.SelectedItems.Where(item => ((item as SelectionTreeViewObjectViewModel).Item is MapMember)).FirstOrDefault();
            IEnumerable<SelectionTreeViewObjectViewModel> selectedItems = null;

            if (null != owner)
            {
                selectedItems = owner.Children.Cast<SelectionTreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedItems = ItemSelection.SelectedItems.Where(item =>
                {
                    var selectedItem = item as SelectionTreeViewObjectViewModel;
                    return (selectedItem.Item is int || selectedItem.Item is long);
                })
                .Cast<SelectionTreeViewObjectViewModel>();
            }

            if (1 > selectedItems.Count())
                return;

            var currentMap = MapView.Active?.Map;
            if ((null != currentMap) && (MapView.Active.IsReady))
            {
                var unselectedItems = new Dictionary<MapMember, List<long>>();
                // Example: OIDs 3 and 7 under layer A and OID 5 under layer B give {A: [3, 7], B:
                // [5]}.
                foreach (var item in selectedItems)
                {
                    List<long> oids = null;
                    var layer = (item.Parent as SelectionTreeViewObjectViewModel).Item as MapMember;
                    if (!unselectedItems.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>();
                        oids.Add((long)item.Item);
                        unselectedItems.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)item.Item);
                    }
                }

                if (null != owner)
                {
                    Items.Remove(owner as SelectionTreeViewObjectViewModel);
                }
                else
                {
                    foreach (var kvp in unselectedItems)
                    {
                        var layerItem = Items.Where(item => item.Item == kvp.Key).FirstOrDefault();
                        if (null != layerItem)
                        {
                            foreach (var oid in kvp.Value)
                            {
                                // Convert.ToInt64 lets a child match whether its Item is boxed as
                                // an int or a long.
                                var item = layerItem.Children.Where(oitem => ((long)Convert.ToInt64((oitem as SelectionTreeViewObjectViewModel).Item) == oid)).FirstOrDefault();
                                if (null != item)
                                    layerItem.Children.Remove(item);
                            }
                            if (0 == layerItem.Children.Count)
                                Items.Remove(layerItem);
                        }
                    }
                }

                ItemSelection.ClearSelection();

                // Map sync is paused around the subtraction, so the selection change it causes is
                // not picked up through the subscription to rebuild the tree that was just edited
                // by hand. It is turned back on only if it was on before.
                var bsync = SynchronizeWithMap;
                if (bsync)
                    SynchronizeWithMap = false;

                // Subtract removes only the grouped OIDs and keeps the rest of the map selection.
                await QueuedTask.Run(() =>
                {
                    currentMap.SetSelection(SelectionSet.FromDictionary(unselectedItems), SelectionCombinationMethod.Subtract);
                });

                // Turning sync back on only resubscribes, because _bfirstSync is already false, so
                // no reload happens.
                if (bsync)
                    SynchronizeWithMap = true;

                // The tree selection was cleared above, so this sets HasSelection to false.
                if (null != ItemSelection && ItemSelection.SelectedItems?.Count <= 0)
                    HasSelection = false;
            }
        }

        /// <summary>
        /// Chooses targets and groups them by layer like UnSelectSelectedFeatures, but replaces the
        /// whole map selection with them (New) and leaves the tree alone. If sync is on, the
        /// selection change then rebuilds the tree.
        /// </summary>
        internal async Task SelectOnlySelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
                return;

            var owner = ItemSelection.SelectedItems.Where(item => ((item as SelectionTreeViewObjectViewModel).Item is MapMember)).FirstOrDefault();
            IEnumerable<SelectionTreeViewObjectViewModel> selectedItems = null;

            if (null != owner)
            {
                selectedItems = owner.Children.Cast<SelectionTreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedItems = ItemSelection.SelectedItems.Where(item =>
                {
                    var selectedItem = item as SelectionTreeViewObjectViewModel;
                    return (selectedItem.Item is int || selectedItem.Item is long);
                })
                .Cast<SelectionTreeViewObjectViewModel>();
            }

            if (1 > selectedItems.Count())
                return;

            var currentMap = MapView.Active?.Map;
            if ((null != currentMap) && (MapView.Active.IsReady))
            {
                var newSelection = new Dictionary<MapMember, List<long>>();
                foreach (var item in selectedItems)
                {
                    List<long> oids = null;
                    var layer = (item.Parent as SelectionTreeViewObjectViewModel).Item as MapMember;
                    if (!newSelection.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>();
                        oids.Add((long)item.Item);
                        newSelection.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)item.Item);
                    }
                }

                await QueuedTask.Run(() =>
                {
                    currentMap.SetSelection(SelectionSet.FromDictionary(newSelection), SelectionCombinationMethod.New);
                });
            }
        }

        /// <summary>
        /// Sends the tree's contents, not its selection, to the map. If any top-level node holds a
        /// map member, only the children of the first such node are used. Otherwise top-level nodes
        /// holding an int or long ID are used. The grouped OIDs replace the map selection; an empty
        /// tree or no targets returns without changing it.
        /// </summary>
        public async Task SyncMapWithTree()
        {
            if (null == Items || Items?.Count <= 0)
                return;

            var owner = Items.Where(item => item.Item is MapMember).FirstOrDefault();
            IEnumerable<SelectionTreeViewObjectViewModel> selectedItems = null;

            if (null != owner)
            {
                selectedItems = owner.Children.Cast<SelectionTreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedItems = Items.Where(item =>
                {
                    var selectedItem = item as SelectionTreeViewObjectViewModel;
                    return (selectedItem.Item is int || selectedItem.Item is long);
                })
                .Cast<SelectionTreeViewObjectViewModel>();
            }

            if (1 > selectedItems.Count())
                return;

            var currentMap = MapView.Active?.Map;
            if ((null != currentMap) && (MapView.Active.IsReady))
            {
                // Grouped by parent layer just like the context-menu actions; each child needs a
                // parent node that holds a MapMember and an Item boxed as long.
                var newSelection = new Dictionary<MapMember, List<long>>();
                foreach (var item in selectedItems)
                {
                    List<long> oids = null;
                    var layer = (item.Parent as SelectionTreeViewObjectViewModel).Item as MapMember;
                    if (!newSelection.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>();
                        oids.Add((long)item.Item);
                        newSelection.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)item.Item);
                    }
                }

                // SetSelection runs inside QueuedTask, and New replaces whatever was selected in
                // the map before.
                await QueuedTask.Run(() =>
                {
                    currentMap.SetSelection(SelectionSet.FromDictionary(newSelection), SelectionCombinationMethod.New);
                });
            }
        }

        #endregion ContextMenu
    }
}
