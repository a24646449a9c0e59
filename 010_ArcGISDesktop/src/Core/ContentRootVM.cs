/*
 * Builds the root of a browse tree and keeps its item view models in step with the shared item
 * cache. At construction it creates top-level places: raster functions, project, portal, computer,
 * and a favorites root holding favorites and system favorites. Which ones appear depends on the
 * constructor flags and on a browse filter's include and exclude lists. Each view model made for a
 * cache GraphItem is recorded in a map guarded by _mapLock, while Children and the place fields
 * are guarded by _vmLock. The root registers as a cache client, and the cache then calls the On...
 * handlers. Each handler finds the affected view model in the map, updates, rebuilds, re-sorts or
 * removes it, and then notifies the owning pane or dialog view model (MainVM).
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Raster;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Root node of one browse tree; it is its own RootVM, and its handlers run against the map of
    /// every view model created beneath it.
    /// </summary>
    internal class ContentRootVM : ItemBaseVM, IItemBrokerClient, IRootVM, IDisposable
    {
        /// <summary>
        /// Used as the root's ItemTypeID, which marks this node as the home of the breadcrumb
        /// trail.
        /// </summary>
        public const string BROWSER_HOME = "home";
        /// <summary>
        /// Place ids used in three ways: checked against a filter's Excludes and Includes sets when
        /// places are chosen, matched in FindItem(string), and compared with item type ids in the
        /// handlers.
        /// </summary>
        public const string BROWSE_SECTION_FAVORITESROOT = "esri_browsePlaces_FavoritesRoot";
        public const string BROWSE_SECTION_FAVORITES = "esri_browsePlaces_Favorites";
        public const string BROWSE_SECTION_SYSTEMFAVORITES = "esri_browsePlaces_SystemFavorites";
        /// <summary>
        /// Items with this type id, and "portal_folder" items, are left out of sorting in several
        /// handlers, so their children stay in the order they were created.
        /// </summary>
        public const string BROWSER_ONLINE_MYCONTENT = "esri_browsePlaces_Online_UserContent";
        public const string BROWSER_ONLINE_GROUPS = "esri_browsePlaces_Online_UserGroups";
        public const string BROWSER_ONLINE_ALLCONTENT = "esri_browsePlaces_Online_FeaturedItems";
        /// <summary>
        /// When the pane's current root has this type id, OnItemsRemoved ignores the removal unless
        /// this instance is ActiveRoot.
        /// </summary>
        public const string BROWSER_ONLINE_LIVINGATLAS = "esri_browsePlaces_OnlineLivingAtlasPlace";
        public const string BROWSER_ONLINE_MYORG = "esri_browsePlaces_Online_MyOrganization";
        public const string BROWSER_ONLINE_MYFAVORITES = "esri_browsePlaces_Online_MyFavorites";
        /// <summary>
        /// Only tested against a filter's Excludes list; FindItem maps SEARCH_SECTION_PROJECT, not
        /// this id, to the project place.
        /// </summary>
        public const string BROWSE_SECTION_PROJECT = "project_browse_place_project";
        public const string BROWSE_SECTION_ONLINE = "elravo_place_online";
        public const string BROWSE_SECTION_MyComputer = "esri_browsePlaces_Computer";
        public const string BROWSE_SECTION_Portal = "esri_browsePlaces_Online";
        public const string BROWSE_SECTION_RASTERFUNCTIONS = "esri_browsePlaces_RasterFunctions";
        /// <summary>
        /// Passed to FindItem to reach the project place directly, without scanning the map.
        /// </summary>
        public const string SEARCH_SECTION_PROJECT = "elravo_place_project";

        private FavoritesRootVM? _favoritesRootPlaceVM;
        private FavoritesVM? _favoritesPlaceVM;
        private SystemFavoritesVM? _systemFavoritesPlaceVM;
        private ProjectVM? _projectPlaceVM;
        private OnlineVM? _onlinePlaceVM;
        private MyComputerVM? _myComputerVM;
        private RasterFunctionsPlaceVM? _rfxPlaceVM;
        /// <summary>
        /// The owning pane or dialog view model, exposed as MainVM; handlers call back into it
        /// after changing the tree, and may be null.
        /// </summary>
        private IProjectVM? _viewModel;
        /// <summary>
        /// Starts false and is set only from a filter's Includes list, so raster functions appear
        /// only when a filter asks for them.
        /// </summary>
        internal bool _showRasterFunctions;
        /// <summary>
        /// One view model per GraphItem. AddToList keeps the first registration unless overwrite is
        /// set. The map becomes null on Dispose, after which AddToList ignores additions and both
        /// FindItem overloads return null.
        /// </summary>
        private Dictionary<GraphItem, ItemBaseVM> _viewModelsMap = new Dictionary<GraphItem, ItemBaseVM>();
        private object _mapLock = new object();
        /// <summary>
        /// Back and forward navigation history, exposed through BackStack and ForwardStack as the
        /// same instances; nothing here pushes or pops them.
        /// </summary>
        private Stack _backwardStack = new Stack();
        private Stack _forwardStack = new Stack();
        /// <summary>
        /// Each flag defaults to true. When a filter is given, Initialize recomputes them from its
        /// Excludes list, which replaces the constructor's favorites values.
        /// </summary>
        internal bool _showFavoritesRoot = true;
        internal bool _showFavorites = true;
        internal bool _showSystemFavorites = true;
        internal bool _showPortal = true;
        internal bool _showProject = true;
        internal bool _showComputer = true;
        private BrowseProjectFilter? _filter;

        /// <summary>
        /// Delegates with an empty filter name, so no filter is looked up. My Computer, favorites
        /// and system favorites are all requested.
        /// </summary>
        public ContentRootVM(IProjectVM viewModel)
            : this("", true, "", viewModel, true, true)
        {
        }

        /// <summary>
        /// Releases images and references. The map is cleared under _mapLock and the place fields
        /// under _vmLock, and the two locks are never held at the same time here. The root leaves
        /// the cache's clients first, so later cache events no longer reach its handlers.
        /// </summary>
        public override void Dispose()
        {
            ItemCacheFactory.Current.UnRegister(this);
            base.Dispose();

            ProjectImage.Dispose();

            lock (_mapLock)
            {
                if (_viewModelsMap != null)
                {
                    foreach (var kvp in _viewModelsMap)
                    {
                        // Image references on every mapped view model are dropped before the map
                        // itself is discarded.
                        kvp.Value.ItemImageSmall = null;
                        kvp.Value.ItemImageLarge = null;
                    }
                }

                // From here on, the map-guarded lookups that test for null return early instead of
                // touching the map.
                _viewModelsMap = null;
            }

            lock (_vmLock)
            {
                _viewModel = null;
                _projectPlaceVM = null;
                _onlinePlaceVM = null;
                _favoritesPlaceVM = null;
                _favoritesRootPlaceVM = null;
                _systemFavoritesPlaceVM = null;
                _myComputerVM = null;
                _rfxPlaceVM = null;
            }
        }

        /// <summary>
        /// ContentRootVM holds a set of ProjectContainer's in its Children collection.
        /// e.g. My Computer, my portal, my home project ...
        /// when browsing with GetItems2, we only support one filter at a time.
        /// when you need to view in multiple "root" filters, simply add a new ContentRootVM
        /// </summary>
        /// <param name="filterName"></param>
        /// <param name="showMyComputer"></param>
        /// <param name="fileExtension"></param>
        /// <param name="viewModel"></param>
        /// <param name="showFavorites"></param>
        public ContentRootVM(string filterName = null,
                             bool showMyComputer = false,
                             string fileExtension = "",
                             IProjectVM viewModel = null,
                             bool showFavorites = true,
                             bool showSystemFavorites = true)
            : base(null, null)
        {
            // These two values apply only when no filter is found. With a filter, Initialize
            // overwrites both from the filter's Excludes list.
            _showFavorites = showFavorites;
            _showSystemFavorites = showSystemFavorites;

            // A null or empty name leaves BrowseFilter null. No filtering is then applied, and
            // raster functions stay hidden.
            if (!string.IsNullOrEmpty(filterName))
                BrowseFilter = ProjectContainerVMHelper.GetBrowseProjectFilter(filterName);

            Initialize(BrowseFilter, showMyComputer, fileExtension, viewModel);
        }

        public ContentRootVM(BrowseProjectFilter filter,
                             bool showMyComputer = false,
                             string fileExtension = "",
                             IProjectVM viewModel = null,
                             bool showFavorites = true,
                             bool showSystemFavorites = true)
            : base(null, null)
        {
            _showFavorites = showFavorites;
            _showSystemFavorites = showSystemFavorites;
            // The filter may be null here too, which gives the same unfiltered result as an empty
            // filter name.
            BrowseFilter = filter;

            Initialize(BrowseFilter, showMyComputer, fileExtension, viewModel);
        }

        /// <summary>
        /// Shared by both constructors. It stores the owner, registers with the cache, sets up the
        /// root's own identity, and then builds the places under _vmLock in a fixed order that
        /// becomes their order in Children.
        /// </summary>
        private void Initialize(BrowseProjectFilter filter,
                                bool showMyComputer = false,
                                string fileExtension = "",
                                IProjectVM viewModel = null)
        {
            _viewModel = viewModel;

            lock (_vmLock)
            {
                _showComputer = showMyComputer;
            }

            // Registration happens before any place exists. A cache event arriving in between
            // finds no map entry, and the handlers that look up a view model return without
            // acting.
            Register();

            // Handlers elsewhere cast RootVM back to ContentRootVM to reach MainVM, so the root
            // must point at itself.
            RootVM = this;
            DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.BrowseDialogBreadcrumbHome;
            ItemTypeID = BROWSER_HOME;

            Children = new ObservableCollection<TreeViewItemViewModel>();
            // The collection is synchronized on _vmLock, the same lock held while places are added
            // below and while GetVM reads Children.
            new CollectionBindingHelper().EnableCollectionSynchronization(_children, _vmLock);

            lock (_vmLock)
            {
                if (filter != null)
                {
                    IsFiltering = true;
                    BrowseFilter = filter;
                    // The extension is written onto the filter object itself, so the same instance
                    // later carries it wherever it is used.
                    BrowseFilter.FileExtension = fileExtension;

                    // My Computer needs both the constructor flag and no exclusion. For example,
                    // showMyComputer true with Excludes holding "esri_browsePlaces_Computer" gives
                    // false, and showMyComputer false stays false whatever the filter says. The
                    // other flags depend only on the filter: Excludes =
                    // {"esri_browsePlaces_Online"} hides the portal and keeps project, computer
                    // and both favorites places.
                    _showComputer = _showComputer && !BrowseFilter.Excludes.Contains(BROWSE_SECTION_MyComputer);
                    _showPortal = !BrowseFilter.Excludes.Contains(BROWSE_SECTION_Portal);
                    _showProject = !BrowseFilter.Excludes.Contains(BROWSE_SECTION_PROJECT);
                    _showFavoritesRoot = !BrowseFilter.Excludes.Contains(BROWSE_SECTION_FAVORITESROOT);
                    _showFavorites = !BrowseFilter.Excludes.Contains(BROWSE_SECTION_FAVORITES);
                    _showSystemFavorites = !BrowseFilter.Excludes.Contains(BROWSE_SECTION_SYSTEMFAVORITES);
                    // Override us only when specifically told so.
                    _showRasterFunctions = BrowseFilter.Includes.Contains(BROWSE_SECTION_RASTERFUNCTIONS);
                }

                // Each place gets its cache GraphItem and is entered in the map, so cache events
                // for that GraphItem reach it, and is then appended to Children.
                if (_showRasterFunctions)
                {
                    _rfxPlaceVM = new RasterFunctionsPlaceVM(this);
                    _rfxPlaceVM.GraphItem = ItemCacheFactory.Current.RasterFunctionsGraphItem;
                    _rfxPlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.RasterFunctions;
                    AddToList(ItemCacheFactory.Current.RasterFunctionsGraphItem, _rfxPlaceVM);
                    _children.Add(_rfxPlaceVM);
                }
                if (_showProject)
                {
                    _projectPlaceVM = new ProjectVM(this);
                    _projectPlaceVM.GraphItem = ItemCacheFactory.Current.ProjectGraphItem;
                    // Project and online places take their Path from the cache item's TypeID,
                    // while My Computer takes the cache item's Path.
                    _projectPlaceVM.Path = _projectPlaceVM.GraphItem.CacheItem.TypeID;
                    _projectPlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.BrowseDialogBreadcrumbProject;
                    AddToList(ItemCacheFactory.Current.ProjectGraphItem, _projectPlaceVM);
                    _children.Add(_projectPlaceVM);
                }
                if (_showPortal)
                {
                    _onlinePlaceVM = new OnlineVM(this);
                    _onlinePlaceVM.GraphItem = ItemCacheFactory.Current.OnlineGraphItem;
                    _onlinePlaceVM.Path = _onlinePlaceVM.GraphItem.CacheItem.TypeID;
                    _onlinePlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectTypeOnline;
                    AddToList(_onlinePlaceVM.GraphItem, _onlinePlaceVM);
                    _children.Add(_onlinePlaceVM);
                }
                if (_showComputer)
                {
                    _myComputerVM = new MyComputerVM(this);
                    _myComputerVM.GraphItem = ItemCacheFactory.Current.ComputerGraphItem;
                    _myComputerVM.Path = _myComputerVM.GraphItem.CacheItem.Path;
                    _myComputerVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectTypeComputer;

                    AddToList(ItemCacheFactory.Current.ComputerGraphItem, _myComputerVM);
                    _children.Add(_myComputerVM);
                }

                if (_showFavoritesRoot)
                {
                    _favoritesRootPlaceVM = new FavoritesRootVM(this);
                    // Remove dummy child from here since its illegal page fault to CacheId when initializing this place.
                    _favoritesRootPlaceVM.RemoveDummyChild();
                    _favoritesRootPlaceVM.GraphItem = ItemCacheFactory.Current.FavoritesRootGraphItem;
                    _favoritesRootPlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.Favorites;
                    AddToList(ItemCacheFactory.Current.FavoritesRootGraphItem, _favoritesRootPlaceVM);
                    _children.Add(_favoritesRootPlaceVM);
                    // The favorites root and both of its sub-places start collapsed.
                    _favoritesRootPlaceVM.IsExpanded = false;

                    if (_showFavorites)
                    {
                        // Favorites and system favorites are parented under the favorites root and
                        // added to its Children, not the root's. They are still entered in this
                        // root's map, so cache events reach them.
                        _favoritesPlaceVM = new FavoritesVM(_favoritesRootPlaceVM);
                        _favoritesPlaceVM.GraphItem = ItemCacheFactory.Current.FavoritesGraphItem;
                        _favoritesPlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.MyFavorites;
                        AddToList(ItemCacheFactory.Current.FavoritesGraphItem, _favoritesPlaceVM);
                        _favoritesRootPlaceVM.Children.Add(_favoritesPlaceVM);
                        _favoritesPlaceVM.IsExpanded = false;
                    }

                    if (_showSystemFavorites)
                    {
                        _systemFavoritesPlaceVM = new SystemFavoritesVM(_favoritesRootPlaceVM);
                        _systemFavoritesPlaceVM.GraphItem = ItemCacheFactory.Current.SystemFavoritesGraphItem;
                        _systemFavoritesPlaceVM.DisplayName = ArcGIS.Desktop.Internal.Core.Properties.Resources.FavoritesSecondaryMenu_SystemFavorites;
                        AddToList(ItemCacheFactory.Current.SystemFavoritesGraphItem, _systemFavoritesPlaceVM);
                        _favoritesRootPlaceVM.Children.Add(_systemFavoritesPlaceVM);
                        _systemFavoritesPlaceVM.IsExpanded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Null when the portal place was excluded, and after Dispose.
        /// </summary>
        internal ItemBaseVM OnlineRootVM
        {
            get { return _onlinePlaceVM; }
        }

        public IProjectVM? MainVM
        {
            get { return _viewModel; }
        }

        internal ProjectViewCoreDetailsView? DetailsView { get; set; }

        internal ProjectItemDetailsView? ProjectItemDetailsView { get; set; }

        /// <summary>
        /// Read under _vmLock because Dispose clears the place fields under that lock. The result
        /// is null when My Computer is hidden or after Dispose.
        /// </summary>
        public MyComputerVM? MyComputerVM
        {
            get
            {
                lock (_vmLock)
                {
                    return _myComputerVM;
                }
            }
        }

        public ProjectVM? RootProjectVM
        {
            get
            {
                lock (_vmLock)
                {
                    return _projectPlaceVM;
                }
            }
        }

        private void Register()
        {
            ItemCacheFactory.Current.Register(this);
        }

        /// <summary>
        /// Leaves the cache's client list so no further events arrive. The map and the places are
        /// left as they are.
        /// </summary>
        internal void UnRegister()
        {
            ItemCacheFactory.Current.UnRegister(this);

            lock (_mapLock)
            {
                GraphItem[] keys = _viewModelsMap.Keys.ToArray();
            }
        }

        internal bool Exists(GraphItem graphItem)
        {
            lock (_mapLock)
            {
                return _viewModelsMap.ContainsKey(graphItem);
            }
        }

        /// <summary>
        /// Searches only the pane's current root and its direct children, comparing display names
        /// case-insensitively in the current culture. A root whose children are not loaded yet (it
        /// still holds the dummy child) yields null. For example, with current root "Folders"
        /// holding "Data" and "Maps", the name "maps" returns the "Maps" child.
        /// </summary>
        internal ItemBaseVM? FindByDisplayName(string name)
        {
            if (_viewModel == null) return null;

            ItemBaseVM currentRoot = _viewModel.CurrentRoot;
            if (currentRoot == null) return null;

            // if we are already on the item, return
            if (String.Compare(currentRoot.DisplayName, name, StringComparison.CurrentCultureIgnoreCase) == 0)
                return currentRoot;

            if (currentRoot.HasDummyChild) return null;

            // loop through each child of the current root
            foreach (ItemBaseVM child in currentRoot.Children)
            {
                if (String.Compare(child.DisplayName, name, StringComparison.CurrentCultureIgnoreCase) == 0)
                    return child;
            }

            return null;
        }

        internal ItemBaseVM? FindItem(string inPath)
        {
            if (inPath == null) return null;

            // Fixed place ids resolve straight to the place fields. Any other string is treated as
            // a path.
            if (inPath == SEARCH_SECTION_PROJECT)
                return RootProjectVM;

            if (inPath == BROWSE_SECTION_MyComputer)
                return MyComputerVM;

            if (inPath == BROWSE_SECTION_FAVORITES)
                return _favoritesPlaceVM;

            if (inPath == BROWSE_SECTION_FAVORITESROOT)
                return _favoritesRootPlaceVM;

            if (inPath == BROWSE_SECTION_SYSTEMFAVORITES)
                return _systemFavoritesPlaceVM;

            lock (_mapLock)
            {
                if (_viewModelsMap == null || _viewModelsMap.Count == 0) return null;

                // Linear scan of the map. Shell items and entries with an empty path are skipped,
                // and trailing backslashes are trimmed on both sides before a case-insensitive
                // compare. For example, "C:\Data\" matches an item whose path is "c:\data". The
                // first match in the dictionary's enumeration order is returned.
                foreach (KeyValuePair<GraphItem, ItemBaseVM> kvp in _viewModelsMap)
                {
                    if (!String.IsNullOrEmpty(kvp.Key.CacheItem.Path)
                        && !(kvp.Key.CacheItem is ShellItem)
                        && String.Compare(kvp.Key.CacheItem.Path.TrimEnd('\\'), inPath.TrimEnd('\\'), StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return kvp.Value;
                    }
                }
                return null;
            }
        }

        internal ItemBaseVM? FindItem(GraphItem graphItem)
        {
            lock (_mapLock)
            {
                if (_viewModelsMap == null) return null;
                if (_viewModelsMap.ContainsKey(graphItem))
                {
                    return _viewModelsMap[graphItem];
                }
            }
            return null;
        }

        /// <summary>
        /// With overwrite false, a second registration of the same GraphItem is ignored and the
        /// first view model stays mapped. With overwrite true, the new view model replaces it.
        /// After Dispose the call does nothing.
        /// </summary>
        internal void AddToList(GraphItem graphItem, ItemBaseVM itemVM, bool overwrite = false)
        {
            lock (_mapLock)
            {
                if (_viewModelsMap == null)
                    return;

                if (!_viewModelsMap.ContainsKey(graphItem))
                    _viewModelsMap.Add(graphItem, itemVM);
                else if (overwrite)
                    _viewModelsMap[graphItem] = itemVM;
            }
        }

        /// <summary>
        /// Returns an ItemBaseIVM in our current collection whose typeID matches the given ID.
        /// This would include both top-level and child ITEMS in our Children collection.
        /// </summary>
        /// <param name="itemTypeID"></param>
        /// <returns></returns>
        internal ItemBaseVM? GetVM(string itemTypeID, ItemBaseVM parentVM = null)
        {
            // Searches only one level: the root's Children when parentVM is null, otherwise
            // parentVM's Children. The first child whose ItemTypeID equals the argument is
            // returned, and an unmatched id gives null.
            lock (_vmLock)
            {
                ObservableCollection<TreeViewItemViewModel>? children = null;
                if (parentVM == null)
                {
                    children = _children;
                }
                else
                {
                    children = parentVM.Children;
                }

                if (children == null) return null;

                foreach (ItemBaseVM vm in children)
                {
                    if (itemTypeID == vm.ItemTypeID)
                        return vm;
                }

                // fallback in case we have just 1 page of top-level vm's
                return children.FirstOrDefault(x => (x as ItemBaseVM).ItemTypeID == itemTypeID) as ItemBaseVM;
            }
        }

        /// <summary>
        /// Set true by Initialize whenever a filter is present; RefilterItem only removes items
        /// when this is set.
        /// </summary>
        internal bool IsFiltering { get; set; }

        #region Events
        #region Item Events

        /// <summary>
        /// Applies new child GraphItems under a mapped parent. Files-mode additions are ignored
        /// unless the owner is a browse dialog, and style and map items are skipped in the project
        /// dock pane. A parent that was never initialized only refreshes its visibility. Otherwise
        /// the children view models are created at insertIndex and the owner is notified.
        /// </summary>
        public void OnItemsAdded(GraphItem parent, GraphItem[] children, int insertIndex = -1, bool bBrowsingFilesMode = false)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                // The null-conditional covers a map already cleared by Dispose; itemVM then stays
                // null and the method returns.
                _viewModelsMap?.TryGetValue(parent, out itemVM);
            }

            if (itemVM == null)
            {
                return;
            }

            ContentRootVM crvm = RootVM as ContentRootVM;

            if (bBrowsingFilesMode && !(crvm?.MainVM is BrowseDialogVM))
            {
                return;
            }

            itemVM.HasUpdated = true;

            // In the project dock pane, children of styles and maps are not built from cache
            // additions.
            if (MainVM is ProjectDockPaneVM)
            {
                if (itemVM.ItemTypeID == "core_style"
                    || itemVM.ItemTypeID == "personal_style"
                    || itemVM.ItemTypeID == "web_style"
                    || itemVM.ItemTypeID == "file_stylx"
                    || itemVM.ItemTypeID == "cim_map_map"
                    || itemVM.ItemTypeID == "cim_map_scene"
                    || itemVM.ItemTypeID == "cim_map_globe"
                    || itemVM.ItemTypeID == "cim_map_networkDiagram"
                    || itemVM.ItemTypeID == "cim_map_linkChart")
                    return;
            }

            itemVM.NotifyVisibility();

            // A node that has never been built out gets its children when it is first expanded, so
            // only its visibility is updated here.
            if (itemVM._initialized == false)
                return;

            if (children != null && children.Count() > 0)
            {
                itemVM.CreateChildrenVM(children, insertIndex);
            }
            else if (itemVM.HasDummyChild)
            {
                itemVM.ClearChildren();
            }

            if (_viewModel != null)
                _viewModel.OnItemsAdded();
        }

        /// <summary>
        /// Walks up from the current root until it reaches a project-item container, and reports
        /// whether itemVM lies on that path. A null _viewModel yields false.
        /// </summary>
        private bool IsAncestor(ItemBaseVM itemVM)
        {
            ItemBaseVM vm = _viewModel?.CurrentRoot;
            // The container that ends the walk is not compared itself, so passing that container,
            // or any node above it, yields false.
            while (vm != null && !(vm is IProjectItemContainer))
            {
                if (vm == itemVM)
                    return true;
                vm = vm.Parent as ItemBaseVM;
            }
            return false;
        }

        /// <summary>
        /// Handles a parent whose children the cache discarded. Mapped descendants are dropped from
        /// the map, the node's children are cleared, and the node is marked initialized so later
        /// OnItemsAdded calls build its children instead of stopping at the initialized check.
        /// </summary>
        public void OnChildrenCleared(GraphItem parent)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(parent, out itemVM);
            }

            if (itemVM == null)
                return;

            if (itemVM.GraphItem.BrowsingFilesMode && !(MainVM is BrowseDialogVM))
            {
                return;
            }

            // Descendants are unmapped only when the GraphItem is loaded or still reports
            // children. In other cases only the view model's children are cleared.
            if (parent.IsLoaded || parent.ChildrenCount > 0)
            {
                RemoveChildrenVM(itemVM);
            }

            itemVM.ClearChildren();
            itemVM._initialized = true;
            itemVM.NotifyVisibility();

            itemVM.UpdateBreadCrumbItems();
        }

        /// <summary>
        /// Removes ItemBaseVM's and their children from our static, top-level _viewModelsMap.
        /// </summary>
        /// <param name="parentVM"></param>
        private void RemoveChildrenVM(ItemBaseVM parentVM)
        {
            // Depth-first: each descendant is emptied and unmapped after its own subtree. parentVM
            // itself stays in the map. The lock is taken per removal, not around the whole walk.
            TreeViewItemViewModel[] children = parentVM.GetChildren();

            if (children != null)
            {
                foreach (ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel child in children)
                {
                    ItemBaseVM vm = child as ItemBaseVM;
                    if (vm != null)
                    {
                        // recurse
                        RemoveChildrenVM(vm);
                        //cleanup
                        vm.ClearChildren();
                        lock (_mapLock)
                        {
                            _viewModelsMap.Remove(vm.GraphItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a node's children from the children its GraphItem already holds, then clears
        /// the partial-load flag. It is skipped for null or uninitialized nodes and for nodes whose
        /// GraphItem has no parent.
        /// </summary>
        internal void UpdateItemChildren(ItemBaseVM vm)
        {
            if (vm == null || !vm.IsInitialized || vm.GraphItem == null || vm.GraphItem.Parent == null)
                return;

            vm.ClearChildren();
            GraphItem[] children = vm.GraphItem.GetExistingChildren();
            if (children != null)
                if (vm is OnlineItemVM olItem)
                    olItem.CreateChildrenVM(children);
                else
                    vm.CreateChildrenVM(children);
            vm.IsPartiallyLoaded = false;
        }

        /// <summary>
        /// Replaces a node's children with the refreshed set. Nodes that were never expanded are
        /// skipped, because they will load fresh anyway. A null _viewModel is
        /// tolerated.
        /// </summary>
        public void OnChildrenRefreshed(GraphItem parent, GraphItem[] children)
        {
            ItemBaseVM itemVM = null;
            var myRoot = _viewModel?.CurrentRoot;

            lock (_mapLock)
            {
                _viewModelsMap?.TryGetValue(parent, out itemVM);
            }

            if (itemVM == null)
            {
                return;
            }

            // check if we've touched this item to build out it's children so we don't need to refresh it
            if (!itemVM.IsInitialized)
                return;

            if (MainVM is ProjectDockPaneVM)
            {
                if (itemVM.ItemTypeID == "core_style"
                    || itemVM.ItemTypeID == "personal_style"
                    || itemVM.ItemTypeID == "web_style"
                    || itemVM.ItemTypeID == "file_stylx"
                    || itemVM.ItemTypeID == "cim_map_map"
                    || itemVM.ItemTypeID == "cim_map_scene"
                    || itemVM.ItemTypeID == "cim_map_globe"
                    || itemVM.ItemTypeID == "cim_map_networkDiagram"
                    || itemVM.ItemTypeID == "cim_map_linkChart")
                    return;
            }

            // This is computed before the rebuild. When the refreshed node is the current root or
            // lies on its path, selection is issued again at the end.
            bool isAncestor = IsAncestor(itemVM);
            itemVM.IsLoading = true;  // show busy cursor on updateitemsview

            bool expanded = itemVM.IsExpanded;

            // The cache's current children are unmapped first. Because AddToList keeps existing
            // entries, stale view models would otherwise stay mapped in place of the ones
            // CreateChildrenVM is about to register.
            GraphItem[] children2 = parent.GetExistingChildren();

            if (children2 != null)
            {
                // clear mapVM for items being updated
                lock (_mapLock)
                {
                    foreach (GraphItem gi in children2)
                    {
                        _viewModelsMap.Remove(gi);
                    }
                }
            }

            itemVM.ClearChildren();

            // New children come from the children argument, while the unmapping above used the
            // GraphItem's existing children.
            if (itemVM is OnlineItemVM olItem)
                olItem.CreateChildrenVM(children);
            else
                itemVM.CreateChildrenVM(children);  // create new children

            // My-content and portal folder nodes keep their creation order; every other node is
            // sorted.
            if (itemVM.ItemTypeID != BROWSER_ONLINE_MYCONTENT && itemVM.ItemTypeID != "portal_folder")
                itemVM.SortChildren(itemVM.Children);

            // Expansion state captured before ClearChildren is restored so the refresh does not
            // collapse the node.
            itemVM.IsExpanded = expanded;
            itemVM.IsLoading = false;

            itemVM.NotifyVisibility();

            itemVM.UpdateBreadCrumbItems();

            _viewModel?.OnItemsRefreshed();

            if (isAncestor)
            {
                // update selection
                if (_viewModel is IProjectWindow pane)
                {
                    // For a stylx file under a project container, the container's cache item is
                    // passed as well when the current root is selected again.
                    if (itemVM.ItemTypeID == "file_stylx")
                    {
                        if (itemVM.Parent is ItemBaseVM parentVM)
                        {
                            if (parentVM.IsProjectContainer && parentVM.GraphItem != null)
                            {
                                pane.SelectItemAsync(_viewModel.CurrentRoot.GraphItem.CacheItem, false, true, parentVM.GraphItem.CacheItem);
                                return;
                            }
                        }
                    }
                    pane.SelectItemAsync(_viewModel.CurrentRoot.GraphItem.CacheItem, false, true);
                }
            }
        }

        /// <summary>
        /// Static and set elsewhere. OnItemsRemoved compares it with this instance to decide
        /// whether a Living Atlas root should react to removals.
        /// </summary>
        internal static ContentRootVM ActiveRoot { get; set; }

        /// <summary>
        /// Walks up from itemVM and stops before any IProjectItemContainer. On a match, parentVM is
        /// the parent of the matched node, which is the place to navigate to. For example, with
        /// current root C under B under A, gi = B gives parentVM = A, and gi = C gives B. The
        /// parent test runs before the loop's container check, so a container that is the direct
        /// parent can still match.
        /// </summary>
        private bool IsSelfOrAncestorOfCurrentRoot(GraphItem gi, ItemBaseVM itemVM, out ItemBaseVM parentVM)
        {
            parentVM = null;
            if (gi == null || itemVM == null)
                return false;

            while (itemVM != null && !(itemVM is IProjectItemContainer))
            {
                if (itemVM.GraphItem == gi)
                {
                    parentVM = itemVM.Parent as ItemBaseVM;
                    return true;
                }

                ItemBaseVM vm = itemVM.Parent as ItemBaseVM; //for the select.
                if (gi == vm?.GraphItem)
                {
                    parentVM = vm.Parent as ItemBaseVM;
                    return true;
                }

                itemVM = vm;
            }

            return false;
        }

        /// <summary>
        /// The first removed GraphItem found on the current root's path decides the result and
        /// supplies the node to navigate to.
        /// </summary>
        private bool IsCurrentRootChildOfRemovedItems(GraphItem[] children, out ItemBaseVM parentVM)
        {
            parentVM = null;
            bool isAncestor = false;
            if (_viewModel == null)
                return isAncestor;

            foreach (GraphItem gi in children)
            {
                if (IsSelfOrAncestorOfCurrentRoot(gi, _viewModel.CurrentRoot, out parentVM))
                {
                    return true;
                }
            }
            return isAncestor;
        }

        /// <summary>
        /// Removes the view models for the removed GraphItems. If the pane's current root or one of
        /// its ancestors was among them, the pane is sent to the removed node's parent. The owner
        /// is then told about the removal.
        /// </summary>
        public void OnItemsRemoved(GraphItem[] children)
        {
            if (MainVM?.CurrentRoot == null)
                return;

            // For browse dialog, when branch toggling from groups to new/folder, this can remove(by in child) the chidren of new/folder when some chields are in the groups list.
            if (MainVM.CurrentRoot.ItemTypeID == BROWSER_ONLINE_LIVINGATLAS && ActiveRoot != this)
                return;

            RemoveItems(children, true);

            if (_viewModel != null)
            {
                ItemBaseVM newRootVM;
                // This check walks view-model Parent links rather than the map, so it still works
                // after RemoveItems has unmapped the removed items.
                if (IsCurrentRootChildOfRemovedItems(children, out newRootVM))
                {
                    if (newRootVM != null)
                    {
                        // Navigation is started without awaiting it, so the owner's OnItemsRemoved
                        // below runs before the new root is necessarily set.
                        Util.NonAwaitCall(() => _viewModel.SetCurrentRootAsync(newRootVM));
                    }
                }

                _viewModel.OnItemsRemoved(children);
            }
        }

        /// <summary>
        /// The persistence, default, cut, rename-clear, reload and image handlers below share one
        /// pattern. Each reads the map under _mapLock, then updates the view model outside the
        /// lock, and does nothing for unmapped items.
        /// </summary>
        public void OnItemPersisted(GraphItem item)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.UpdatePersistence();
            }
        }

        public void OnItemDefaulted(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.UpdateDefault();
            }
        }

        /// <summary>
        /// Marks the view model invalid and collapses it. In a project pane, when the invalid item
        /// is the current root or one of its ancestors, the pane moves to that item's parent and
        /// later selects the invalid item. Otherwise only the current root's breadcrumbs are
        /// refreshed.
        /// </summary>
        public void OnItemNowInvalid(GraphItem item)
        {
            ItemBaseVM vm = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out vm);
            }

            if (vm == null) return;

            vm.UpdateInvalidState();

            if (vm.IsExpanded)
                vm.IsExpanded = false;

            var paneVM = MainVM;
            if (paneVM is ProjectPaneVM pp)
            {
                var parent = GetParentItem(pp, vm);
                if (parent != null)
                {
                    pp.CurrentRoot = parent;
                    parent.UpdateBreadCrumbItems();
                    // Activation and selection are queued on the UI dispatcher, so they run after
                    // the current root change above.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                        {
                            pp.Activate();
                            pp.ClearSelection();
                            pp.SelectedItem = vm;
                        }));
                }
                else
                {
                    var cpp = pp.CurrentRoot;
                    cpp?.UpdateBreadCrumbItems();
                }
            }           
        }

        /// <summary>
        /// If itemVM is the current root, its parent is returned. If it is an ancestor of the
        /// current root, its parent is returned as well. Otherwise the result is null.
        /// </summary>
        private ItemBaseVM GetParentItem(ProjectPaneVM paneVM, ItemBaseVM itemVM)
        {
            if (paneVM.CurrentRoot == itemVM)
                return paneVM.CurrentRoot.Parent as ItemBaseVM;
            var cp = paneVM.CurrentRoot.Parent as ItemBaseVM;
            // Example: with current root D whose parents are C, B and A, an itemVM of B returns A;
            // an itemVM not on that chain returns null.
            while (cp != null)
            {
                if (cp == itemVM)
                    return cp.Parent as ItemBaseVM;
                cp = cp.Parent as ItemBaseVM;
            }

            return null;
        }

        /// <summary>
        /// Ends the loading state. A node still marked partially loaded is rebuilt from the
        /// GraphItem's existing children. The node is then sorted unless it is my-content or a
        /// portal folder, and the owner is notified.
        /// </summary>
        public void OnItemPartiallyLoaded(GraphItem item)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }
            if (itemVM != null)
            {
                itemVM.IsLoading = false;
                itemVM.UpdateBreadCrumbItems();

                if (itemVM.IsPartiallyLoaded)
                {
                    UpdateItemChildren(itemVM);
                }
                if (itemVM.ItemTypeID != BROWSER_ONLINE_MYCONTENT && itemVM.ItemTypeID != "portal_folder")
                    itemVM.SortChildren(itemVM.Children);

                MainVM?.OnItemsPartiallyLoaded();
            }
        }

        public void OnItemLoaded(GraphItem item, bool sortOnly)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.IsIdentifying = false;
                // With UseDragnet, a general folder is sorted only on a sort-only call. Otherwise
                // sorting skips online places and items, my-content, portal folders and groups,
                // well-known folders and raster files.
                if(CoreModule.UseDragnet && itemVM.ItemTypeID == "folder_general")
                {
                    if (sortOnly)
                        itemVM.SortChildren(itemVM.Children);
                }
                else if ((itemVM is not OnlineVM) && (itemVM is not OnlineItemVM) && (itemVM.ItemTypeID != BROWSER_ONLINE_MYCONTENT && itemVM.ItemTypeID != "portal_folder" && itemVM.ItemTypeID != "portal_group" && itemVM.ItemTypeID != "folder_wellknown") && itemVM.ItemTypeID != "raster_file_general")
                    itemVM.SortChildren(itemVM.Children);

                if (!sortOnly)  // this was probably a reload, don't cache image when it's sort only, this can happen when you reload a project
                    MainVM?.OnItemsLoaded();
            }
        }

        private void UpdateParentBreadCrumbItems(GraphItem graphItem)
        {
            // Walks up the GraphItem parents until one has a view model. For example, a removed D
            // whose nearest mapped ancestor is C refreshes C's breadcrumbs and visibility, and
            // then those of C's parent view model.
            ItemBaseVM vm = null;
            while (vm == null && graphItem != null)
            {
                lock (_mapLock)
                {
                    _viewModelsMap.TryGetValue(graphItem, out vm);
                    if (vm != null)
                        break;

                    graphItem = graphItem.Parent;
                }
            }

            if (vm != null)
            {
                vm.UpdateBreadCrumbItems();
                vm.NotifyVisibility();

                ItemBaseVM parentVM = vm.Parent as ItemBaseVM;
                if (parentVM != null)
                {
                    parentVM.UpdateBreadCrumbItems();
                    parentVM.NotifyVisibility();
                }
            }
        }

        /// <summary>
        /// Each GraphItem is unmapped whether or not a view model exists. With updateSearch, the
        /// matching view model is also taken out of its parent, out of search results when the
        /// current root is showing them, and breadcrumbs are refreshed.
        /// </summary>
        internal void RemoveItems(GraphItem[] children, bool updateSearch = false)
        {
            // This null test runs without the lock, and the map is read again under the lock
            // inside the loop.
            if (children == null || _viewModelsMap == null) return;

            foreach (GraphItem gi in children)
            {
                ItemBaseVM vm = null;
                lock(_mapLock)
                {
                    _viewModelsMap.TryGetValue(gi, out vm);
                    _viewModelsMap.Remove(gi);
                }

                if (updateSearch)
                {
                    ItemBaseVM parentVM;
                    // An online item may be shown in the current root by another instance with the same guid.
                    if (vm == null && gi.CacheItem is OnlineItem)
                    {
                        // The loop does not stop at the first hit, so the last child with the same
                        // Guid is the one removed.
                        foreach (ItemBaseVM iv in MainVM.CurrentRoot.Children)
                        {
                            if (iv.GraphItem.CacheItem.Guid == gi.CacheItem.Guid)
                            {
                                vm = iv;
                            }
                        }
                    }
                    // With no view model to remove, only the nearest mapped ancestor's breadcrumbs
                    // and visibility are refreshed.
                    if (vm == null)
                    {
                        UpdateParentBreadCrumbItems(gi);
                    }
                    else
                    {
                        if (MainVM?.CurrentRoot is SearchableItemVM)
                        {
                            if ((MainVM?.CurrentRoot as SearchableItemVM).IsSearchResult && MainVM.CurrentRoot.Children != null)
                            {
                                MainVM?.CurrentRoot?.Children.Remove(vm);
                            }
                        }

                        parentVM = vm.Parent as ItemBaseVM;
                        if (parentVM != null && parentVM.Children != null)
                        {
                            parentVM.Children.Remove(vm);
                            if (parentVM is SearchableItemVM)
                            {
                                (parentVM as SearchableItemVM).RemoveSearchResult(vm);
                            }
                            if (MainVM is ProjectPaneVM || MainVM is BrowseDialogVM)
                            {
                                parentVM.UpdateTOCChildren();
                            }
                            UpdateParentBreadCrumbItems(parentVM.GraphItem);
                            parentVM.NotifyVisibility();
                        }
                    }
                }
            }
        }

        public void OnReload(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.UpdateCommonProperties();
            }
        }

        /// <summary>
        /// Sorts, and when the node is partially loaded, rebuilds it from existing children and
        /// sorts again, because the rebuild replaces the children that were just sorted.
        /// </summary>
        public void OnItemLoaded(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM == null) return;

            if (itemVM.ItemTypeID != BROWSER_ONLINE_MYCONTENT && itemVM.ItemTypeID != "portal_folder")
                itemVM.SortChildren(itemVM.Children);

            if (itemVM.IsPartiallyLoaded)
            {
                UpdateItemChildren(itemVM);
                if (itemVM.ItemTypeID != BROWSER_ONLINE_MYCONTENT && itemVM.ItemTypeID != "portal_folder")
                    itemVM.SortChildren(itemVM.Children);
            }
        }

        /// <summary>
        /// Updates the display type of each mapped item, falling back to the cache item's Type when
        /// DisplayType is null or empty.
        /// </summary>
        public void OnTypeIDChanged(List<GraphItem> items)
        {
            foreach (GraphItem item in items)
            {
                ItemBaseVM itemVM = null;

                lock (_mapLock)
                {
                    _viewModelsMap.TryGetValue(item, out itemVM);
                }

                if (itemVM != null)
                {
                    itemVM.DisplayType = item.CacheItem.DisplayType;

                    if (String.IsNullOrEmpty(itemVM.DisplayType))
                        itemVM.DisplayType = item.CacheItem.Type;
                }
            }
        }

        /// <summary>
        /// Runs only with UseDragnet, for a root owned by a browse dialog that is filtering. An
        /// item whose type id is now in the filter's deny set is taken out of its parent.
        /// </summary>
        private void RefilterItem(ItemBaseVM modifiedItemVM)
        {
            if (!CoreModule.UseDragnet || modifiedItemVM == null || modifiedItemVM.GraphItem == null)
                return;
            var rootVm = RootVM as ContentRootVM;
            if (rootVm == null || rootVm.MainVM == null || !(rootVm.MainVM is BrowseDialogVM))
                return;
            // only refresh ContentRootVM loaded in the browse dialog
            if (rootVm.IsFiltering && ((IInternalBrowseFilter)rootVm.ActiveFilter).DenySet.Contains(modifiedItemVM.ItemTypeID))
                (modifiedItemVM.Parent as ItemBaseVM).RemoveChild(modifiedItemVM);
        }

        /// <summary>
        /// Decision table: a type in the deny set is removed; a container, an empty allow set, or a
        /// type in the allow set is kept; anything else is removed. For example, with AllowSet
        /// {"a"}, a non-container of type "b" is removed. The return value reports whether the item
        /// was removed.
        /// </summary>
        private bool RemoveIncorrectChildren(ItemBaseVM itemBaseVM)
        {
            if (ActiveFilter == null)
                return false;
            GraphItem gi = itemBaseVM.GraphItem;
            bool remove = false;
            if (((IInternalBrowseFilter)ActiveFilter).DenySet.Contains(gi.CacheItem.TypeID))
                remove = true;
            else if ((gi.CacheItem.IsContainer || ((IInternalBrowseFilter)ActiveFilter).AllowSet.Count == 0 || ((IInternalBrowseFilter)ActiveFilter).AllowSet.Contains(gi.CacheItem.TypeID)))
                remove = false;
            else
                remove = true;

            if (remove)
                (itemBaseVM.Parent as ItemBaseVM).RemoveChild(itemBaseVM);

            return remove;
        }

        public void OnTypeIDChanged(GraphItem item)
        {
            ItemBaseVM itemVM1 = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM1);
            }

            // An unmapped item whose parent is mapped gets a view model built under that parent,
            // and the map is read again to pick it up.
            if (itemVM1 == null)
            {
                ItemBaseVM myTmpVM = null;
                lock (_mapLock)
                {
                    _viewModelsMap.TryGetValue(item.Parent, out myTmpVM);
                }

                if (myTmpVM != null)
                {
                    List<GraphItem> gis = new List<GraphItem>() { item };
                    myTmpVM.CreateChildrenVM(gis);
                    // This read is taken under _mapLock, like the other reads of the map.
                    lock (_mapLock)
                    {
                        _viewModelsMap.TryGetValue(item, out itemVM1);
                    }
                }
            }
            
            if (itemVM1 != null)
            {
                var itemVM = itemVM1;
                if (ActiveFilter != null)
                {
                    // A general folder, or an item whose type id changed, is re-checked against
                    // ActiveFilter before the new type is applied. If the check removes it, no
                    // more work is done.
                    if (itemVM.ItemTypeID == "folder_general" || itemVM.ItemTypeID != item.CacheItem.TypeID)
                    {
                        if (RemoveIncorrectChildren(itemVM))
                            return;
                    }
                }
                itemVM.ItemTypeID = item.CacheItem.TypeID;
                itemVM.DisplayType = item.CacheItem.Type;
                // Any type id containing "raster" gets a hyperlink built from the cache item.
                if (itemVM.ItemTypeID.Contains("raster"))
                    itemVM.Hyperlink = ProjectContainerVMHelper.GetHyperLink(item.CacheItem);
                // A node that is no longer a container loses its children. A container with none
                // gets a dummy node, so it shows as expandable and loads on expansion.
                if (!itemVM.GraphItem.CacheItem.IsContainer)
                {
                    itemVM.Children.Clear();
                }
                else if (itemVM.Children.Count == 0)
                {
                    itemVM.AddDummyNode();
                }
                itemVM.NotifyImagesChanged();
                RefilterItem(itemVM);
            }
        }

        public void OnClearRename(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.InEditMode = false;
            }
        }

        /// <summary>
        /// Compares Guids with the current root's children; every child is cast to ItemBaseVM.
        /// </summary>
        private bool FindChild(GraphItem graphItem)
        {
            foreach (var vmChild in MainVM.CurrentRoot.Children)
            {  
                if (((ItemBaseVM)vmChild).GraphItem.CacheItem.Guid == graphItem.CacheItem.Guid)
                    return true;                
            }

            return false;
        }

        public void OnRenamed(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            string oldDisplayName = string.Empty;

            // An online item with no view model but with the same Guid as a child of the current
            // root causes the whole current root to refresh.
            if (itemVM == null && item.CacheItem is OnlineItem && FindChild(item))  // GeoProcessing service made by publish single
            {
                MainVM.CurrentRoot.RefreshAsync();
            }

            if (itemVM != null)
            {
                // Captured before Name and Path change, so the browse dialog receives the name
                // that was shown before the rename.
                oldDisplayName = itemVM.DisplayName;
                itemVM.Name = item.CacheItem.Name;
                itemVM.Path = item.CacheItem.Path;
                itemVM.Hyperlink = ConvertToHyperlink(item.CacheItem);

                ContentRootVM rvm = RootVM as ContentRootVM;

                if (rvm != null && rvm.MainVM is BrowseDialogVM)
                {
                    (rvm.MainVM as BrowseDialogVM).OnItemRenamed(itemVM, oldDisplayName);
                }
                else if (rvm != null && rvm.MainVM is ProjectPaneVM)  // CatalogVM search text of browser is used on browse reload.
                {
                    ProjectPaneVM pp = rvm.MainVM as ProjectPaneVM;
                    if (pp.CurrentRoot == itemVM)
                    {
                        pp.CatalogVM.SearchHint = itemVM.DisplayName;
                    }
                }
            }

            // Favorites are saved whenever the renamed item sits directly in a favorites place,
            // even if it has no view model here.
            if (item.Parent != null && item.Parent.CacheItem is FavoritesPlace)
            {
                FavoritesManager.Current.SaveFavorites();
            }
        }

        public void OnRenamedAlias(GraphItem item)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.Alias = item.CacheItem.Alias;
            }

            if (item.Parent != null && item.Parent.CacheItem is FavoritesPlace)
            {
                // Under a favorites place, the item's children are also cleared after an alias
                // change, before favorites are saved.
                if (itemVM != null)
                    itemVM.ClearChildren();

                FavoritesManager.Current.SaveFavorites();
            }
        }

        public void OnCut(GraphItem item)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.InCutMode = true;
            }
        }

        public void OnClearCutMode(GraphItem item)
        {
            ItemBaseVM itemVM = null;
            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.InCutMode = false;
            }
        }

        /// <summary>
        /// Returns the first mapped view model whose cache item Guid equals id, or null.
        /// </summary>
        private ItemBaseVM FindOnlineItem(string id)
        {
            lock (_mapLock)
            {
                foreach (var vm in _viewModelsMap)
                {
                    if (vm.Key.CacheItem.Guid == id)
                        return vm.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Acts only outside the browse dialog, and only when the pane's current root has the same
        /// Guid as the refreshed item. That mapped view model is then refreshed.
        /// </summary>
        public void OnRefreshPortal(GraphItem refreshedGraphItem)
        {
            if (refreshedGraphItem == null || MainVM is BrowseDialogVM)
                return;

            if (MainVM?.CurrentRoot?.GraphItem == null || MainVM.CurrentRoot.GraphItem.CacheItem.Guid != refreshedGraphItem.CacheItem.Guid)  // online item
                return;

            ItemBaseVM refreshedOVM = FindOnlineItem(refreshedGraphItem.CacheItem.Guid);
            if (refreshedOVM == null)  // null with not my org
                return;

            refreshedOVM.RefreshAsync();
        }

        /// <summary>
        /// Reloads item's children from cache if it is child of our current root. 
        /// if not, it just clears its children
        /// </summary>
        /// <param name="refreshedGraphItem"></param>
        public void OnRefresh(GraphItem refreshedGraphItem)
        {
            if (refreshedGraphItem == null || MainVM is BrowseDialogVM)
            {
                return;
            }

            var pCatalog = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
            // Skipped when there is no active catalog window, or when this root's owner is that
            // window.
            if (pCatalog == null || pCatalog == MainVM as IProjectWindow)
            {
                return;
            }

            if (MainVM?.CurrentRoot == null || MainVM.CurrentRoot.GraphItem == null) return;

            ItemBaseVM refreshedItemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(refreshedGraphItem, out refreshedItemVM);
            }

            if (refreshedItemVM == null)
            {
                return;
            }

            bool isChild = false;
            GraphItem gi = MainVM.CurrentRoot.GraphItem;

            // Refreshing the current root itself is ignored here.
            if (gi == refreshedGraphItem)
            {
                return;
            }

            // The current root's path is saved before gi is reused to walk up the GraphItem
            // parents. isChild becomes true when the refreshed item is an ancestor of the current
            // root.
            String strPath = gi.CacheItem.Path;
            while (gi != null)
            {
                if (gi == refreshedGraphItem)
                {
                    isChild = true;
                    break;
                }
                gi = gi.Parent;
            }

            if (isChild)
            {
                // An online ancestor simply becomes the new current root.
                if (refreshedItemVM is OnlineItemVM)
                {
                    MainVM.SetCurrentRootAsync(refreshedItemVM);
                    return;
                }
                else
                {
                    if (refreshedGraphItem.BrowsingFilesMode)
                        MainVM.SetCurrentRootAsync(refreshedItemVM.Parent as ItemBaseVM);

                    // The ancestor's descendants are unmapped and the node is reset. In files mode
                    // the pane has already moved to the ancestor's parent, and the method stops
                    // there.
                    RemoveChildrenVM(refreshedItemVM);
                    refreshedItemVM.Reset();

                    if (refreshedGraphItem.BrowsingFilesMode)
                    {
                        return;
                    }

                    // Rebuilds the trail of view models down to the saved path and then sets its
                    // last element as current root. For example, with current root "C:\A\B" and
                    // "C:\A" refreshed, the trail is rebuilt so B becomes root again. If no list
                    // comes back, the pane selects or roots at the refreshed item instead.
                    Task<IList> convertTask = ConvertItemHelper.CreateTrailAsync(this, strPath);

                    convertTask.ContinueWith(r =>
                    {
                        var list = convertTask.Result as List<ItemBaseVM>;
                        if (list != null)
                        {
                            ItemBaseVM last = list.Last();
                            MainVM.SetCurrentRootAsync(last, true);
                        }
                        else
                        {
                            if (MainVM is ProjectDockPaneVM)
                            {
                                (MainVM as ProjectDockPaneVM).SelectItemAsync(refreshedItemVM.GraphItem.CacheItem, true);
                            }
                            else
                            {
                                MainVM.SetCurrentRootAsync(refreshedItemVM, true);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Resets the mapped view model. If it is the pane's current root, the pane moves up to its
        /// parent.
        /// </summary>
        public void OnReset(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.Reset();

                if (MainVM?.CurrentRoot == itemVM)
                {
                    MainVM.SetCurrentRootAsync(itemVM.Parent as ItemBaseVM, true);
                }
            }
        }

        public void OnImageUpdated(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                itemVM.NotifyImagesChanged();
            }
        }

        public void OnItemInfoUpdated(GraphItem item)
        {
            ItemBaseVM itemVM = null;

            lock (_mapLock)
            {
                _viewModelsMap.TryGetValue(item, out itemVM);
            }

            if (itemVM != null)
            {
                IItemInternal gItem = item.CacheItem;
                // A thumbnail path is preferred and loaded asynchronously. Otherwise an existing
                // thumbnail source is used directly. The text fields are copied either way.
                if (!String.IsNullOrEmpty(item.CacheItem.ItemInfoValue.thumbnailPath))
                {
                    UpdateThumbnailImageAsync(item.CacheItem.ItemInfoValue.thumbnailPath, item, itemVM);
                }
                else if (gItem.ThumbnailSource != null)
                {
                    itemVM.ItemImageThumbnail = gItem.ThumbnailSource;
                    itemVM.NotifyImagesChanged();
                }
                itemVM.Tags = item.CacheItem.ItemInfoValue.tags;
                itemVM.Description = item.CacheItem.ItemInfoValue.description;
                itemVM.Summary = item.CacheItem.ItemInfoValue.snippet;
                itemVM.Credits = item.CacheItem.ItemInfoValue.credits;
                // don't really use locale or UTC.
                itemVM.DataLastModifiedTime = Util.GetFormattedDateModifiedTime(item.CacheItem.ItemInfoValue);
            }
        }
        #endregion
        #endregion

        #region Filtering

        /// <summary>
        /// Set by the constructors and read by Initialize; filtering of individual items in
        /// RemoveIncorrectChildren and RefilterItem uses ActiveFilter instead.
        /// </summary>
        internal BrowseProjectFilter? BrowseFilter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Set elsewhere. While it is null, RemoveIncorrectChildren removes nothing.
        /// </summary>
        public BrowseProjectFilter? ActiveFilter { get; set; }

        #endregion

        internal Stack BackStack
        {
            get
            {
                return _backwardStack;
            }
        }
        internal Stack ForwardStack
        {
            get
            {
                return _forwardStack;
            }
        }
    }
}
