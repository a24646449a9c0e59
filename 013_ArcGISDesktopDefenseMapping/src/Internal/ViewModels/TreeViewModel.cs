/*
 * Keeps a tree of the active map's selection in step with the map. The top-level items wrap map
 * members, and their children hold object IDs as long values. SetWithMapSelection rebuilds the
 * tree: it reads the map selection on the QueuedTask, filters it by shape type if asked, and
 * passes it to SelectionQueryManager to build the items. Events for removed layers, a changed
 * active view and changed display expressions keep the tree current. While SynchronizeWithMap is
 * on, map selection changes do the same through a delayed invoker. The default context menu's
 * buttons are rewired to flash, pan, zoom, select-only and unselect handlers that act on the nodes
 * the user picked, and SyncMapWithTree pushes the whole tree back as the map's new selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Controls;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.DefenseMapping.Internal.Controls;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.ViewModels;

using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;

using Menu = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Menu;
using Button = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Button;
using ContextMenu = System.Windows.Controls.ContextMenu;
using SelectionMode = ArcGIS.Desktop.DefenseMapping.Internal.Controls.SelectionMode;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
    /// <summary>
    /// View model for a multi-select tree. Items is the root list, and ItemSelection records the
    /// nodes the user picked at any depth, so handlers must cope with a mix of member nodes and
    /// object-ID nodes.
    /// </summary>
    internal class TreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Token for MapSelectionChangedEvent. It is non-null only while a map sync subscription is
        /// active, and UnSyncWithMap clears it.
        /// </summary>
        private SubscriptionToken _selectionToken = null;
        /// <summary>
        /// Tokens for the three subscriptions made once in the constructor, independent of
        /// SynchronizeWithMap.
        /// </summary>
        private SubscriptionToken _layerRemovedToken = null;
        private SubscriptionToken _activeMapToken = null;
        private SubscriptionToken _layerPropertyToken = null;

        /// <summary>
        /// Gate for bursts of map selection events: the first event sets it and schedules one
        /// delayed refresh, and events arriving before that refresh starts are dropped, since the
        /// refresh rereads the whole map selection anyway.
        /// </summary>
        private bool _bdelaySelection = false;
        /// <summary>
        /// Only the first SyncWithMap call rebuilds the tree. Later re-enables, such as the off/on
        /// toggle in UnSelectSelectedFeatures, just resubscribe without a rebuild.
        /// </summary>
        private bool _bfirstSync = true;
        /// <summary>
        /// Runs the deferred OnMapSelectionChanged call scheduled by the selection event handler in
        /// SyncWithMap.
        /// </summary>
        private DelayedInvoker _delayInvoker = new DelayedInvoker(200);

        #region member variables

        /// <summary>
        /// Turns a member-to-object-ID dictionary into tree items and refreshes their display
        /// expressions; it is given this view model.
        /// </summary>
        private SelectionQueryManager _queryManager;

        /// <summary>
        /// Root nodes. Elsewhere each root's Item is treated as a MapMember and each child's Item
        /// is cast to long as an object ID.
        /// </summary>
        private ObservableCollection<TreeViewObjectViewModel> _items = null;

        private string _strContextMenuID = null;
        private ContextMenu _itemsContextMenu = null;

        /// <summary>
        /// Selection behaviour exposed to the bound tree control through IMultiSelectTreeViewModel.
        /// </summary>
        private SelectionMode _eSelectionMode;

        #region flags

        private bool _bSyncWithMap = false;

        /// <summary>
        /// Shape-type filter applied in SetWithMapSelection; the values mitaDorAny and mitaDorNull
        /// turn filtering off.
        /// </summary>
        private mitaDorType _geometryFilter;

        /// <summary>
        /// True when the last rebuild produced items; cleared once unselecting or layer removal
        /// empties the tree.
        /// </summary>
        private bool _hasSelection = false;

        #endregion flags

        #endregion member variables

        #region constructor
        /// <summary>
        /// ItemSelection is created first because the query manager and every event handler read
        /// it. Passing false to Subscribe asks the event aggregator not to keep this subscriber
        /// alive through a strong reference.
        /// </summary>
        public TreeViewModel()
        {
            ItemSelection = new TreeViewSelection();

            _queryManager = new SelectionQueryManager(this);

            _layerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved, false);
            _activeMapToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged, false);
            _layerPropertyToken = MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertyChanged, false);
        }

        #endregion constructor

        #region interface properties

        public ObservableCollection<TreeViewObjectViewModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value, () => Items);
            }
        }

        public string ContextMenuID
        {
            get
            {
                return _strContextMenuID;
            }
            set
            {
                // The change test has to run before SetProperty, because afterwards the field
                // already equals the value and the menu would never be rebuilt.
                bool bchanged = !string.Equals(_strContextMenuID, value);
                SetProperty(ref _strContextMenuID, value, () => ContextMenuID);

                if (bchanged == true)
                {
                    // The menu is created from the framework ID; the as-cast leaves
                    // ItemsContextMenu null if the result is not a WPF ContextMenu, and
                    // InitDefaultContextMenu then returns early.
                    ItemsContextMenu = FrameworkApplication.CreateContextMenu(_strContextMenuID) as ContextMenu;

                    // Only the default tree menu has its buttons rewired to this view model's
                    // handlers; any other ID keeps the commands its buttons already carry.
                    if (_strContextMenuID.Equals("esri_defensemapping_treecontextmenu", StringComparison.OrdinalIgnoreCase) == true)
                    {
                        InitDefaultContextMenu();
                    }
                }
            }
        }

        public ContextMenu ItemsContextMenu
        {
            get
            {
                return _itemsContextMenu;
            }
            private set
            {
                SetProperty(ref _itemsContextMenu, value, () => ItemsContextMenu);
            }
        }

        public SelectionMode SelectionMode
        {
            get
            {
                return _eSelectionMode;
            }
            set
            {
                SetProperty(ref _eSelectionMode, value, () => SelectionMode);
            }
        }

        public bool SynchronizeWithMap
        {
            get
            {
                return _bSyncWithMap;
            }
            set
            {
                // The branch runs on every set, even when the value is unchanged. Setting true
                // again is harmless because SyncWithMap unsubscribes before subscribing, so at
                // most one selection subscription exists.
                SetProperty(ref _bSyncWithMap, value, () => SynchronizeWithMap);

                if (_bSyncWithMap == true)
                {
                    // Fire-and-forget, so the setter returns before the first tree rebuild has
                    // finished.
                    Utils.NonAwaitCall(() => SyncWithMap());
                }
                else
                {
                    UnSyncWithMap();
                }
            }
        }

        public mitaDorType GeometryFilter
        {
            get
            {
                return _geometryFilter;
            }
            set
            {
                SetProperty(ref _geometryFilter, value, () => GeometryFilter);
            }
        }

        public bool HasSelection
        {
            get
            {
                return _hasSelection;
            }
            set
            {
                SetProperty(ref _hasSelection, value, () => HasSelection);
            }
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced, so bindings to it stay valid.
        /// </summary>
        public TreeViewSelection ItemSelection
        {
            get;
            private set;
        }
        #endregion interface properties
        #region private methods
        /// <summary>
        /// Replaces any existing selection subscription with a fresh one, then does the initial
        /// rebuild only on the very first sync.
        /// </summary>
        private async Task SyncWithMap()
        {
            UnSyncWithMap();

            // The event arguments are ignored; OnMapSelectionChanged rereads the whole selection
            // instead of applying deltas.
            _selectionToken = MapSelectionChangedEvent.Subscribe((args) =>
            {
                if (_bdelaySelection == false)
                {
                    _bdelaySelection = true;
                    _delayInvoker.Invoke(() =>
                    {
                        OnMapSelectionChanged();
                    });
                }
            });

            if (_bfirstSync == true)
            {
                // The flag is cleared only after the rebuild completes, so a second call made
                // while the first rebuild is still awaiting also sees true and rebuilds.
                await SetWithMapSelection();
                _bfirstSync = false;
            }
        }

        /// <summary>
        /// Safe to call repeatedly or when never subscribed; the token is nulled either way.
        /// </summary>
        private void UnSyncWithMap()
        {
            if (_selectionToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_selectionToken);
            }

            _selectionToken = null;
        }

        /// <summary>
        /// The gate reopens right after the rebuild is started, not when it finishes, so a
        /// selection change made during a slow rebuild can schedule another rebuild.
        /// </summary>
        private void OnMapSelectionChanged()
        {
            Utils.NonAwaitCall(() => SetWithMapSelection());
            _bdelaySelection = false;
        }

        /// <summary>
        /// For each removed layer, drops the root nodes wrapping it. If any picked node is that
        /// layer or one of its children, the whole tree selection is cleared, not just those nodes.
        /// </summary>
        private void OnLayerRemoved(LayerEventsArgs args)
        {
            foreach (Layer layer in args.Layers)
            {
                if (null != Items)
                {
                    // ToList takes a snapshot, so removing from Items does not change the
                    // collection being enumerated.
                    foreach (TreeViewObjectViewModel item in Items.Where(item => layer.Equals(item.Item as Layer)).ToList())
                    {
                        Items.Remove(item);
                    }
                }

                // Example: if the selection holds object 12 under layer A and object 4 under layer
                // B and A is removed, the match on object 12's parent clears all selection,
                // including object 4.
                IEnumerable<TreeViewItemViewModel> toBeRemoved = ItemSelection.SelectedItems.Where(item => layer.Equals((item as TreeViewObjectViewModel).Item) || layer.Equals((item.Parent as TreeViewObjectViewModel)?.Item));
                if (0 < toBeRemoved.Count())
                {
                    ItemSelection.ClearSelection();
                }
            }

            // HasSelection goes false only when no layer's items are left in the tree.
            if(Items == null || Items.Count <= 0)
            {
                HasSelection = false;
            }
        }

        /// <summary>
        /// Reacts only to display expression changes. It finds each changed member's root node by
        /// reference and asks the query manager to recompute labels for that node's child object
        /// IDs.
        /// </summary>
        private void OnLayerPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {
            //only catch event when display expression has been changed
            if (false == args.EventHints.Contains(MapMemberEventHint.DisplayExpressionPropertyChange))
            {
                return;
            }

            if (null == Items)
            {
                return;
            }

            foreach (MapMember layer in args.MapMembers)
            {
                TreeViewObjectViewModel layerItem = Items.Where(item => { return item.Item == layer; }).FirstOrDefault();

                if (null != layerItem)
                {
                    // This sequence is lazy: it is evaluated against Children only when
                    // SetDisplayExpressions enumerates it, so it reflects the children at that
                    // moment.
                    IEnumerable<long> oids = layerItem.Children.Cast<TreeViewObjectViewModel>().Select(item => { return (long)(item.Item); });

                    Utils.NonAwaitCall(() => _queryManager.SetDisplayExpressions(layerItem, oids));
                }
            }
        }

        /// <summary>
        /// A null incoming view, as when no map view is active, leaves the tree untouched instead
        /// of clearing it.
        /// </summary>
        private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
        {
            if (args.IncomingView != null)
            {
                Utils.NonAwaitUIThread(() => SetWithMapSelection());
            }
        }

        #endregion private methods

        #region interface methods

        /// <summary>
        /// Clears the tree and the picked nodes first, so with no active map or an empty selection
        /// the result is an empty tree with HasSelection false. The selection itself is read on the
        /// QueuedTask because map access must run on that worker thread.
        /// </summary>
        internal async Task SetWithMapSelection()
        {
            if (Items != null)
            {
                Items.Clear();
            }

            ItemSelection.ClearSelection();

            // MapView.Active is read on the calling thread before the queued work, and the map it
            // returns is captured by the lambda.
            Map currentMap = MapView.Active?.Map;
            Dictionary<MapMember, List<long>> kvpMapMemberSelections = await QueuedTask.Run(() =>
            {
                return currentMap?.GetSelection()?.ToDictionary();
            }, TaskCreationOptions.None);

            // If the geometry filter is anything besides Any or Null, just remove all feature types that don't match
            if (null != kvpMapMemberSelections && GeometryFilter != mitaDorType.mitaDorAny && GeometryFilter != mitaDorType.mitaDorNull)
            {

                // Keeps only feature layers whose ShapeType equals the filter; other member kinds,
                // such as standalone tables, are dropped. If nothing matches, the dictionary is
                // empty and the else branch below runs.
                kvpMapMemberSelections = kvpMapMemberSelections                    
                    .Where(a => a.Key is FeatureLayer && ((BasicFeatureLayer)(a.Key as FeatureLayer))?.ShapeType == GeometryFilter)
                    .ToDictionary(a => a.Key, a => a.Value);
            }

            if (null != kvpMapMemberSelections && kvpMapMemberSelections.Count > 0)
            {
                HasSelection = true;

                // Replacing Items raises a property change, so the bound tree rebinds to the new
                // collection rather than to the cleared one.
                Items = _queryManager.GetItems(kvpMapMemberSelections);

                // spec says only expand map members
                foreach (TreeViewObjectViewModel item in Items)
                {
                    // Only the member level is expanded; the object-ID children keep their default
                    // state.
                    item.IsExpanded = true;
                }
            }
            else
            {
                HasSelection = false;
            }
        }

        /// <summary>
        /// Expects the context menu's first entry to be a Menu of Buttons. Each recognised button
        /// loses its command and gets a Click handler. This runs only when ContextMenuID changes to
        /// the default ID, and the menu is freshly created then, so handlers are attached once per
        /// menu instance.
        /// </summary>
        private void InitDefaultContextMenu()
        {
            if (null == ItemsContextMenu)
            {
                return;
            }

            // An empty menu or a first entry of another type yields null, and nothing is wired.
            Menu contextMenu = (0 < ItemsContextMenu.Items.Count) ? ItemsContextMenu.Items[0] as Menu : default;

            if (null != contextMenu)
            {
                contextMenu.Loaded += DefaultContextMenu_Loaded;

                foreach (object item in contextMenu.Items)
                {
                    Button button = item as Button;

                    if (null != button)
                    {
                        string name = button.Name;

                        // Clearing the command means the Click handler added below is the button's
                        // only action, and CanExecute no longer drives IsEnabled, which
                        // DefaultContextMenu_Loaded sets by hand.
                        button.Command = null;

                        if (name.Equals("esri_defensemapping_treecontextflash", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            button.Click += OnFlashClicked;
                        }
                        else if (name.Equals("esri_defensemapping_treecontextpan", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            button.Click += OnPanToClicked;
                        }
                        else if (name.Equals("esri_defensemapping_treecontextzoom", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            button.Click += OnZoomToClicked;
                        }
                        else if (name.Equals("esri_defensemapping_treecontextselectonly", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            button.Click += OnSelectClicked;
                        }
                        else if (name.Equals("esri_defensemapping_treecontextunselect", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            button.Click += OnUnSelectClicked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes every button's enabled state each time the menu loads, from the nodes picked
        /// at that moment. Flash needs exactly one object-ID node. Pan and zoom need a member node,
        /// or object-ID nodes that all share one parent. Select-only and unselect need any pick.
        /// </summary>
        private void DefaultContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            if (null == ItemsContextMenu)
            {
                return;
            }

            Menu contextMenu = (0 < ItemsContextMenu.Items.Count) ? ItemsContextMenu.Items[0] as Menu : default;

            if (null != contextMenu)
            {
                foreach (object item in contextMenu.Items)
                {
                    Button button = item as Button;

                    if (null != button)
                    {
                        string name = button.Name;

                        // Disabled first, so buttons with unrecognised names stay disabled.
                        button.IsEnabled = false;

                        if (name.Equals("esri_defensemapping_treecontextflash", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            TreeViewObjectViewModel selectedItem = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;
                            bool isFeature = (null != selectedItem) && ((selectedItem.Item is int) || (selectedItem.Item is long));

                            button.IsEnabled = (1 == ItemSelection.SelectedItems.Count()) && isFeature;
                        }
                        else if ((name.Equals("esri_defensemapping_treecontextpan", StringComparison.OrdinalIgnoreCase) == true)
                            || (name.Equals("esri_defensemapping_treecontextzoom", StringComparison.OrdinalIgnoreCase) == true))
                        {
                            TreeViewObjectViewModel selectedItem = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;
                            // Only the first picked node decides whether this counts as a member
                            // pick; later picks are not checked in the member case.
                            bool isLayer = (null != selectedItem) ? selectedItem.Item is MapMember : false;
                            TreeViewObjectViewModel parent = selectedItem?.Parent as TreeViewObjectViewModel;

                            MapMember layer = null;

                            if (isLayer)
                            {
                                layer = selectedItem.Item as MapMember;
                            }
                            else
                            {
                                layer = (null != parent) ? parent.Item as MapMember : null;
                            }

                            if (null == layer)
                            {
                                button.IsEnabled = false;
                            }
                            else
                            {
                                if (isLayer)
                                {
                                    button.IsEnabled = true;
                                }
                                else
                                {
                                    // Example: objects 3 and 7 both under layer A enable pan and
                                    // zoom, but object 3 under A plus object 9 under B makes the
                                    // Any true, which disables them; so does a picked root node,
                                    // since it has no parent.
                                    button.IsEnabled = !ItemSelection.SelectedItems.Any(selectedItem =>
                                    {
                                        TreeViewObjectViewModel parent = selectedItem.Parent as TreeViewObjectViewModel;

                                        return (null == parent) || (false == layer.Equals(parent.Item));
                                    });
                                }
                            }
                        }
                        else if ((name.Equals("esri_defensemapping_treecontextselectonly", StringComparison.OrdinalIgnoreCase) == true)
                            || (name.Equals("esri_defensemapping_treecontextunselect", StringComparison.OrdinalIgnoreCase) == true))
                        {
                            // Enabled for any non-empty pick, including member nodes, which the
                            // select and unselect methods expand to all of that member's children.
                            button.IsEnabled = ItemSelection.SelectedItems.Any();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Click handlers start the async work and return without awaiting, so a failure is left to
        /// Utils.NonAwaitCall.
        /// </summary>
        private void OnFlashClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(() => FlashSelectedFeature());
        }

        private void OnPanToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(() => PanToSelectedFeatures());
        }

        private void OnZoomToClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(() => ZoomToSelectedFeatures());
        }

        private void OnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(() => SelectOnlySelectedFeatures());
        }

        private void OnUnSelectClicked(object sender, ExecuteRoutedEventArgs e)
        {
            Utils.NonAwaitCall(() => UnSelectSelectedFeatures());
        }

        /// <summary>
        /// Flashes one feature. It requires exactly one picked node, which must be an object-ID
        /// child whose Item is a boxed long and whose parent wraps a map member.
        /// </summary>
        internal async Task FlashSelectedFeature()
        {
            // only flash when one features is selected
            if (1 != ItemSelection.SelectedItems.Count())
            {
                return;
            }            

            TreeViewObjectViewModel oidItem = ItemSelection.SelectedItems.FirstOrDefault() as TreeViewObjectViewModel;

            if (null == oidItem)
            {
                return;
            }    

            if(null == oidItem.Parent)
            {
                return;
            }

            if (false == (oidItem.Item is long))
            {
                return;
            }

            long oid = (long)oidItem.Item;
            
            MapMember layer = ((oidItem.Parent as TreeViewObjectViewModel).Item ) as MapMember;

            if (null == layer)
            {
                return;
            }

            MapView currentView = MapView.Active;

            // The view must be ready and the ID must be greater than -1, so -1 and any lower value
            // are skipped.
            if (null != currentView &&
                currentView.IsReady &&
                -1L < oid)
            {
                await QueuedTask.Run(() =>
                {
                    // The member is cast to BasicFeatureLayer for the call; a member of another
                    // kind becomes null here.
                    currentView.FlashFeature(layer as BasicFeatureLayer, oid);
                });
            }
        }

        /// <summary>
        /// Resolves the targets the same way as zoom, select-only and unselect. If any picked node
        /// is a member, it uses all children of the first such member; otherwise it uses the picked
        /// object-ID nodes.
        /// </summary>
        internal async Task PanToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
            {
                return;
            }

            TreeViewItemViewModel layerItem = ItemSelection.SelectedItems.Where(item =>
            {
                return (item as TreeViewObjectViewModel).Item is MapMember;
            }).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerItem)
            {
                selectedFeatures = layerItem.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    object oid = (item as TreeViewObjectViewModel).Item;
                    return (oid is int) || (oid is long);
                }).Cast<TreeViewObjectViewModel>();
            }

            if (1 > selectedFeatures.Count())
            {
                return;
            }
            // The layer comes from the first target's parent only. With objects from several
            // layers picked, every ID is sent against that one layer; the context menu disables
            // pan in that case.
            MapMember layer = ((selectedFeatures.First().Parent as TreeViewObjectViewModel).Item) as MapMember;
            // Example: picks of object 3 and object 7 under layer A give the list {3, 7}, which is
            // panned to on A.
            List<long> listOIDs = selectedFeatures.Select(item => item.Item).Cast<long>().ToList();

            MapView currentView = MapView.Active;

            if (null != currentView &&
                currentView.IsReady &&
                null != listOIDs &&
                0 < listOIDs.Count())
            {
                await QueuedTask.Run(() =>
                {
                    currentView.PanToAsync(layer as BasicFeatureLayer, listOIDs);
                });
            }
        }

        /// <summary>
        /// Same target resolution as PanToSelectedFeatures, but zooms the view to the features
        /// instead of panning.
        /// </summary>
        internal async Task ZoomToSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
            {
                return;
            }

            TreeViewItemViewModel layerItem = ItemSelection.SelectedItems.Where(item =>
            {
                return (item as TreeViewObjectViewModel).Item is MapMember;
            }).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerItem)
            {
                selectedFeatures = layerItem.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    object oid = (item as TreeViewObjectViewModel).Item;
                    return (oid is int) || (oid is long);
                }).Cast<TreeViewObjectViewModel>();
            }

            if (1 > selectedFeatures.Count())
            {
                return;
            }
            MapMember layer = ((selectedFeatures.First().Parent as TreeViewObjectViewModel).Item ) as MapMember;
            List<long> listOIDs = selectedFeatures.Select(item => item.Item).Cast<long>().ToList();

            MapView currentView = MapView.Active;

            if (null != currentView &&
                currentView.IsReady &&
                null != listOIDs &&
                0 < listOIDs.Count())
            {
                await QueuedTask.Run(()=>
                {
                    currentView.ZoomToAsync(layer as BasicFeatureLayer, listOIDs, null, false);
                });
            }
        }

        /// <summary>
        /// Removes the targets from the tree, then subtracts them from the map selection. Object
        /// IDs are first grouped by parent member: objects 3 and 7 under A and object 9 under B
        /// give {A: [3, 7], B: [9]}.
        /// </summary>
        internal async Task UnSelectSelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
            {
                return;
            }

            TreeViewObjectViewModel layerItem = ItemSelection.SelectedItems.Where(item =>
            {
                return (item as TreeViewObjectViewModel).Item is MapMember;
            }).FirstOrDefault() as TreeViewObjectViewModel;

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerItem)
            {
                selectedFeatures = layerItem.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    object oid = (item as TreeViewObjectViewModel).Item;
                    return (oid is int) || (oid is long);
                }).Cast<TreeViewObjectViewModel>();
            }

            if (1 > selectedFeatures.Count())
            {
                return;
            }

            Map currentMap = MapView.Active?.Map;

            if (null != currentMap && MapView.Active.IsReady)
            {
                Dictionary<MapMember, List<long>> unselectedItems = new Dictionary<MapMember, List<long>>();

                foreach (TreeViewObjectViewModel item in selectedFeatures)
                {
                    List<long> oids = null;
                    MapMember layer = (item.Parent as TreeViewObjectViewModel).Item as MapMember;

                    // TryGetValue hands back the existing list, so adding to it updates the
                    // dictionary entry in place.
                    if (false == unselectedItems.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>();
                        oids.Add((long)(item.Item));
                        unselectedItems.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)(item.Item));
                    }
                }

                // When a member node was picked, all its children are being subtracted, so the
                // whole root node is dropped at once.
                if (null != layerItem)
                {
                    Items.Remove(layerItem as TreeViewObjectViewModel);
                }
                else
                {
                    foreach (var kvp in unselectedItems)
                    {
                        TreeViewObjectViewModel mapMemberItem = Items.Where(item => { return item.Item == kvp.Key; }).FirstOrDefault();

                        if (null != mapMemberItem)
                        {
                            foreach (long oid in kvp.Value)
                            {
                                TreeViewItemViewModel item = mapMemberItem.Children.Where(item => { return (long)(item as TreeViewObjectViewModel).Item == oid; }).FirstOrDefault();

                                if (null != item)
                                {
                                    mapMemberItem.Children.Remove(item);
                                }
                            }

                            // A member node left with no children is removed as well, so the tree
                            // holds no empty layers.
                            if (0 == mapMemberItem.Children.Count)
                            {
                                Items.Remove(mapMemberItem);
                            }
                        }
                    }
                }
                // Picked nodes may just have been removed from the tree, so the selection is
                // cleared rather than left pointing at them.
                ItemSelection.ClearSelection();

                // Sync is switched off around the map update, so the resulting selection-changed
                // event does not rebuild the tree that was just edited. Switching it back on only
                // resubscribes, because _bfirstSync is already false by then.
                bool bSyncWithMap = SynchronizeWithMap;
                if (true == bSyncWithMap)
                {
                    SynchronizeWithMap = false;
                }

                await QueuedTask.Run(() =>
                {
                    // Subtract removes just these IDs from the map selection and leaves every
                    // other selected feature selected.
                    currentMap.SetSelection(SelectionSet.FromDictionary(unselectedItems), SelectionCombinationMethod.Subtract);
                });

                if (true == bSyncWithMap)
                {
                    SynchronizeWithMap = true;
                }

                // Emptying the tree is the only way this method changes HasSelection.
                if (Items == null || Items.Count <= 0)
                {
                    HasSelection = false;
                }
            }
        }

        /// <summary>
        /// Makes the targets the map's whole selection, using New in place of the current
        /// selection. Object IDs are grouped by parent member exactly as in
        /// UnSelectSelectedFeatures. The tree itself is not edited here; with SynchronizeWithMap
        /// on, the resulting map event triggers the rebuild.
        /// </summary>
        internal async Task SelectOnlySelectedFeatures()
        {
            if (1 > ItemSelection.SelectedItems.Count)
            {
                return;
            }

            TreeViewItemViewModel layerItem = ItemSelection.SelectedItems.Where(item =>
            {
                return (item as TreeViewObjectViewModel).Item is MapMember;
            }).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != layerItem)
            {
                selectedFeatures = layerItem.Children.Cast<TreeViewObjectViewModel>().AsEnumerable();
            }
            else
            {
                selectedFeatures = ItemSelection.SelectedItems.Where(item =>
                {
                    object oid = (item as TreeViewObjectViewModel).Item;
                    return (oid is int) || (oid is long);
                }).Cast<TreeViewObjectViewModel>();
            }

            if (1 > selectedFeatures.Count())
            {
                return;
            }

            Map currentMap = MapView.Active != null ? MapView.Active.Map : null;

            if (null != currentMap && MapView.Active.IsReady)
            {
                Dictionary<MapMember, List<long>> newSelection = new Dictionary<MapMember, List<long>>();

                foreach (TreeViewObjectViewModel item in selectedFeatures)
                {
                    List<long> oids = null;
                    MapMember layer = (item.Parent as TreeViewObjectViewModel).Item as MapMember;

                    if (false == newSelection.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>();
                        oids.Add((long)(item.Item));
                        newSelection.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)(item.Item));
                    }
                }

                await QueuedTask.Run(() =>
                {
                    currentMap.SetSelection(SelectionSet.FromDictionary(newSelection), SelectionCombinationMethod.New);
                });
            }
        }

        /// <summary>
        /// Pushes the tree's entire contents to the map as a new selection. It reads every node in
        /// Items, not just the picked ones.
        /// </summary>
        public async Task SyncMapWithTree()
        {
            if (Items == null || Items?.Count <= 0)
                return;

            // get a reference to the map member selection
            var item = Items.Where(p => p.Item is MapMember).FirstOrDefault();

            IEnumerable<TreeViewObjectViewModel> selectedFeatures = null;
            if (null != item)
            {
                // When any root is a member, the children of all member roots are flattened into
                // one list; for example, A with {3, 7} and B with {9} gives three targets.
                selectedFeatures = Items.Where(p => p.Item is MapMember).SelectMany(p => p.Children).Cast<TreeViewObjectViewModel>();
            }
            else
            {
                // Fallback for a tree whose roots are object IDs rather than members.
                selectedFeatures = Items
                    .Where(p => { return ((p.Item is int) || (p.Item is long)); })
                    .Cast<TreeViewObjectViewModel>();
            }

            if (1 > selectedFeatures.Count())
            {
                return;
            }

            Map currentMap = MapView.Active != null ? MapView.Active.Map : null;

            if (null != currentMap && MapView.Active.IsReady)
            {
                Dictionary<MapMember, List<long>> newSelection = new Dictionary<MapMember, List<long>>();

                foreach (TreeViewObjectViewModel p in selectedFeatures)
                {
                    List<long> oids = null;
                    MapMember layer = (p.Parent as TreeViewObjectViewModel).Item as MapMember;

                    if (false == newSelection.TryGetValue(layer, out oids))
                    {
                        oids = new List<long>()
                        {
                            (long)(p.Item)
                        };
                        newSelection.Add(layer, oids);
                    }
                    else
                    {
                        oids.Add((long)(p.Item));
                    }
                }

                // New replaces the map's current selection outright, so features not in the tree
                // are deselected.
                await QueuedTask.Run(() =>
                {
                    currentMap.SetSelection(SelectionSet.FromDictionary(newSelection), SelectionCombinationMethod.New);
                });
            }
        }

        #endregion interface methods
    }
}
