/*
 * Keeps a multi-select tree of map layers and their selected feature object IDs in step with the
 * active map's selection, and runs flash, pan, zoom, select-only and unselect actions from the
 * tree's context menu. The constructor subscribes to layer-removed, active-map-changed and
 * map-member-property events, which prune, rebuild or relabel the tree. The SynchronizeWithMap
 * setter adds or removes a map-selection subscription whose callbacks are throttled through a
 * DelayedInvoker before SetWithMapSelection rebuilds Items from SelectionQueryManager. Top-level
 * items hold a MapMember and their children hold object IDs; the context-menu actions read
 * ItemSelection and rely on that parent/child shape to pair each ID with its layer.
 */
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DefenseMapping.Controls;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
    /// <summary>
    /// Tree View model
    /// </summary>
    internal class TreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        #region Member variables
        /// <summary>
        /// Subscription token for the selection token
        /// </summary>
        private SubscriptionToken _selectionToken;
        /// <summary>
        /// Subscription token for the layer removed
        /// </summary>
        private SubscriptionToken _layerRemovedToken;
        /// <summary>
        /// Subscription token for the active map
        /// </summary>
        private SubscriptionToken _activeMapToken;
        /// <summary>
        /// Subscription token for the layer property changes
        /// </summary>
        private SubscriptionToken _layerPropertyToken;
        /// <summary>
        /// Whether a map selection change already invoked or not
        /// Only one map selection change is allowed at a given time
        /// </summary>
        private bool _bdelaySelection = false;
        /// <summary>
        /// Selection query manager
        /// </summary>
        private SelectionQueryManager _queryManager;
        /// <summary>
        /// Time delayed Invoker
        /// </summary>
        private DelayedInvoker _delayInvoker = new DelayedInvoker(200);
        /// <summary>
        /// The tree items
        /// </summary>
        private ObservableCollection<TreeViewObjectViewModel> _items;
        /// <summary>
        /// The tree context menu ID
        /// </summary>
        private string _strContextMenuID;
        /// <summary>
        /// The tree items context menu
        /// </summary>
        private System.Windows.Controls.ContextMenu _itemsContextMenu;
        /// <summary>
        /// Tree selection mode
        /// </summary>
        private SelectionMode _eSelectionMode;
        /// <summary>
        /// Whether to sync the tree with the map
        /// </summary>
        private bool _bSyncWithMap;
        /// <summary>
        /// Whether the tree has not yet been synchronized with the map
        /// </summary>
        private bool _bfirstSync = true;
        #endregion Member variables

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public TreeViewModel()
        {
            // The selection object is created before any subscription below, because
            // OnLayerRemoved and SetWithMapSelection both read ItemSelection without a null check.
            ItemSelection = new TreeViewSelection();

            // Passing this lets the query manager work against this tree model when it builds
            // items and display expressions.
            _queryManager = new SelectionQueryManager(this);

            // Subscribe to events
            _layerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved);
            // An incoming active view triggers a full rebuild from the new map's selection,
            // whether or not SynchronizeWithMap is on.
            _activeMapToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
            // Only name changes are handled here, and they relabel the affected layer node and its
            // children.
            _layerPropertyToken = MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertyChanged);
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// The tree items source
        /// </summary>
        public ObservableCollection<TreeViewObjectViewModel> Items
        {
            get { return _items; }
            set
            {
                // Replacing the collection raises a change notification so the bound tree picks up
                // the new items; SetWithMapSelection depends on this when it assigns a freshly
                // built collection.
                SetProperty(ref _items, value, () => Items);
            }
        }
        /// <summary>
        /// The tree context menu ID
        /// Set to empty to not have a context menu
        /// </summary>
        public string ContextMenuID
        {
            get { return _strContextMenuID; }
            set
            {
                // The comparison has to run before SetProperty, because afterwards the field
                // already equals value and the change could no longer be detected.
                bool bChanged = !String.Equals(_strContextMenuID, value);
                SetProperty(ref _strContextMenuID, value, () => ContextMenuID);

                if (bChanged)
                {
                    // A new framework context menu is created only when the ID actually changes,
                    // so setting the same ID twice does not rebuild the menu or attach its
                    // handlers a second time.
                    ItemsContextMenu = FrameworkApplication.CreateContextMenu(_strContextMenuID);
                    // Only the built-in tree context menu ID gets its buttons wired to this view
                    // model; any other ID uses the menu exactly as the framework creates it.
                    if (_strContextMenuID.Equals("esri_defensemapping_treecontextmenu", StringComparison.OrdinalIgnoreCase))
                    {
                        InitDefaultContextMenu();
                    }
                }                
            }
        }
        /// <summary>
        /// The tree items context menu
        /// </summary>
        public System.Windows.Controls.ContextMenu ItemsContextMenu
        {
            get { return _itemsContextMenu; }
            private set
            {
                SetProperty(ref _itemsContextMenu, value, () => ItemsContextMenu);
            }
        }
        /// <summary>
        /// Tree selection mode
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return _eSelectionMode; }
            set
            {
                SetProperty(ref _eSelectionMode, value, () => SelectionMode);
            }
        }
        /// <summary>
        /// Whether to sync the tree with the map
        /// </summary>
        public bool SynchronizeWithMap
        {
            get { return _bSyncWithMap; }
            set
            {
                // The sync branch below runs on every set, even when the value stays the same.
                // SyncWithMap drops any earlier subscription first, so repeated true assignments
                // never stack handlers.
                SetProperty(ref _bSyncWithMap, value, () => SynchronizeWithMap);

                if(_bSyncWithMap)
                {
                    // The sync is started without awaiting it, so the setter returns before the
                    // first map selection has loaded into the tree.
                    Utils.NonAwaitCall(async () =>
                    {
                        await SyncWithMap();
                    });
                }
                else
                    UnSyncWithMap();
            }
        }
        /// <summary>
        /// Returns the tree selection
        /// </summary>
        public TreeViewSelection ItemSelection
        {
            // Assigned once in the constructor and never replaced, so bindings and handlers can
            // hold on to the same selection object.
            get;
            private set;
        }
        #endregion Public properties

        #region Private methods
        /// <summary>
        /// Synchronize with map selection 
        /// </summary>
        private async Task SyncWithMap()
        {
            // Drops any existing subscription first, so calling this twice leaves one handler
            // rather than two.
            UnSyncWithMap();

            // Subscribe to map selection changed event so we can subsequently update our tree view based on changes
            // made to the map's selection
            _selectionToken = MapSelectionChangedEvent.Subscribe(args =>
            {
                // The flag gates the throttle. With a 200-delay invoker, five selection events
                // arriving close together schedule one OnMapSelectionChanged call, and the last
                // four events are ignored.
                if (!_bdelaySelection)
                {
                    _bdelaySelection = true;
                    _delayInvoker.Invoke(() => OnMapSelectionChanged());
                }
            });
            // Only the first sync reads the current map selection. If sync is turned off and on
            // again, changes made to the map while it was off stay out of the tree until the next
            // selection event or active-view change.
            if(_bfirstSync)
            {
                await SetWithMapSelection();
                _bfirstSync = false;
            }                        
        }
        /// <summary>
        /// Unsynchronize with map
        /// </summary>
        private void UnSyncWithMap()
        {
            // Unsubscribing only when a token exists makes this safe to call before any sync and
            // to call repeatedly.
            if (_selectionToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_selectionToken);
            }
            _selectionToken = null;
        }        
        /// <summary>
        /// Called when the map selection has changed
        /// </summary>
        private void OnMapSelectionChanged()
        {
            // The rebuild is started without awaiting it, and the flag is reset right away. A
            // selection event that arrives while the rebuild is still querying the map can
            // therefore schedule another rebuild.
            Utils.NonAwaitCall(async () =>
            {
                await SetWithMapSelection();
            });             
            _bdelaySelection = false;
        }
        /// <summary>
        /// Called when layers are removed
        /// </summary>
        private void OnLayerRemoved(LayerEventsArgs args)
        {
            // The layer-removed subscription is active from construction, so it can fire before
            // any items have been loaded.
            if (Items == null)
                return;

            foreach(Layer layer in args.Layers)
            {
                // ToList takes a snapshot of the matches, because removing from Items while the
                // Where query is still enumerating it would invalidate the enumeration.
                var layerItems = Items.Where(item => layer.Equals(item.Item as Layer)).ToList();
                foreach (TreeViewObjectViewModel layerItem in layerItems)
                {
                    Items.Remove(layerItem);
                }

                // A selected item matches if it is the removed layer's node or one of its feature
                // children. The lookup is lazy and is evaluated only by the Count call below.
                var selectedItems = ItemSelection.SelectedItems.Where(item =>
                {
                    var itemParent = item.Parent != null ? (item.Parent as TreeViewObjectViewModel).Item : null;
                    return layer.Equals((item as TreeViewObjectViewModel).Item as Layer) ||
                           layer.Equals(itemParent as Layer);
                });
                // If any match is found, the whole tree selection is cleared, not just the
                // matching items, so selected items from other layers are deselected too.
                if (0 < selectedItems.Count())
                {
                    ItemSelection.ClearSelection();
                }
            }
        }
        /// <summary>
        /// Called when a layer property changes
        /// </summary>
        private void OnLayerPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {
            // Property changes other than a name change return here; nothing else about a layer
            // affects the tree.
            if (!args.EventHints.Contains(MapMemberEventHint.Name))
                return;
            if (Items == null)
                return;
             
            foreach (MapMember layer in args.MapMembers)
            {
                // Retrieve the associated tree item
                TreeViewObjectViewModel layerItem = Items.Where(item =>
                {
                    // Layer nodes are matched by reference equality on the object, and only
                    // top-level items are searched.
                    return item.Item == layer;
                }).FirstOrDefault();
                if (layerItem != null)
                {
                    // Retrieve child oids
                    var oids = layerItem.Children.Cast<TreeViewObjectViewModel>().Select(item => (long)item.Item);

                    // Update tree item according to the new rules
                    Utils.NonAwaitCall(async () =>
                    {
                        // Display text is refreshed in the background without awaiting it, once
                        // for each renamed layer that has a node in the tree.
                        await _queryManager.SetDisplayExpressions(layerItem, oids);
                    });
                }
            }
        }
        /// <summary>
        /// Called when active map has changed
        /// </summary>
        private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
        {
            // A null IncomingView means no map view is active, and the tree is left as it is
            // rather than cleared.
            if(args.IncomingView != null)
            {
                Utils.NonAwaitCall(async () =>
                {
                    await SetWithMapSelection();
                });
            }
        }
        /// <summary>
        /// Called to fully synchronize the tree with the map selection
        /// </summary>
        internal async Task SetWithMapSelection()
        {
            // Clearing Items and the selection first means an empty or missing map selection
            // leaves an empty tree rather than stale nodes.
            if (null != Items)
            {
                Items.Clear();
            }
            ItemSelection.ClearSelection();

            // The active map is read before the QueuedTask, and GetSelection runs on the queued
            // worker. With no active view the query returns null and the tree stays empty.
            Map activeMap = MapView.Active?.Map;
             var mapSelection = await QueuedTask.Run<Dictionary<MapMember, List<long>>>(() =>
            {
                return activeMap?.GetSelection();
            });
            if (mapSelection != null && mapSelection.Count > 0)
            {
                // Items gets a fresh collection from the query manager rather than being refilled,
                // so the bound tree is updated through the Items change notification.
                Items = _queryManager.GetItems(mapSelection);
                foreach (var item in Items)
                {
                    // Each layer node is expanded so its selected feature IDs show straight away.
                    item.IsExpanded = true;
                }
            }
        }
        /// <summary>
        /// Initialize default tree context menu
        /// </summary>
        private void InitDefaultContextMenu()
        {
            // Called only after ItemsContextMenu has been created for the default menu ID; if
            // creation yields null, no wiring takes place.
            if (ItemsContextMenu == null)
                return;

            // Initialize commands
            Menu menuContext = ItemsContextMenu.Items.Count > 0 ? ItemsContextMenu.Items[0] as Menu : null;
            if (menuContext != null)
            {
                // Button enabled states are recomputed each time the menu loads, so they reflect
                // the tree selection at the moment the menu opens.
                menuContext.Loaded += DefaultContextMenu_Loaded;

                foreach (var child in menuContext.Items)
                {
                    Button button = child as Button;
                    if (button != null)
                    {
                        string strName = button.Name;

                        // Clearing Command detaches each known button from its framework command,
                        // so a click runs only the Click handler attached below. Buttons with
                        // other names also lose their command but get no handler.
                        button.Command = null;

                        if (strName.Equals("esri_defensemapping_treecontextflash", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnFlashClicked;
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextpan", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnPanToClicked;
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextzoom", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnZoomToClicked;
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextselectonly", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnSelectClicked;
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextunselect", StringComparison.OrdinalIgnoreCase))
                        {
                            button.Click += OnUnSelectClicked;
                        }
                    }                    
                }
            }
        }
        /// <summary>
        /// Default tree context menu items loaded
        /// </summary>
        private void DefaultContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            if (ItemsContextMenu == null)
                return;

            // Update commands
            Menu menuContext = ItemsContextMenu.Items.Count > 0 ? ItemsContextMenu.Items[0] as Menu : null;
            if (menuContext != null)
            {
                foreach (var child in menuContext.Items)
                {
                    Button button = child as Button;
                    if (button != null)
                    {
                        string strName = button.Name;

                        // Each button starts disabled, so any button whose name matches no branch
                        // below stays disabled.
                        button.IsEnabled = false;

                        if (strName.Equals("esri_defensemapping_treecontextflash", StringComparison.OrdinalIgnoreCase))
                        {
                            var item = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;
                            // Flash is enabled only for exactly one selected item holding an Int32
                            // or Int64 ID. A single selected layer node, or two selected features,
                            // leave Flash disabled.
                            var bValid = (null != item && (item.Item is Int32 || item.Item is Int64));
                            button.IsEnabled = ((1 == ItemSelection.SelectedItems.Count()) && bValid);
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextpan", StringComparison.OrdinalIgnoreCase) ||
                            strName.Equals("esri_defensemapping_treecontextzoom", StringComparison.OrdinalIgnoreCase))
                        {
                            TreeViewObjectViewModel item = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;
                            // The target layer is either the selected item itself, when the first
                            // selected item is a layer node, or the first selected item's parent
                            // layer.
                            bool bLayerItem = (null != item && item.Item is MapMember);
                            TreeViewObjectViewModel parent = item?.Parent as TreeViewObjectViewModel;

                            MapMember layer = null;
                            if (bLayerItem)
                                layer = item.Item as MapMember;
                            else
                                layer = parent != null ? parent.Item as MapMember : null;                            

                            if (layer == null)
                            {
                                // Not valid
                                button.IsEnabled = false;
                            }
                            else if (bLayerItem)
                            {
                                // When the first selected item is a layer node, the button is
                                // enabled regardless of what else is selected; the pan and zoom
                                // actions then use that layer's children.
                                button.IsEnabled = true;
                            }                                    
                            else
                            {  
                                // Make sure all selected items are children of the same parent
                                button.IsEnabled = !
                                    (ItemSelection.SelectedItems.Any(selectedItem =>
                                    {
                                        // Feature selections must all share the same parent layer.
                                        // For example, features 3 and 7 of layer A enable the
                                        // button, but feature 3 of A together with feature 5 of B,
                                        // or any item without a parent, disables it.
                                        var itemParent = selectedItem.Parent as TreeViewObjectViewModel;
                                        return null == itemParent || !layer.Equals(itemParent.Item);
                                    }));
                            }                            
                        }
                        else if (strName.Equals("esri_defensemapping_treecontextselectonly", StringComparison.OrdinalIgnoreCase) ||
                            strName.Equals("esri_defensemapping_treecontextunselect", StringComparison.OrdinalIgnoreCase))
                        {
                            // Select-only and unselect need just a non-empty selection; the
                            // actions themselves later narrow it to feature IDs or a layer's
                            // children.
                            button.IsEnabled = ItemSelection.SelectedItems.Any();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flash Clicked
        /// </summary>
        private void OnFlashClicked(object sender, ExecuteRoutedEventArgs e)
        {
            // Each click handler starts its action without awaiting it, so exceptions and
            // completion are left to Utils.NonAwaitCall.
            Utils.NonAwaitCall(async () =>
            {
                await FlashSelectedFeature();
            });
        }
        /// <summary>
        /// Pan to Clicked
        /// </summary>
        private void OnPanToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(async () =>
            {
                await PanToSelectedFeatures();
            });
        }
        /// <summary>
        /// Zoom to Clicked
        /// </summary>
        private void OnZoomToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(async () =>
            {
                await ZoomToSelectedFeatures();
            });
        }
        /// <summary>
        /// Select Clicked
        /// </summary>
        private void OnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(async () =>
            {
                await SelectOnlySelectedFeatures();
            });
        }
        /// <summary>
        /// Unselect Clicked
        /// </summary>
        private void OnUnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(async () =>
            {
                await UnSelectSelectedFeatures();
            });
        }
        /// <summary>
        /// Flash selected feature
        /// </summary>
        internal async Task FlashSelectedFeature()
        {
            // Flash works on exactly one selected item, the same condition the Loaded handler uses
            // to enable the button.
            if (1 != ItemSelection.SelectedItems.Count())
                return;
            TreeViewObjectViewModel item = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;
            // Unlike the enable check, this requires the item to hold an Int64 and to have a
            // parent; any other item returns without flashing.
            if (null == item || null == item.Parent || !(item.Item is Int64))
                return;

            long oid = (long)item.Item;
            // The parent node's Item supplies the layer. It is cast to BasicFeatureLayer only when
            // the flash is requested.
            MapMember layer = (item.Parent as TreeViewObjectViewModel).Item as MapMember;
            if (null == layer)
                return;

            MapView currentView = MapView.Active;
            // The map view must exist and be ready, and the ID must be zero or above, before the
            // flash is queued on the worker thread.
            if (currentView != null && currentView.IsReady && oid > -1)
            {
                await QueuedTask.Run(() =>
                {
                    currentView.FlashFeature(layer as BasicFeatureLayer, oid);
                });
            }
        }
        /// <summary>
        /// Pan to selected features
        /// </summary>
        internal async Task PanToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count())
                return;
            // Retrieve the layer, from which we want to pan to
            var layerParent = ItemSelection.SelectedItems.Where(item => (item as TreeViewObjectViewModel).Item is MapMember).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerParent)
            {
                // Only pan to features if they have their layer as parent
                selectedFeatures = layerParent.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                // Only pan to features if they have their layer as parent
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    var objItem = (item as TreeViewObjectViewModel).Item;
                    return objItem is Int32 || objItem is Int64;
                }).Cast<TreeViewObjectViewModel>();
            }            
            if (1 > selectedFeatures.Count())
                return;

            // All the IDs are paired with the first feature's parent layer, so they are all
            // treated as belonging to that one layer.
            var layer = (selectedFeatures.First().Parent as TreeViewObjectViewModel).Item as MapMember;
            // Retrieve list of OIDs
            var listOIDs = selectedFeatures.Select(item => item.Item).Cast<Int64>().ToList();                                                                  

            MapView currentView = MapView.Active;
            if (currentView != null && currentView.IsReady && (null != listOIDs && 0 < listOIDs.Count()))
            {
                await QueuedTask.Run(() =>
                {
                    // The pan call is made from inside the queued task, and the awaited task
                    // covers only that call being made.
                    currentView.PanToAsync(layer as BasicFeatureLayer, listOIDs, null);
                });                
            }
        }
        /// <summary>
        /// Zoom to selected features
        /// </summary>
        internal async Task ZoomToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count())
                return;
            // Retrieve the layer, from which we want to zoom
            var layerParent = ItemSelection.SelectedItems.Where(item => (item as TreeViewObjectViewModel).Item is MapMember).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerParent)
            {
                // Only zoom to features if they have their layer as parent
                selectedFeatures = layerParent.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                // Only zoom to features if they have their layer as parent
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    var objItem = (item as TreeViewObjectViewModel).Item;
                    return objItem is Int32 || objItem is Int64;
                }).Cast<TreeViewObjectViewModel>();
            }
            if (1 > selectedFeatures.Count())
                return;

            // As with the pan action, every ID is passed with the first feature's parent layer.
            var layer = (selectedFeatures.First().Parent as TreeViewObjectViewModel).Item as MapMember;
            // Retrieve list of OIDs
            var listOIDs = selectedFeatures.Select(item => item.Item).Cast<Int64>().ToList();

            MapView currentView = MapView.Active;
            if (currentView != null && currentView.IsReady && (null != listOIDs && 0 < listOIDs.Count()))
            {
                await QueuedTask.Run(() =>
                {
                    // The zoom call is made from inside the queued task, and the awaited task
                    // covers only that call being made.
                    currentView.ZoomToAsync(layer as BasicFeatureLayer, listOIDs, null);
                });
            }
        }
        /// <summary>
        /// Unselects selected features
        /// </summary>
        internal async Task UnSelectSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count())
                return;
            // Retrieve the layer, from which we want to unselect features
            var layerParent = ItemSelection.SelectedItems.Where(item => (item as TreeViewObjectViewModel).Item is MapMember).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerParent)
            {
                // Only unselect features if they have their layer as parent
                selectedFeatures = layerParent.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                // Only unselect features if they have their layer as parent
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    var objItem = (item as TreeViewObjectViewModel).Item;
                    return objItem is Int32 || objItem is Int64;
                }).Cast<TreeViewObjectViewModel>();
            }
            if (1 > selectedFeatures.Count())
                return;

            Map currentMap = MapView.Active != null ? MapView.Active.Map : null;
            if (currentMap != null && MapView.Active.IsReady)
            {                
                // Construct the new map selection
                Dictionary<MapMember, List<Int64>> unselectedItems = new Dictionary<MapMember, List<Int64>>();
                // Groups the IDs by parent layer. For example, selected features 3 and 7 of layer
                // A and 5 of layer B give A→[3,7] and B→[5], which is the shape SetSelection
                // expects.
                foreach (TreeViewObjectViewModel item in selectedFeatures)
                {                 
                    List<Int64> listOids = null;
                    MapMember layer = (item.Parent as TreeViewObjectViewModel).Item as MapMember;
                    if (!unselectedItems.TryGetValue(layer, out listOids))
                    {
                        listOids = new List<Int64>();
                        listOids.Add((Int64)item.Item);

                        unselectedItems.Add(layer, listOids);
                    }
                    else
                    {
                        listOids.Add((Int64)item.Item);
                    }
                }

                // Remove unselected features from tree
                if (null != layerParent)
                {
                    // When a layer node was selected, its whole node is removed, since all its
                    // features are being unselected.
                    Items.Remove(layerParent as TreeViewObjectViewModel);                    
                }
                else
                {
                    foreach (KeyValuePair<MapMember, List<Int64>> kvp in unselectedItems)
                    {
                        // Each layer's node is looked up by reference in the top-level items; a
                        // layer with no node is skipped.
                        var layerItem = Items.Where(item => item.Item == kvp.Key).FirstOrDefault();
                        if (null != layerItem)
                        {
                            foreach (Int64 oid in kvp.Value)
                            {
                                // This should work, because we are running on the UI thread
                                var childItem = layerItem.Children.Where(item => (Int64)(item as TreeViewObjectViewModel).Item == oid).FirstOrDefault();
                                if (null != childItem)
                                    layerItem.Children.Remove(childItem);
                            }
                            // A layer node left with no children is removed, so the tree never
                            // shows an empty layer after unselecting its last features.
                            if (0 == layerItem.Children.Count)
                            {
                                Items.Remove(layerItem as TreeViewObjectViewModel);
                            }
                        }
                    }
                }
                
                // The selection is cleared after the tree edits, because the removed nodes may
                // have been part of it.
                ItemSelection.ClearSelection();

                // Sync is turned off around the map update, which removes the map-selection
                // subscription, and then turned back on. Because the first sync has already
                // happened, re-enabling only re-subscribes and does not reload the tree edited
                // above.
                bool bIsSynced = SynchronizeWithMap;
                if (bIsSynced)
                    SynchronizeWithMap = false;
                // Sync tree with map
                await QueuedTask.Run(() =>
                {
                    // Subtract removes only these IDs from the map selection and leaves the other
                    // selected features in place.
                    currentMap.SetSelection(unselectedItems, SelectionCombinationMethod.Subtract);
                });
                if (bIsSynced)
                    SynchronizeWithMap = true;
            }        
        }
        /// <summary>
        /// Selects only selected features, unselecting other features
        /// </summary>
        internal async Task SelectOnlySelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count())
                return;
            // Retrieve the layer, from which we want to only select features
            var layerParent = ItemSelection.SelectedItems.Where(item => (item as TreeViewObjectViewModel).Item is MapMember).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerParent)
            {
                // Only select only these features if they have their layer as parent
                selectedFeatures = layerParent.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                // Only select only these features if they have their layer as parent
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    var objItem = (item as TreeViewObjectViewModel).Item;
                    return objItem is Int32 || objItem is Int64;
                }).Cast<TreeViewObjectViewModel>();
            }
            if (1 > selectedFeatures.Count())
                return;

            Map currentMap = MapView.Active != null ? MapView.Active.Map : null;
            if (currentMap != null && MapView.Active.IsReady)
            {
                // Construct the new map selection
                Dictionary<MapMember, List<Int64>> newSelection = new Dictionary<MapMember, List<Int64>>();
                // The IDs are grouped by parent layer into the dictionary shape that SetSelection
                // takes, in the same way as in the unselect action.
                foreach(TreeViewObjectViewModel item in selectedFeatures)
                {                    
                    List<Int64> listOids = null;
                    MapMember layer = (item.Parent as TreeViewObjectViewModel).Item as MapMember;
                    if (!newSelection.TryGetValue(layer, out listOids))
                    {
                        listOids = new List<Int64>();
                        listOids.Add((Int64)item.Item);

                        newSelection.Add(layer, listOids);
                    }
                    else
                    {
                        listOids.Add((Int64)item.Item);
                    }
                }

                // Sync tree with map
                await QueuedTask.Run(() =>
                {
                    // New replaces the whole map selection with these IDs, clearing every other
                    // layer. The tree is not edited here; with sync on, the resulting
                    // map-selection event rebuilds it after the invoker's delay.
                    currentMap.SetSelection(newSelection, SelectionCombinationMethod.New);
                });
            }
        }
        #endregion Private methods
    }
}
