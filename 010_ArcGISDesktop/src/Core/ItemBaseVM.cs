/*
 * Backs one node of the catalog and browse trees: it wraps a GraphItem whose CacheItem holds the
 * item data, builds child view models from that graph, and exposes names, paths, images, details,
 * menus and find-more state for binding. Loading runs from InitializeAsync or LoadChildrenAsync
 * into GetChildrenAsync, which either reads graph children that are already loaded or asks the
 * graph to initialize. New children pass through CreateChildrenVM and AddChildrenVMs, which filter
 * them, reuse or create view models, then rebuild the TOC list and sort. _children is guarded by
 * _vmLock and bound across threads through the binding helper, while TOCChildren is a filtered
 * copy rebuilt under _vmTOCLock. Much behaviour branches on which main view model the
 * ContentRootVM in RootVM holds: the project pane, the project dock pane or the browse dialog.
 */
using ArcGIS.Desktop.Internal.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core {
	internal class ItemBaseVM : TreeViewItemViewModel, IItemBaseVMInternal {
		/// <summary>
		/// Used to synchronize displayed project items across UI
		/// </summary>
		private readonly CollectionBindingHelper _bindingHelper = new CollectionBindingHelper();

		/// <summary>
		/// Used to sync threading access to the _children collections
		/// </summary>
		protected internal object _vmLock = new object();

		/// <summary>
		/// Semaphore used to sync threading access to the _tocChildren collections
		/// </summary>
		protected internal object _vmTOCLock = new object();
		/// <summary>
		/// Set to true by GetChildrenAsync before loading starts and cleared only by Reset, so
		/// InitializeAsync does not start a second load, even when the first one failed.
		/// </summary>
		internal bool _initialized;
		private bool _isEnabled = true;
		/// <summary>
		/// Set only inside GetLocalItemThumbnailURL once a search index path is found, so GetImage
		/// asks the local index for a thumbnail at most once per item after that point.
		/// </summary>
		private bool _thumbnailRetrievedOnce = false;
		private bool _showFindMore;
		private bool _showShowAll;
		/// <summary>
		/// Filled lazily by Progress from the cache item; it stays null, and is looked up again on
		/// each read, while the cache item is missing or is not an IProgressItem.
		/// </summary>
		private IProgressData _progress = null;
		/// <summary>
		/// Static, so one index reader is created on first use and shared by every ItemBaseVM.
		/// </summary>
		private static ESRI.ArcGIS.Internal.ItemIndex.ItemIndexReader _indexReader;
		private SelectionMode _selectionMode = SelectionMode.Extended;
		/// <summary>
		/// Static and overwritten by every constructor call, so it holds the most recently
		/// constructed instance of any node, and that is what Current returns.
		/// </summary>
		private static TreeViewItemViewModel _this;

		/// <summary>
		/// Exclamation icon looked up from the framework window's resources at construction; it is
		/// null when there is no current window or the resource is missing.
		/// </summary>
		private System.Windows.Media.ImageSource _defaultInvalidImageSource;
		/// <summary>
		/// Should not even be using include flag but is being done in this manner to minimize refactoring
		/// </summary>
		private List<TreeViewItemViewModel> _tocChildren;
		/// <summary>
		/// Plain flag for bindings; nothing in this class reads it.
		/// </summary>
		private bool _isInView;
		/// <summary>
		/// Cached breadcrumb list: it is built on first read of BreadCrumbItems and replaced by
		/// UpdateBreadCrumbItems.
		/// </summary>
		private IEnumerable<TreeViewItemViewModel> _crumbItems;
		/// <summary>
		/// Mirrored into GraphItem.BrowsingFilesMode by the BrowsingFilesMode setter;
		/// GetChildrenAsync and RefreshAsync read both copies to decide how to load.
		/// </summary>
		private bool _isBrowsingFilesMode = false;
		/// <summary>
		/// Set by the Filter setter and by AddChildrenVMs to the root's active filter;
		/// GetChildrenAsync passes it to the graph when browsing files.
		/// </summary>
		private BrowseProjectFilter _itemFilter;

		public IProgressData Progress {
			get {
				// The lookup repeats on every read until a progress object has been found, because
				// a null result is not cached.
				if (_progress == null) {
					var item = GraphItem?.CacheItem;
					if (item == null)
						return null;
					if (item is IProgressItem) _progress = ((IProgressItem)item).Progress;
				}

				return _progress;
			}
		}
		/// <summary>
		/// Chains to the main constructor with a null root, then makes sure a children collection
		/// exists, because the base class may leave _children null, and enables cross-thread
		/// binding on it before any children arrive.
		/// </summary>
		public ItemBaseVM(bool delayLoadingChildren = true, ItemBaseVM parent = null) : this(parent, null, delayLoadingChildren) {
			if (_children == null)
				_children = new AddRangeObservableCollection<TreeViewItemViewModel>();
			SynchronizeChildren();

			_defaultInvalidImageSource = ((System.Windows.FrameworkElement)FrameworkWindow.Current)?.FindResource("GenericExclamation16") as System.Windows.Media.ImageSource;
		}

		/// <summary>
		/// RootVM is inherited from the parent so every node in a tree shares one root; a node
		/// without a parent keeps RootVM null until someone sets it.
		/// </summary>
		public ItemBaseVM(ItemBaseVM parent, ITreeViewRootNode root = null, bool lazyLoading = true, bool isContainer = true) : base(root, parent, lazyLoading) {
			Parent = parent;
			_this = this;
			if (parent != null)
				RootVM = parent.RootVM;

			// Nodes shown in the project dock pane take that pane's current view model as their
			// tree root.
			if (RootVM is ContentRootVM vm && vm.MainVM is ProjectDockPaneVM)
                Root = ProjectDockPaneVM.Current;

            _defaultInvalidImageSource = ((System.Windows.FrameworkElement)FrameworkWindow.Current)?.FindResource("GenericExclamation16") as System.Windows.Media.ImageSource;
		}

		private TreeViewItemViewModel Current {
			get { return _this; }
		}

		/// <summary>
		/// Built on first read; afterwards it only changes when UpdateTOCChildren runs, which
		/// ClearChildren, AddChildrenVMs, SortChildren and GetChildrenAsync call.
		/// </summary>
		public List<TreeViewItemViewModel> TOCChildren {
			get {
				if (_tocChildren == null) {
					UpdateTOCChildren();
				}
				return _tocChildren;
			}
		}
		/// <summary>
		/// Used to indicate whether the background task found additional results after loading from the cache.
		/// This is used to stop processing UI on the item view model after it has been removed from the tree view.
		/// </summary>
		internal bool HasUpdated {
			get;
			set;
		}
		internal bool IsInitialized {
			get { return _initialized; }
		}
		/// <summary>
		/// Returns the node to its unexpanded state so the next expansion loads again: children are
		/// cleared and replaced by the dummy node, and IsInitialized is raised so bindings see the
		/// change. Root nodes other than OnlineItemVM keep their children and only drop the loading
		/// and identifying flags.
		/// </summary>
		internal void Reset() {
			// Reset the ProjectItemContainer, we don't do this for RootVM (except for OnlineItemVM that needs to reload)
			// to prevent the project from saving itself. Project is saved when it is expanded/collapsed.
			if (!(this is IRootVM) || this is OnlineItemVM) {
				_initialized = false;
				ClearChildren();
				base.AddDummyNode();
				IsLoading = false;
				IsExpanded = false;
				IsIdentifying = false;
				NotifyPropertyChanged(() => IsInitialized);
			}
			else {
				IsIdentifying = false;
				IsLoading = false;
			}
		}
		/// <summary>
		/// Unlike Reset it also empties the cache item's children and marks the graph item
		/// unloaded, so the next load goes back to the source instead of reusing graph children;
		/// the refresh notice is sent last, after the view model has been reset.
		/// </summary>
		internal void ResetAsync() {
			this.GraphItem.CacheItem.ClearChildren();
			this.GraphItem.IsLoaded = false;
			Reset();


			ItemCacheFactory.Current.NotifyItemsRefresh(GraphItem);
		}
		/// <summary>
		/// Registers _children with _vmLock for cross-thread binding; call it again whenever
		/// _children is replaced by a new collection.
		/// </summary>
		internal void SynchronizeChildren() {
			_bindingHelper.EnableCollectionSynchronization(_children, _vmLock);
		}

		internal void UpdatePersistence() {
			NotifyPropertyChanged(() => IsPersistFavorite);
		}

		internal void UpdateDefault() {
			NotifyPropertyChanged(() => IsDefault);
		}
		internal void UpdateInvalidState() {
			NotifyPropertyChanged(() => IsInvalid);
		}

		/// <summary>
		/// Ensure that the item is loaded. Virtual item container goes through the model.
		/// CI folders have special handling and do not need to go through the model.
		/// </summary>
		public async override Task EnsureLoaded()
		{
			// OnExpanded lets the cache item check its source first; when that marks the item
			// invalid, the children are cleared and the base load is skipped, so an invalid
			// container shows no children.
			if (GraphItem != null && GraphItem.CacheItem != null) {
				bool bResults = await GraphItem.CacheItem.OnExpanded();
				if (GraphItem.CacheItem.IsInvalid) {
					ClearChildren();
					return;
				}
			}
			await base.EnsureLoaded();
		}

		protected override void ItemSelected() {
			if (RootVM is ContentRootVM vm &&
			    vm.MainVM is ProjectDockPaneVM) {
				// In the project dock pane these style and map types only get the base selection
				// handling; every other case also tells the model that it was selected.
				if (ItemTypeID == "core_style" ||
				    ItemTypeID == "personal_style" ||
				    ItemTypeID == "web_style" ||
				    ItemTypeID == "file_stylx" ||
				    ItemTypeID == "cim_map_map" ||
				    ItemTypeID == "cim_map_scene" ||
				    ItemTypeID == "cim_map_globe" ||
				    ItemTypeID == "cim_map_networkDiagram" ||
				    ItemTypeID == "cim_map_linkChart")
				{
					base.ItemSelected();
					return;
				}
			}
			
			if (Model is IProjectItemSelected) (Model as IProjectItemSelected)?.Selected();
			base.ItemSelected();
		}

		protected override void ItemUnSelected() {
			if (RootVM is ContentRootVM vm &&
			    vm.MainVM is ProjectDockPaneVM) {
				// Mirrors ItemSelected: the same style and map types in the project dock pane skip
				// the model's Unselected call.
				if (ItemTypeID == "core_style" ||
				    ItemTypeID == "personal_style" ||
				    ItemTypeID == "web_style" ||
				    ItemTypeID == "file_stylx" ||
				    ItemTypeID == "cim_map_map" ||
				    ItemTypeID == "cim_map_scene" ||
				    ItemTypeID == "cim_map_globe" ||
				    ItemTypeID == "cim_map_networkDiagram" ||
				    ItemTypeID == "cim_map_linkChart")
				{
					base.ItemUnSelected();
					return;
				}
			}
			
			if (Model is IProjectItemSelected) (Model as IProjectItemSelected)?.Unselected();
			base.ItemUnSelected();
		}

		public override bool IsExpanded {
			get {
				return base.IsExpanded;
			}
			set {
				// if the locator menu is being expanded and the client is not fully initialized (PluginCatalog in FrameworkStartup)
				if (IsLocatorType()) {
					// A locator node expanded before the find-providers state exists is shown as
					// loading and partly loaded, so it can be filled once the providers arrive.
					if (value == true && !FrameworkApplication.State.Contains("esri_mapping_findproviders_loaded")) {
						IsLoading = true;
						IsPartiallyLoaded = true;
					}
				}
				base.IsExpanded = value;
				// Raised on every set, collapse included, so bindings read the small image again.
				NotifyPropertyChanged("ItemImageSmall");
			}
		}

		internal void RemoveChild(ItemBaseVM itemBaseVM)
		{
			lock (_vmLock)
			{
				_children.Remove(itemBaseVM);
			}
		}

		/// <summary>
		/// The collection is cleared under _vmLock, but the TOC copy is rebuilt outside the lock
		/// and only for the project pane and the browse dialog, which are the views that use it.
		/// </summary>
		internal void ClearChildren() {
			lock (_vmLock) {
				if (_children != null)
					_children.Clear();
			}
			if (RootVM is ContentRootVM vm && (vm.MainVM is ProjectPaneVM || vm.MainVM is BrowseDialogVM)) {
				UpdateTOCChildren();
			}
		}

		internal void NotifyVisibility() {
			// Only project containers raise this, because IsVisible can only be false for them
			// apart from the system favorites place.
			if (IsProjectContainer) NotifyPropertyChanged("IsVisible");
		}

		/// <summary>
		/// RasterFx containers are only shown in the project Raster Function Editor (RFE)
		/// </summary>
		private bool IsRasterFxContainer {
			get {
				return ItemTypeID == "RasterFunctionTemplates" ||
				       ItemTypeID == "RFxHistory";
			}
		}
		/// <summary>
		/// Checks run in order: the system favorites place is hidden unless its admin setting
		/// exists; nodes that are not project containers are always visible; raster function
		/// containers and containers of type invisible are hidden; a locators connection is always
		/// shown; any other container is shown only while it has children, and non-container items
		/// always are.
		/// </summary>
		public bool IsVisible {
			get {
				if (ItemTypeID == "esri_browsePlaces_SystemFavorites" && !ArcGIS.Desktop.Internal.Models.Utilities.Util.DoesSystemFavoritesAdminSettingExist())
					return false;
				if (!IsProjectContainer) return true;
				// although IsRasterFxContainer may apply to other containers, defer implementation for now
				if (IsRasterFxContainer)
					return false;
				if (ProjectItem.ContainerType == "invisible")
					return false;
				if ((GraphItem.CacheItem as IProjectItemContainer)?.ComponentType == "LocatorsConnection") return true;
				return !GraphItem.CacheItem.IsContainer ||
				GraphItem.CacheItem.HasChildren;
			}
		}

		public bool IsInView {
			get { return _isInView; }
			set { SetProperty(ref _isInView, value, () => IsInView); }
		}
		public bool IsEnabled {
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}
		

		/// <summary>
		/// The getter registers the collection with the binding helper on every read, so a
		/// collection swapped in through the setter becomes bound once it is read; the setter swaps
		/// it under _vmLock.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> Children {
			get {
				_bindingHelper.EnableCollectionSynchronization(_children, _vmLock);
				return _children;
			}
			set {
				lock (_vmLock) {
					SetProperty(ref _children, value, () => Children);
				}
			}
		}
		/// <summary>
		/// Returns a list of children to use in breadcrumbs, by traversing down and up the list. 
		/// </summary>
		public List<ItemBaseVM> BreadcrumbChildren {
			// Works on a snapshot from GetChildren, so IsVisible is evaluated outside the lock;
			// the dummy node and any other child that is not an ItemBaseVM are left out.
			get {
				var breadcrumbChildren = new List<ItemBaseVM>();

				foreach (var item in GetChildren()) {
					if (item is ItemBaseVM baseVM && baseVM.IsVisible) breadcrumbChildren.Add(baseVM);
				}

				return breadcrumbChildren;
			}
		}

		/// <summary>
		/// Runs on a background task: the children are copied under _vmLock, and any error while
		/// copying is swallowed and gives a partial or empty list; IsVisible is then counted
		/// outside the lock. For example, three children where one is an empty container give 2.
		/// </summary>
		internal System.Threading.Tasks.Task<int> GetChildrenCountAsync() {
			return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(ArcGIS.Core.Threading.Tasks.TaskPriority.normal,
					() => {
						var childCount = 0;
						var children = new List<ItemBaseVM>();
						lock (_vmLock) {
							try {
								if (Children != null) {
									foreach (var item in Children.OfType<ItemBaseVM>()) {
										children.Add(item);
									}
								}
							}
							catch {
							}
						}
						foreach (ItemBaseVM item in children) {
							if (item.IsVisible) {
								childCount++;
							}
						}

						return childCount;
					}
				);
		}

		/// <summary>
		/// Returns a copy of the children taken under _vmLock, so callers can loop over it while
		/// other threads add or remove children.
		/// </summary>
		internal TreeViewItemViewModel[] GetChildren() {
			lock (_vmLock) {
				IList<TreeViewItemViewModel> arrayList = new List<TreeViewItemViewModel>();
				if (Children != null)
					foreach (TreeViewItemViewModel items in Children) {
						arrayList.Add(items);
					}
				return arrayList.ToArray();
			}
		}

		internal void UpdateBreadCrumbItems() {
			// With operator precedence this returns unless RootVM is a ContentRootVM, and inside
			// the project dock pane only locator nodes rebuild their crumbs; HasUpdated is cleared
			// once the crumbs are rebuilt.
			if (!(RootVM is ContentRootVM vm) || vm.MainVM is ProjectDockPaneVM && !IsLocatorType()) return;
			BreadCrumbItems = GetBreadCrumbItems(true);
			HasUpdated = false;
		}
		/// <summary>
		/// The lock is taken again inside GetChildren, which C# locks allow on the same thread.
		/// Children that are not an ItemBaseVM, such as the dummy node, are dropped only when
		/// isUpdate is true.
		/// </summary>
		internal IEnumerable<TreeViewItemViewModel> GetBreadCrumbItems(bool isUpdate = false) {
			lock (_vmLock) {
				if (_children == null) return null;
				var crumbItems = new List<TreeViewItemViewModel>();
				foreach (var child in GetChildren()) {
					var item = child as ItemBaseVM;
					if (item is null) {
						if (isUpdate)
							continue;
					}
					else {
						// Precedence groups this as (not a container and this node is not a
						// locator) or a raster function template or not visible, so under a
						// locator node non-container items stay in the crumbs.
						if (!item.GraphItem.CacheItem.IsContainer && !IsLocatorType() || 
						    item.ItemTypeID == "RasterFunctionTemplates" ||
						    !item.IsVisible) continue;
					}
					
					crumbItems.Add(child);
				}
				return crumbItems.ToArray();
			}
		}

		public IEnumerable<TreeViewItemViewModel> BreadCrumbItems {
			get {
				// Returning null while loading keeps the wait animation in place of a
				// half-filtered list.
				if (IsLoading) {
					// During loading, files are being filtered, returning null keeps the wait animation
					return null;
				}

				if (_crumbItems == null)
					_crumbItems = GetBreadCrumbItems();
				// Before the graph finishes loading the cached list is returned as it stands;
				// after that, invalid ItemBaseVM entries are filtered out on every read, while
				// other entries are kept.
				if (GraphItem != null && !GraphItem.IsLoaded) {
					return _crumbItems;
				}
				var finalList = new List<TreeViewItemViewModel>();
				foreach (TreeViewItemViewModel item in _crumbItems) {
					if (item is ItemBaseVM casted) {
						if (!casted.IsInvalid)
							finalList.Add(item);
					}
					else finalList.Add(item);
				}
				return finalList;

			}
			set {
				SetProperty(ref _crumbItems, value, () => BreadCrumbItems);
			}
		}
		public SelectionMode SelectionMode {
			get {
				return _selectionMode;
			}
			set {
				_selectionMode = value;
			}
		}

		protected internal ItemBaseVM RootVM { get; set; }

		public GraphItem GraphItem { get; set; }

		public Item ProjectItem {
			get { return GraphItem?.CacheItem; }
		}

		/// <summary>
		/// Contains the sort order of this Container type on the Graph.
		/// </summary>
		internal int SortOrder { get; set; }
		/// <summary>
		/// True if this is a Project item container and false if this is a virtual item container
		/// </summary>
		public bool IsProjectContainer { get; set; }

		public bool HasDummyChild {
			// True only when the single child is the dummy placeholder, meaning the children have
			// not been loaded yet.
			get { lock (_vmLock) { return _children != null && _children.Count == 1 && _children[0] == DummyChild; } }
		}

		/// <summary>
		/// Both initializers end in GetChildrenAsync and return a completed task once _initialized
		/// is set.
		/// </summary>
		internal virtual System.Threading.Tasks.Task InitializeAsync() {
			if (_initialized) {
				return Task.FromResult(0);
			}
			return LoadChildrenAsync();
		}

		internal System.Threading.Tasks.Task InitializeWithDetailsAsync() {
			if (_initialized) {
				return Task.FromResult(0);
			}
			return LoadChildrenWithDetailsAsync();
		}

		/// <summary>
		/// Fires collection changed on the main thread to notify interested parties.
		/// The method can not access the ViewModel data structure because it may cause
		/// cross thread issues.
		/// </summary>
		/// <param name="childrenGraph">The list of children to add to the viewmodel</param>
		/// <param name="insertIndex">The location to insert the children, -1 if the children are added to the end.</param>
		protected internal virtual void CreateChildrenVM(IEnumerable<GraphItem> childrenGraph, int insertIndex = -1) {
			// Any exception while adding the child view models is swallowed, so the browse dialog
			// suggestions still refresh afterwards.
			try {
				AddChildrenVMs(childrenGraph, insertIndex);
			}
			catch { }
			if (BrowseDialogVM.Current != null) {
				BrowseDialogVM.Current.UpdateSuggestionSource();
			}
		}

		/// <summary>
		/// Repopulates the graphitem asynchronously. The UI updates when the children notify collection changed.
		/// </summary>
		/// <returns></returns>
		internal async System.Threading.Tasks.Task RefreshAsync()
		{
			// Leaving browse-files mode on the view model while the graph is still in it switches
			// the graph back, and an already initialized node keeps its graph marked as loaded.
			if (GraphItem == null) return;
			if (!BrowsingFilesMode && GraphItem.BrowsingFilesMode) {
				GraphItem.BrowsingFilesMode = false;
				if (IsInitialized)
					GraphItem.IsLoaded = true;
			} 
			try {
				IsLoading = true;
				// Refresh the item status and the dependent children.
				if (GraphItem.CacheItem.IsInvalid) {
					GraphItem.CacheItem.IsInvalid = false;
				}
				BrowseConcerns concern = BrowseConcerns.Refresh;
				if (CoreModule.Current.GetSizeDate) {
					concern.RetrieveDate = true;
				}
				else {
					concern.RetrieveDate = false;
				}

				// The concern carries the online search helper of the pane that owns this tree; in
				// tiles mode the project pane swaps the concern for RefreshDetails, which drops
				// the date flag set above and the search helper.
				if (RootVM is ContentRootVM vm1) {
					if (vm1.MainVM is ProjectPaneVM pane) {
						concern.OnlineSearchHelper = pane.OnlineSearchHelper;
						if (pane.IsTilesMode())
							concern = BrowseConcerns.RefreshDetails;
					}

					if (vm1.MainVM is ProjectDockPaneVM) {
						var dpane = vm1.MainVM as ProjectDockPaneVM;
						concern.OnlineSearchHelper = dpane.OnlineSearchHelper;
					}

					if (vm1.MainVM is BrowseDialogVM) {
						var dpane = vm1.MainVM as BrowseDialogVM;
						concern.OnlineSearchHelper = dpane.OnlineSearchHelper;
					}
				}
				// Errors from the reload are swallowed, and the code after the try always runs, so
				// IsLoading is cleared and the crumbs, invalid state and refresh notice still
				// update.
				await GraphItem.ReloadAsync(concern);

			} catch (Exception ) {}

			IsLoading = false;
			UpdateBreadCrumbItems();
			UpdateInvalidState();

			ItemCacheFactory.Current.NotifyItemsRefresh(GraphItem);
		}



		/// <summary>
		/// Besides raising notifications, this drops the cached small image, so the next read of
		/// ItemImageSmall builds it again.
		/// </summary>
		internal void UpdateCommonProperties()
		{
			NotifyPropertyChanged(() => DisplayName);
			NotifyPropertyChanged(() => Category);
			NotifyPropertyChanged(() => Key);
			_imageSmall = null;
			NotifyPropertyChanged(() => ItemImageSmall);
		}

		internal bool BrowsingFilesMode {
			get {
				return _isBrowsingFilesMode;
			}
			set {
				_isBrowsingFilesMode = value;
				if (GraphItem != null)
					GraphItem.BrowsingFilesMode = value;
			}
		}

		/// <summary>
		/// This item is still loading, a new item view model should be created
		/// when the background process finds new items.
		/// </summary>
		internal bool IsPartiallyLoaded { get; set; }

		/// <summary>
		/// Returns early when already initialized (except while browsing files) or while a load is
		/// running, unless the graph item's last load was cancelled, in which case it loads again.
		/// IsLoading and _initialized are set before any awaiting, so a second call during the load
		/// returns at once.
		/// </summary>
		internal async System.Threading.Tasks.Task GetChildrenAsync() {
			if ((_initialized && !BrowsingFilesMode) ||
			    IsLoading) {
				if (GraphItem == null || !GraphItem.IsCancelled)
					return;
			}
			// A TOC copy that still holds only the dummy node is rebuilt before loading.
			if (_tocChildren != null && _tocChildren.Count == 1 && _tocChildren[0] == DummyChild) {
				UpdateTOCChildren();
			}
			if (GraphItem != null) {
				var vm = RootVM as ContentRootVM;
				BrowseConcerns concern = BrowseConcerns.Default;
				if (CoreModule.Current.GetSizeDate) {
					concern.RetrieveDate = true;
				}
				else {
					concern.RetrieveDate = false;
				}

				// Browsing files uses its own concern with the current Filter; otherwise an active
				// filter on the root gives an outline, brief concern built from that filter, and
				// any other case keeps the default.
				if (BrowsingFilesMode) {
					concern = BrowseConcerns.BrowsingFilesMode;
					concern.BrowseFilter = Filter;
				}
				else if (vm != null && vm.IsFiltering) {
					// Searches use function, files use itemFilter
					concern = BrowseConcerns.Create(BrowseViewName.Outline,
													BrowseViewDetail.Brief, vm.ActiveFilter);
				}
				IsLoading = true;
				_initialized = true;
				try {
					// Graph children that are already loaded are turned into view models directly,
					// after letting a loadable container finish its own child loading; this path
					// is skipped while browsing files unless the cache item is a project item
					// container.
					if (GraphItem.IsLoaded &&
						(GraphItem.CacheItem is IProjectItemContainer || !BrowsingFilesMode)) {
						// do not put back the already loaded code,
						// breadcrumbs only work if all are loaded but not nec. display the kids
						if (GraphItem.CacheItem is IProjectItemContainerLoad) {
							var loadable = GraphItem.CacheItem as IProjectItemContainerLoad;
							if (loadable != null)
								await loadable.OnLoadChildrenAsync();
						}
						var children = GraphItem.GetChildren(concern);
						if (children != null)
							CreateChildrenVM(children, -1);
						ItemCacheFactory.Current.NotifyItemsLoaded(GraphItem.CacheItem, concern);
					}
					else {
						if (IsLocatorType() && IsExpanded) IsLoading = true;
						// All children are loaded in the background thread
						if (HasDummyChild) {
							lock (_vmLock)
							{
								_children.Remove(DummyChild);
							}
						}
						if (BrowsingFilesMode) {
							ClearChildren();
							GraphItem.RemoveAllChildren();
						}
						var operationItem = GraphItem.CacheItem;
						// These online places reload with a refresh concern because the sign-on
						// state may have changed, and they pass on the search helper of the
						// project pane or the project dock pane.
						if (operationItem.TypeID == "esri_browsePlaces_Online_UserContent" ||
							operationItem.TypeID == "esri_browsePlaces_Online_MyOrganization" ||
							operationItem.TypeID == "esri_browsePlaces_Online_MyFavorites" ||
							operationItem.TypeID == "esri_browsePlaces_Online_UserGroups" ||
							operationItem.TypeID == "esri_browsePlaces_Online_FeaturedItems" ||
							operationItem.TypeID == "esri_browsePlaces_OnlineLivingAtlasPlace") {
							// need to refresh in case signon state has changed
							concern = concern.WithRefresh();
							if (vm != null && vm.MainVM is ProjectPaneVM) {
								var pane = vm.MainVM as ProjectPaneVM;
								concern.OnlineSearchHelper = pane.OnlineSearchHelper;
							}
							else {
								if (vm != null && vm.MainVM is ProjectDockPaneVM) {
									var dpane = vm.MainVM as ProjectDockPaneVM;
									concern.OnlineSearchHelper = dpane.OnlineSearchHelper;
								}
							}
						}
						if (GraphItem.IsLoading) IsPartiallyLoaded = true;
						await GraphItem.InitializeAsync(concern);
						// A cancelled load clears IsLoading and returns before
						// UpdateBreadCrumbItems, so the crumbs keep their old content; the
						// cancelled state lets the next call load again.
						if (GraphItem.IsCancelled || GraphItem.CacheItem.IsFetchingCancelled) {
							IsLoading = false;
							return;
						}
					}
				}
				catch (ExcelException ex) {
					await CoreModule.StartOnUIThread(() => {
						ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show((System.Windows.Window)null, ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK,
							ex.HelpContextID);
					});
				}
				catch (GetChildrenException ex) {
					await CoreModule.StartOnUIThread(() => {
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Question);
					});
				}
				catch (Exception) { }
				IsLoading = false;
				UpdateBreadCrumbItems();
			}
		}
		protected override System.Threading.Tasks.Task LoadChildrenAsync() {
			return GetChildrenAsync();
		}

		protected System.Threading.Tasks.Task LoadChildrenWithDetailsAsync() {
			return GetChildrenAsync();
		}

		internal BrowseProjectFilter Filter {
			get {
				return _itemFilter;
			}
			set {
				_itemFilter = value;
			}
		}

		private bool IsLocatorType() {
			bool isLocator = false;
			if (ItemTypeID == "LocatorsConnection") {
				isLocator = true;
			}
			return isLocator;
		}

		/// <summary>
		/// Decides whether a graph item becomes a child: null items never do, and an item in a
		/// LocatorsConnection container is refused when its path is empty or a child with the same
		/// path already exists; for the XY provider the match is on Name instead. For example, a
		/// second locator with path C:\a.loc next to an existing child with that path is skipped.
		/// The comparisons ignore case.
		/// </summary>
		private bool IsAddToCollection(GraphItem item) {
			if (item == null) return false;
			if (string.Compare(item.CacheItem?.ContainerType, "LocatorsConnection", true) == 0) {
				// we do not show added or removed singleline/multiline address locators
				// but we also dont show users locators with the same name
				var itemPath = item.CacheItem?.Path;
				if (String.IsNullOrEmpty(itemPath))
					return false;
				TreeViewItemViewModel itemToRemove=null;
				if (string.Compare(itemPath, "XY provider", true) != 0)
					itemToRemove = _children.Where(it => (it as ItemBaseVM)?.Path == itemPath).FirstOrDefault();
				else
					itemToRemove = _children.Where(it => (it as ItemBaseVM)?.Name == itemPath).FirstOrDefault();
				if (itemToRemove != null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Fires collection changed on the main thread to notify interested parties.
		/// The method can not access the ViewModel data structure because it may cause
		/// cross thread issues.
		/// </summary>
		/// <param name="newItems">The list of children to add to the viewmodel</param>
		/// <param name="insertIndex">The location to insert the children, -1 is last.</param>
		private void AddChildrenVMs(IEnumerable<GraphItem> newItems, int insertIndex = -1) {
			var thisItemBaseVm = this;
			if (newItems == null) return;
			// Nothing is added unless the root is a ContentRootVM with a main view model, and
			// while browsing files only the browse dialog takes new items.
			if (!(RootVM is ContentRootVM vm1) || vm1.MainVM == null || (BrowsingFilesMode && !(vm1.MainVM is BrowseDialogVM))) return;
			// The container model decides whether to filter or not
			bool useFilter = true;
			// Well-known folders decide through UseDragnet whether the root's filter applies to
			// them; every other item uses the filter.
			if (ItemTypeID == "folder_wellknown" && GraphItem.CacheItem is IDesktopItem) {
				useFilter = (GraphItem.CacheItem as IDesktopItem).UseDragnet;
			}
			// When filtering, the browse dialog's own active filter takes precedence over the
			// root's, and allow and deny rules are applied to the incoming items before any view
			// model is built.
			if (vm1.IsFiltering && useFilter) {
				// Searches use function, files use itemFilter
				// Process begins first in the ProjectItemLoader and in SetLoadedItems, then again here
				var filter = vm1.ActiveFilter;
				var dialog = vm1.MainVM as BrowseDialogVM;
				if (dialog != null)
					filter = dialog.ActiveFilter;
				newItems = ProjectContainerVMHelper.ProcessAllowsDenies(newItems, vm1.BrowseFilter, filter);
				_itemFilter = vm1.ActiveFilter;
			}
			lock (_vmLock) {
				if (HasDummyChild)
					_children.Remove(DummyChild);
				AddRangeObservableCollection<TreeViewItemViewModel> finalList = null;
				bool needsReset = false;
				var bddedItems = new List<ItemBaseVM>();
				// Appends are gathered and added as one range; when the current collection cannot
				// add a range, its items are copied into a new one that replaces it after the
				// loop, and the binding helper is reset for the swap.
				if (insertIndex < 0) {
					if (!(_children is AddRangeObservableCollection<TreeViewItemViewModel>)) {
						finalList = new AddRangeObservableCollection<TreeViewItemViewModel>();
						finalList.AddRange(_children);
						needsReset = true;
					}
					else {
						finalList = _children as AddRangeObservableCollection<TreeViewItemViewModel>;
					}
				}

				bool removeIndex = false;
				// Inside a default general folder, a child named Index is skipped.
				if (ItemTypeID == "folder_general" && IsDefault)
					removeIndex = true;

				foreach (var item in newItems) {
					if (!IsAddToCollection(item)) continue;
					var fn = item.CacheItem.Name;
					// A name ending in _index is skipped when a sibling folder named without that
					// suffix holds segments.gen; for example, data_index is skipped when the
					// folder data under the item path contains segments.gen.
					if (!string.IsNullOrEmpty(fn) && fn.EndsWith("_index", StringComparison.InvariantCultureIgnoreCase)) {
						var fnCore = fn.Substring(0, fn.Length - 6);
						if (System.IO.File.Exists(item.CacheItem.Path + "\\" + fnCore + "\\segments.gen")) {
							continue;
						}
					}

					if (removeIndex && string.Compare(item.CacheItem.Name, "Index", StringComparison.CurrentCultureIgnoreCase) == 0)
						continue;
					if (String.Compare(item.CacheItem.Name, ".backups", StringComparison.CurrentCultureIgnoreCase) == 0) continue;

					// An existing view model for the same graph item found through the root is
					// reused, and only otherwise is a new one created, so one item does not end up
					// with two view models in the same tree.
					if (vm1.MainVM == null || !vm1.MainVM.IsBlacklisted(item)) {
						var childVM = ((RootVM as ContentRootVM).FindItem(item));
						if (childVM == null)
							// static creator
							childVM =
								ProjectContainerVMHelper.CreateViewModel2(item, this);

						if (childVM != null) {
							Item chItem = item.CacheItem;
							if (chItem != null) {
								childVM.ItemTypeID = chItem.ItemInfoValue.typeID;
							}

							// Only a valid insert position inserts directly; an index of -1 or
							// past the end sends the item to the batch appended after the loop.
							if (insertIndex < 0 || insertIndex > _children.Count) {
								bddedItems.Add(childVM);
							}
							else {
								_children.Insert(insertIndex, childVM);
							}
						}
					}
				}
				// With a non-negative index finalList stays null, so batched items are appended
				// one by one to _children.
				if (insertIndex < 0) {
					finalList.AddRange(bddedItems);
				}
				else {
					foreach (var added in bddedItems) _children.Add(added);
				}

				if (needsReset) {
					_bindingHelper.Reset();
					Children = finalList;
				}

				UpdateTOCChildren();

				// Sorting waits until the node has stopped loading and the cache item has stopped
				// fetching, so partial results are not reordered over and over.
				if (!IsLoading && GraphItem != null && GraphItem.CacheItem != null && !GraphItem.CacheItem.IsFetching) SortChildren(_children);
				if (thisItemBaseVm != null) thisItemBaseVm.UpdateCanFindMore();
			}
		}

		/// <summary>
		/// This method matches the source collection and determines which items should be visible in the TOC
		/// </summary>
		internal void UpdateTOCChildren() {
            List<TreeViewItemViewModel> removeItems;
            lock (_vmLock) {
                _tocChildren = _children.ToList();
            }
            removeItems = new List<TreeViewItemViewModel>();

			if (!HasDummyChild) {
				lock (_vmTOCLock) {
					foreach (ItemBaseVM fullItem in _tocChildren) {
						if (fullItem?.GraphItem?.CacheItem != null) {
							if (!fullItem.GraphItem.CacheItem.IsContainer) {
								if (!fullItem.GraphItem.CacheItem.TypeID.Contains("locator_"))
									removeItems.Add(fullItem);
							}
							else if (!fullItem.GraphItem.CacheItem.TypeID.Contains("portal_knowledge")) {
								if (fullItem.GraphItem.CacheItem.TypeID.Contains("portal") &&
								    !fullItem.GraphItem.CacheItem.TypeID.Contains("portal_folder") &&
								    !fullItem.GraphItem.CacheItem.TypeID.Contains("portal_group"))
									removeItems.Add(fullItem);
								else {
									if (!(fullItem.GraphItem.CacheItem is ShellItem) &&
									    fullItem.GraphItem.CacheItem is IDesktopItem && ((IDesktopItem)fullItem.GraphItem.CacheItem).IsLink)
										removeItems.Add(fullItem);
								}
							}
						}
					}

					if (removeItems.Count > 0) {
						foreach (var ritem in removeItems) {
							_tocChildren.Remove(ritem);
						}
					}
				}
			}
			NotifyPropertyChanged("TOCChildren");
		}

		/// <summary>
		/// Sets the CanFindMore, ShowCanFindMore and ShowCanShowAll properties
		/// </summary>
		internal void UpdateCanFindMore() {
			bool? bCanFind = null;
			int nextStart = -1;
			if (this is SearchResultItemVM) {
				SearchResultItemVM item = this as SearchResultItemVM;
				bCanFind = item.NextStart > 0;
				nextStart = item.NextStart;
			}
			else if (this is SearchableItemVM) {
				SearchableItemVM searchDish = this as SearchableItemVM;
				if (searchDish.IsSearchResult) {
					bCanFind = searchDish.NextStart > 0;
					nextStart = searchDish.NextStart;
				}
			}
			if (!bCanFind.HasValue) {
				var operationItem = GraphItem?.CacheItem;
				if (operationItem != null) {
					bCanFind = operationItem.NextStart > 0;
					nextStart = operationItem.NextStart;
				}
			}
			CanFindMore = (bool)(bCanFind == null ? false : bCanFind);
			CanShowAll = CanFindMore;
			UpdateShowFindMore(nextStart);
		}

		/// <summary>
		/// Sorts by DisplayName with the default string comparer, not the natural comparer that
		/// InternalSort uses.
		/// </summary>
		internal void SortItems() {
			var sortedItems = new System.Collections.ObjectModel.ObservableCollection<ItemBaseVM>(Children.Cast<ItemBaseVM>().ToList().OrderBy(item => item.DisplayName));
			Children.Clear();
			foreach (ItemBaseVM item in sortedItems) {
				Children.Add(item);
			}
		}
		/// <summary>
		/// This method may not need a lock statement
		/// </summary>
		/// <param name="originalCollection"></param>
		protected internal virtual void SortChildren(System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> originalCollection) {
			// Any collection thats changed will cause the TOC to crash
			if (originalCollection == null || originalCollection.Count < 1 || !(originalCollection.FirstOrDefault() is ItemBaseVM)) return;
			// The first key is the cache item's GroupSortOrder, highest first; InternalSort adds
			// the secondary key and moves the default item to the top.
			var sortedItems = new List<ItemBaseVM>(originalCollection.Cast<ItemBaseVM>()).OrderByDescending(key => key.GraphItem.CacheItem.GroupSortOrder);
			var resultList = InternalSort(sortedItems);
			if (resultList == null) return;
			lock (_vmLock) {
				// The collection is cleared and refilled in place under _vmLock instead of being
				// replaced, so bindings keep the same collection.
				originalCollection.Clear();
				foreach (var item in resultList) originalCollection.Add(item);
			}
			// After sorting, the TOC copy is rebuilt for the project pane and the browse dialog
			// only.
			var crumb = (RootVM as ContentRootVM);
			if (crumb.MainVM is ProjectPaneVM || crumb.MainVM is BrowseDialogVM)
				UpdateTOCChildren();
		}
		/// <summary>
		/// Same ordering as SortChildren, applied to a TOC list under _vmTOCLock, without
		/// rebuilding the TOC afterwards.
		/// </summary>
		protected internal void SortTOCChildren(List<TreeViewItemViewModel> originalCollection) {
			if (originalCollection == null || originalCollection.Count < 1 || !(originalCollection.FirstOrDefault() is ItemBaseVM)) return;
			var sortedItems = new List<ItemBaseVM>(originalCollection.Cast<ItemBaseVM>()).OrderByDescending(key => key.GraphItem.CacheItem.GroupSortOrder);
			var resultList = InternalSort(sortedItems);
			if (resultList == null) return;
			lock (_vmTOCLock) {
				originalCollection.Clear();
				foreach (var item in resultList) originalCollection.Add(item);
			}
		}
		/// <summary>
		/// Portal types get a portal page link; other items use their REST property, then their url
		/// field, and an empty string when neither is set.
		/// </summary>
		protected internal static string BuildPortalHyperlink(Item item) {
			var info = item.ItemInfoValue;
			if (item.TypeID.Contains("portal_")) {
				// item/folder links needs the GUID and need to work in all three environments
				return GetPortalUrl(item);
			}
			var url = ItemInfoHelper.GetPropertyValue(ref info, "REST");
			if (string.IsNullOrEmpty(url)) {
				if (string.IsNullOrEmpty(info.url))
					return "";
				return info.url;
			}
			return url;
		}

		/// <summary>
		/// Each link is the item's baseUrl property followed by a page path chosen by TypeID:
		/// folder content and group pages take the item Guid, subtools open the web map viewer with
		/// the catalog path, and every other type opens the item page.
		/// </summary>
		private static string GetPortalUrl(Item item) {
			var info = item.ItemInfoValue;
			var url = ItemInfoHelper.GetPropertyValue(ref info, "baseUrl");
			string hpLink = string.Empty;
			if (item.TypeID == "portal_folder")
				hpLink = url + "home/content.html?folder=" + item.Guid;
			else if (item.TypeID == "portal_group")
				hpLink = url + "home/group.html?id=" + item.Guid;
			else if (item.TypeID == "portal_subtool") {
				hpLink = url + "home/webmap/viewer.html?useExisting=1&url=" + info.catalogPath;
			}
			else
				hpLink = url + "home/item.html?id=" + item.Guid;
			return hpLink;
		}

		/// <summary>
		/// Portal types share GetPortalUrl; every other item gets its link from
		/// ProjectContainerVMHelper.
		/// </summary>
		protected internal static String ConvertToHyperlink(Item item) {
			if (item.TypeID.Contains("portal_")) {
				// item/folder links needs the GUID and need to work in all three environments
				return GetPortalUrl(item);
			}
			return ProjectContainerVMHelper.GetHyperLink(item);
		}

		/// <summary>
		/// GDB DataOwner.Table items, Enterprise and OSA connections
		/// </summary>
		/// <returns>Boolean function</returns>
		protected internal static bool IsOSAConnection(Item item) {
			// True only for enterprise geodatabase types whose name has a dot after its first
			// character and a pair of double quotes. For example, owner."Roads" has a dot at index
			// 5 and quotes at 6 and 12, so it matches.
			if (item.TypeID.Contains("egdb_") || item.TypeID.Contains("_egdb")) {
				var startQuoteIndex = item.Name.IndexOf('"');
				var endQuoteIndex = item.Name.LastIndexOf('"');
				if (item.Name.IndexOf('.') > 0 && startQuoteIndex >= 0 && endQuoteIndex > 0
						&& endQuoteIndex > startQuoteIndex) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the dot seperated prefix for GDB items (e.g. User.Table will return Table) 
		/// </summary>
		/// <param name="itemName">The item name to parse</param>
		/// <returns>Parsed item name</returns>
		protected internal static String ParseGDBItemName(string itemName) {
			string dotName = itemName;
			// Only the text up to the first dot is removed, and a dot at index 0 leaves the name
			// as it is: a.b.c gives b.c, and .Table stays .Table.
			int dotIndex = itemName.IndexOf('.');
			if (dotIndex > 0)
				dotName = itemName.Remove(0, dotIndex + 1);
			return dotName;
		}

		/// <summary>
		/// Adds a secondary key to the group order from the cache item's sort setting: natural
		/// display name order either way, or last-modified time; None keeps the group order. The
		/// first default item is then moved to the front, and the natural comparer is disposed once
		/// the list has been built.
		/// </summary>
		private List<ItemBaseVM> InternalSort(IOrderedEnumerable<ItemBaseVM> sortedItems) {
			var operationItem = GraphItem.CacheItem;
			// A missing cache item or no items gives an empty list rather than null, so callers
			// clear nothing and add nothing.
			if (operationItem == null || sortedItems == null || sortedItems.Count() == 0) return
					new List<ItemBaseVM>();
			List<ItemBaseVM> resultList = null;
			NaturalSortComparer<string> stringComparer = null;
			switch (operationItem.SortOrder) {
				case ProjectItemSortOrder.DisplayNameAscending:
					stringComparer = new NaturalSortComparer<string>(true);
					sortedItems = sortedItems.ThenBy(x => x.DisplayName, stringComparer);
					break;
				case ProjectItemSortOrder.DisplayNameDescending:
					stringComparer = new NaturalSortComparer<string>(true);
					sortedItems = sortedItems.ThenByDescending(x => x.DisplayName, stringComparer);
					break;
				case ProjectItemSortOrder.LastModifiedTimeAscending:
					sortedItems = sortedItems.ThenBy(x => x, new DateTimeComparer());
					break;
				case ProjectItemSortOrder.LastModifiedTimeDescending:
					sortedItems = sortedItems.ThenByDescending(x => x, new DateTimeComparer());
					break;
				case ProjectItemSortOrder.None:
					break; // already sorted by group order
			}
			resultList = sortedItems.ToList();
			if (resultList != null && resultList.Count > 0) {
				var addAtTop = resultList.FirstOrDefault(x => x.IsDefault == true);
				if (addAtTop != null)
					if (resultList.Remove(addAtTop))
						resultList.Insert(0, addAtTop);
			}
			if (stringComparer != null)
				stringComparer.Dispose();
			return resultList;
		}

		/// <summary>
		/// Compares items by their lastModifiedTime; if either value fails to convert, the pair
		/// counts as equal, so such items keep their group order.
		/// </summary>
		private class DateTimeComparer : IComparer<ItemBaseVM> {
			public int Compare(ItemBaseVM x, ItemBaseVM y) {
				try {
					var x1 = Convert.ToDateTime(x.GraphItem.CacheItem.ItemInfoValue.lastModifiedTime);
					var y1 = Convert.ToDateTime(y.GraphItem.CacheItem.ItemInfoValue.lastModifiedTime);
					return x1.CompareTo(y1);

				}
				catch (Exception ) { }

				return 0;
			}
		}
		public string ItemTypeID { get; protected internal set; }

		#region Item View Model Properties
		private string _path;
		public string Path {
			get {
				// CIM-style paths are replaced by the cache item's container path.
				if (ArcGIS.Desktop.Internal.Models.Utilities.Util.IsCIMPath(_path))
					return GraphItem.CacheItem.ContainerPath;
				return _path;
			}
			protected internal set { SetProperty(ref _path, value, () => Path); }
		}

		public string BreadcrumbPath {
			get {
				// Project item containers, online nodes and the project node use their display
				// name; other nodes use Path, falling back to the display name when the path is
				// empty.
				if ((GraphItem != null && GraphItem.CacheItem is IProjectItemContainer) || this is OnlineVM || this is OnlineItemVM || this is ProjectVM)
					return DisplayName;
				string path = Path;
				if (string.IsNullOrEmpty(path))
					path = DisplayName;
				return path;
			}
		}

		private string _hyperlink;
		public string Hyperlink {
			get { return _hyperlink; }
			protected internal set { SetProperty(ref _hyperlink, value, () => Hyperlink); }
		}
		private string _dataSourceUri;
		public string DataSourceUri {
			get { return _dataSourceUri; }
			protected internal set {
				SetProperty(ref _dataSourceUri, value, () => DataSourceUri);
				// A well-formed URI becomes the link as it is; a path to an existing file links to
				// its folder when that folder exists; anything else is shown as plain text. These
				// flags are only ever set to true here, and errors while checking the path are
				// swallowed.
				try {
					if (!String.IsNullOrEmpty(_dataSourceUri)) {
						if (Uri.IsWellFormedUriString(_dataSourceUri, UriKind.RelativeOrAbsolute)) {
							DataSourceHyperLink = _dataSourceUri;
							ShowDataSourceHyperLink = true;
						}
						else if (System.IO.File.Exists(_dataSourceUri)) {
							var dir = System.IO.Path.GetDirectoryName(_dataSourceUri);
							if (System.IO.Directory.Exists(dir)) {
								DataSourceHyperLink = dir;
								ShowDataSourceHyperLink = true;
							}
							else ShowDataSource = true;
						}
						else ShowDataSource = true;
						HasDataSource = true;
					}
				}
				catch { }
			}
		}
		private bool _hasDataSource;
		public bool HasDataSource {
			get { return _hasDataSource; }
			protected internal set { SetProperty(ref _hasDataSource, value, () => HasDataSource); }
		}
		private bool _bShowDataSource;
		public bool ShowDataSource {
			get { return _bShowDataSource; }
			protected internal set { SetProperty(ref _bShowDataSource, value, () => ShowDataSource); }
		}
		private string _dataSourceHyperLink;
		public string DataSourceHyperLink {
			get { return _dataSourceHyperLink; }
			protected internal set { SetProperty(ref _dataSourceHyperLink, value, () => DataSourceHyperLink); }
		}
		private bool _showDataSourceHyperLink;
		public bool ShowDataSourceHyperLink {
			get { return _showDataSourceHyperLink; }
			protected internal set { SetProperty(ref _showDataSourceHyperLink, value, () => ShowDataSourceHyperLink); }
		}
		public string TooltipPath {
			get {
				if (string.IsNullOrEmpty(Path))
					return string.Empty;
				try {
					// Relative paths are expanded against the process's current directory, except
					// for two locator types; a path that cannot be expanded is returned unchanged.
					if (!System.IO.Path.IsPathRooted(Path) &&
					(ItemTypeID != "locator_client_view" && 
					 ItemTypeID != "locator_public_service"))
						return System.IO.Path.GetFullPath(Path);
				}
				catch { }
				return Path;
			}
		}

		#endregion Item View Model Properties

		#region Item Details

		private string _tags = string.Empty;
		public string Tags {
			get {
				// Tags are only shown in the browse dialog or when advanced item popups are on. An
				// empty value starts detail retrieval without waiting and returns the current
				// value, so the tags appear once the setter is called later.
				bool isFind = false;
				if (RootVM is ContentRootVM vm1 && vm1.MainVM is BrowseDialogVM) {
					isFind = true;
				}
				if (isFind || CoreModule.Current.ShowAdvancedItemPopups) {
					if (string.IsNullOrEmpty(_tags))
						GetDetailsAsync();
					return _tags;
				}
				return string.Empty;
			}
			set {
				SetProperty(ref _tags, value, () => Tags);
				NotifyPropertyChanged(() => ShortTags);
			}
		}

		/// <summary>
		/// Cuts tags longer than 50 characters at the last space inside the first 50. For example,
		/// 60 characters with the last space at index 45 give the first 45 characters plus a space
		/// and three dots; with no such space all 50 are kept, followed by three dots.
		/// </summary>
		public string ShortTags {
			get {
				string unshortenedTags = Tags;
				int maxLength = 50;
				if (string.IsNullOrEmpty(unshortenedTags))
					return string.Empty;
				if (unshortenedTags.Length > maxLength) {
					string shortenedTags = unshortenedTags.Substring(0, maxLength);
					if (shortenedTags.LastIndexOf(' ') > 0) 
						return shortenedTags.Substring(0, shortenedTags.LastIndexOf(' ')) + " ...";
					return shortenedTags + "...";
				}
				return unshortenedTags;
			}
			
		}

		public string Description { get; protected internal set; }

		private string _summary;

		public string Summary {
			get { return _summary; }
			protected internal set { SetProperty(ref _summary, value, () => Summary); }
		}
		public string Credits { get; protected internal set; }
		public string Category {
			get {
				return GraphItem.CacheItem.Category;
			}
		}
		public string Key {
			get {
				return GraphItem.CacheItem.Key;
			}
		}
		/// <summary>
		/// An empty owner is taken from the parent node when the cache item supports owners, which
		/// can climb several levels.
		/// </summary>
		public string Owner {
			get {
				var propertyOwner = GraphItem.CacheItem.Owner;
				if (string.IsNullOrEmpty(propertyOwner) && Parent != null && GraphItem.CacheItem.SupportsOwner) {
					propertyOwner = ((ItemBaseVM)Parent).Owner;
				}
				return propertyOwner;
			}
		}

		public System.Windows.Input.ICommand OwnerHyperlinkClicked {
			// Each read creates a new command.
			get { return new RelayCommand(OpenOwnerHyperlink, true); }
		}
		private string OwnerHyperlink {
			get {
				var info = GraphItem.CacheItem.ItemInfoValue;
				var url = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetPropertyValue(ref info, "baseUrl");
				// The owner page link is the item's baseUrl property followed by the user page
				// path and the Owner value.
				return url + "home/user.html?user=" + Owner;
			}
		}
		public void OpenOwnerHyperlink() {
			// Any failure to start the shell is swallowed, and the item popup is closed either
			// way.
			try {
				var proc = new System.Diagnostics.Process();
				proc.StartInfo = new System.Diagnostics.ProcessStartInfo(OwnerHyperlink) {UseShellExecute = true};
				proc.Start();
			}
			catch { }
			ArcGIS.Desktop.Internal.Framework.Controls.RecyclingPopup.Close();
		}
		/// <summary>
		/// Bytes divided by 1024, so 1536 bytes gives 1.5.
		/// </summary>
		public double Size {
			get {
				return GraphItem.CacheItem.FileSize / 1024.0;
			}
		}

		/// <summary>
		/// Zero bytes gives an empty string; otherwise the size is rounded up to whole kilobytes
		/// with a minimum of 1. For example, 300 bytes is 0.29, which rounds up to 1 KB, and
		/// 1,536,000 bytes shows as 1,500 KB with the current culture's grouping.
		/// </summary>
		public string FileSize {
			get {
				if (Size == 0)
					return "";
				double fSize = Math.Ceiling(Size);
				if (fSize < 1)
					fSize = 1;
				return string.Format("{0:n0} KB", fSize);
			}
		}
		public virtual string DisplayType { get; protected internal set; }

		public string FeatureType {
			get {
				// Suffixes are tested from the most specific down, because polyline also ends in
				// line and multipoint also ends in point: a TypeID ending in polyline gives the
				// polyline label, never the line label.
				if (string.IsNullOrEmpty(ItemTypeID))
					return string.Empty;
				if (ItemTypeID.EndsWith("polygon"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Polygon;
				if (ItemTypeID.EndsWith("polyline"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Polyline;
				if (ItemTypeID.EndsWith("line"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Line;
				if (ItemTypeID.EndsWith("multipoint"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Multipoint;
				if (ItemTypeID.EndsWith("point"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Point;
				if (ItemTypeID.EndsWith("patch"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Multipatch;
				if (ItemTypeID.EndsWith("annotation"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Anno;
				if (ItemTypeID.EndsWith("dimension"))
					return ArcGIS.Desktop.Internal.Core.Properties.Resources.GeometryType_Dimension;
				return string.Empty;
			}
		}
		private string _lastModifiedTime = string.Empty;

		public string DataLastModifiedTime {
			get {
				// Filled lazily from the cache item and then from the parent node, and the result
				// is stored in the field for later reads.
				if (string.IsNullOrEmpty(_lastModifiedTime)) {
					_lastModifiedTime = GraphItem.CacheItem.DataLastModifiedTime;
				}
				if (string.IsNullOrEmpty(_lastModifiedTime) && Parent != null && GraphItem.CacheItem.SupportsOwner) {
					ItemBaseVM parentItem = ((ItemBaseVM)Parent);
					_lastModifiedTime = parentItem.DataLastModifiedTime;
				}
				return _lastModifiedTime;
			}
			set {
				SetProperty(ref _lastModifiedTime, value, () => DataLastModifiedTime);
			}
		}

		/// <summary>
		/// Time when this view model was created; LastModified falls back to it.
		/// </summary>
		System.DateTime _time =  System.DateTime.Now;
		public System.DateTime LastModified {
			// Reads the field directly, so until DataLastModifiedTime has filled it, or when the
			// text cannot be converted, this returns the creation time of the view model.
			get {
				try {
					if (string.IsNullOrEmpty(_lastModifiedTime)) {
						return _time;
					}
					return System.Convert.ToDateTime(_lastModifiedTime);
				}
				catch {
					return _time;
				}
			}
		}
		private string _createdTime = string.Empty;
		public string DateCreatedTime {
			get {
				if (string.IsNullOrEmpty(_createdTime)) {
					_createdTime = GraphItem.CacheItem.CreatedTime;
				}
				return _createdTime;
			}
			set {
				SetProperty(ref _createdTime, value, () => DateCreatedTime);
			}
		}

		/// <summary>
		/// Use this to prevent more detail retrieval on folders 
		/// </summary>
		public bool IsNotFolder {
			// General folders and well-known child folders count as folders, as does any desktop
			// item that is not a special folder; special folders and everything else count as not
			// folders.
			get {
				if (GraphItem != null && GraphItem.CacheItem != null) {
					String type = GraphItem.CacheItem.TypeID;
					if (type == "folder_general" || type == "folder_wellknownchild")
						return false;

					IDesktopItem casted = GraphItem.CacheItem as IDesktopItem;
					if (casted != null && !casted.IsSpecialFolder)
						return false;
				}
				return true;
			}
		}

		private string _thumbnailPath = string.Empty;
		/// <summary>
		/// Path to the thumbnail
		/// </summary>
		public string ThumbnailPath {
			get {
				return _thumbnailPath;
			}
			set {
				SetProperty(ref _thumbnailPath, value, () => ThumbnailPath);
			}
		}

		private bool _isGeneratedThumbnail = false;

		public bool IsGeneratedThumbnail {
			get { return _isGeneratedThumbnail; }
			set { SetProperty(ref _isGeneratedThumbnail, value, () => IsGeneratedThumbnail); }
		}

		/// <summary>
		/// Gets the item's properties if the item is persisted in the .pitems.
		/// Metadata properties are not exposed here because we follow the .net principle to only update properties related to an object.
		/// Metadata updatesi are directly handled by arcgisMetadataStore.
		/// </summary>
		/// <returns></returns>
		internal System.Threading.Tasks.Task GetDetailsAsync() {
			var operationItem = GraphItem.CacheItem;
			bool allowGdbOperations = true;

			// Tiles mode in the project pane turns off geodatabase work during detail retrieval.
			if (RootVM is ContentRootVM vm1 && vm1.MainVM is ProjectPaneVM && ((ProjectPaneVM)vm1.MainVM).IsTilesMode()) allowGdbOperations = false;
			// Details are fetched only once, and never for children of a search result, which gets
			// a completed task instead.
			if (!operationItem.HasDetails && !(Parent is SearchResultItemVM)) {
				return operationItem.GetDetailsAsync(allowGdbOperations);
			}
			return Task.FromResult(0);
		}

		public System.Windows.Media.ImageSource ItemImageThumbnailTip {
			get {
				if (!CoreModule.Current.ShowAdvancedItemPopups) return null;
				return ItemImageThumbnail;
			}
		}
		public System.Windows.Media.ImageSource ItemImageThumbnailTile {
			get {
				// Falls back to a generated image when no real thumbnail exists and marks it as
				// generated, so views can tell the two apart.
				System.Windows.Media.ImageSource imageSource = null;
				imageSource = GetImage(true);
				if (imageSource == null) {
					imageSource = ProjectImage.GetImage(this, true);
					IsGeneratedThumbnail = true;
				}
				return imageSource;
			}
		}


		private System.Windows.Media.ImageSource _imageThumbnail;
		public System.Windows.Media.ImageSource ItemImageThumbnail {
			get {
				return GetImage();
			}
			// An image set from outside counts as a real thumbnail, which clears the generated
			// flag.
			set {
				IsGeneratedThumbnail = false;
				SetProperty(ref _imageThumbnail, value, () => ItemImageThumbnail);
			}
		}

		/// <summary>
		/// Looks for an image in order: the cached thumbnail, the item's own large image,
		/// ThumbnailPath, a thumbnail from the local search index (non-portal items, until one has
		/// been found), and finally the item's ThumbnailSource after starting detail retrieval.
		/// Each step stores what it finds in _imageThumbnail. With blockSDE set, enterprise
		/// geodatabase items skip detail retrieval.
		/// </summary>
		private System.Windows.Media.ImageSource GetImage(bool blockSDE = false) {
			if (_imageThumbnail != null) {
				return _imageThumbnail;
			}
			var operationItem = GraphItem.CacheItem;
			if (operationItem is IProjectItemImage) {
				_imageThumbnail = ((GraphItem.CacheItem as IProjectItemImage).LargeImage);
				return _imageThumbnail;
			}
			if (!String.IsNullOrEmpty(ThumbnailPath)) {
				_imageThumbnail = GetThumbnailImage(ThumbnailPath);
				return _imageThumbnail;
			}
			if (!_thumbnailRetrievedOnce && !operationItem.ItemInfoValue.typeID.StartsWith("portal_")) {
				// PORTAL item: see LivingAtlasProjectVM handling thumbnail path
				var imgURL = GetLocalItemThumbnailURL(ProjectItem.Path, operationItem.TypeID);

				if (!String.IsNullOrEmpty(imgURL)) {
					_imageThumbnail = GetThumbnailImage(imgURL);
					return _imageThumbnail;
				}
				if (blockSDE) {
					if (!ItemTypeID.Contains("egdb")) GetDetailsAsync();
				}
				else GetDetailsAsync();
				var iItem = (operationItem as IItemInternal);
				_imageThumbnail = iItem.ThumbnailSource;
				return _imageThumbnail;
			}
			return _imageThumbnail;
		}

		/// <summary>
		/// Setting _didImageChange makes the next read of ItemImageSmall rebuild the icon instead
		/// of returning the cached one.
		/// </summary>
		internal void NotifyImagesChanged() {
			_didImageChange = true;
			NotifyPropertyChanged(() => ItemImageThumbnailTip);
			NotifyPropertyChanged(() => ItemImageThumbnailTile);
			NotifyPropertyChanged(() => ItemImageLarge);
			NotifyPropertyChanged(() => ItemImageSmall);
			NotifyPropertyChanged(() => DisplayType);
		}

		private bool _didImageChange = false;
		private System.Windows.Media.ImageSource _imageLarge;
		/// <summary>
		/// Uses ThumbnailPath, then the thumbnail, then the item's large image. Only a real image
		/// is cached; the generated fallback is returned uncached with the generated flag set, so a
		/// later real thumbnail still wins.
		/// </summary>
		public System.Windows.Media.ImageSource ItemImageLarge {
			get {
				if (_imageLarge != null) {
					return _imageLarge;
				}
				Item operationItem = GraphItem.CacheItem;
				System.Windows.Media.ImageSource icon = null;
				// PORTAL item: see LivingAtlasProjectVM handling thumbnail path
				if (!String.IsNullOrEmpty(ThumbnailPath)) {
					icon = GetThumbnailImage(ThumbnailPath);
				} else if (ItemImageThumbnail != null) {
					icon = ItemImageThumbnail;
				}
				else if (operationItem is IProjectItemImage) icon = (GraphItem.CacheItem as IProjectItemImage).LargeImage;
				_imageLarge = icon;
				if (icon == null) {
					icon = ProjectImage.GetImage(this, true);
					IsGeneratedThumbnail = true;
				}
				return icon;
			}
			set {
				IsGeneratedThumbnail = false;
				SetProperty(ref _imageLarge, value, () => ItemImageLarge);
			}
		}
		private void GetWebImage() {
			var task = ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(() => { });
		}
		internal System.Threading.Tasks.Task<CoreModule.OnlineCategories> GetCategoriesAsync() {
			return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run<CoreModule.OnlineCategories>(() => {
				return GraphItem?.CacheItem.GetCategories();
			});
		}
		private System.Windows.Media.ImageSource _imageSmall;
		public System.Windows.Media.ImageSource ItemImageSmall {
			get {
				// The cached icon is reused unless NotifyImagesChanged has marked the images as
				// changed.
				if (!_didImageChange && _imageSmall != null) {
					return _imageSmall;
				}
				if (GraphItem == null) return _imageSmall;
				Item operationItem = GraphItem.CacheItem;
				System.Windows.Media.ImageSource icon = null;
				// Items with their own small image load it in the background; the continuation
				// runs on the UI scheduler, freezes the result and raises a change, while this
				// read returns the generated icon for now.
				if (operationItem is IProjectItemImage) {
					(GraphItem.CacheItem as IProjectItemImage).SmallImage.ContinueWith(result => {
						_imageSmall = result.Result;
						if (_imageSmall != null) {
							if (!_imageSmall.IsFrozen) _imageSmall.Freeze();
							NotifyPropertyChanged(() => ItemImageSmall);
						}
					}, ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.UIScheduler);
				}
				if (icon == null) {
					icon = ProjectImage.GetImage(this, false);
				}
				if (_didImageChange)
					_didImageChange = false;
				_imageSmall = icon;
				return icon;
			}
			set {
				SetProperty(ref _imageSmall, value, () => ItemImageSmall);
			}
		}
		/// <summary>
		/// Linked means the cache item has a source URI that is not blank.
		/// </summary>
		public bool IsLinked {
			get {
				if (string.IsNullOrWhiteSpace(GraphItem.CacheItem.SourceUri))
					return false;
				return true;
			}
		}
		/// <summary>
		/// Can be invalid because the underlying path is not valid
		/// </summary>
		public bool IsInvalid {
			get {
				// Without a graph or cache item the node counts as valid; each read also raises
				// InvalidImageSource so the icon follows the state.
				bool isInvalid = (GraphItem == null || GraphItem.CacheItem == null) ? false : GraphItem.CacheItem.IsInvalid;
				NotifyPropertyChanged("InvalidImageSource");
				return isInvalid;
			}
		}

		/// <summary>
		/// Can be invalid because the underlying path is not valid
		/// </summary>
		public System.Windows.Media.ImageSource InvalidImageSource {
			get {
				// The default exclamation icon is replaced by the warning icon for the two
				// sync-related invalid reasons.
				System.Windows.Media.ImageSource isource = _defaultInvalidImageSource;

                if (GraphItem.CacheItem.IsInvalidReason == ItemIsInvalidReasonEnum.OneDriveItemOutOfSync)
				{
				    isource = ((System.Windows.FrameworkElement)FrameworkWindow.Current)?.FindResource("GenericWarning16") as System.Windows.Media.ImageSource;
				}
                else if (GraphItem.CacheItem.IsInvalidReason == ItemIsInvalidReasonEnum.OneDriveItemNotAvailable)
				{
				    isource = ((System.Windows.FrameworkElement)FrameworkWindow.Current)?.FindResource("GenericWarning16") as System.Windows.Media.ImageSource;
				}
				return isource;
			}
		}

		/// <summary>
		/// Default because the underlying elravoject path is defined in the project as default
		/// </summary>
		public bool IsDefault {
			get {
				// Only a node whose parent is an ItemBaseVM can be default, and never under
				// Favorites, where IsPersistFavorite is used instead.
				if (GraphItem == null || GraphItem.CacheItem == null) return false;
				ItemBaseVM parentVM = Parent as ItemBaseVM;
				if (parentVM != null) {
					if (parentVM is FavoritesVM)
						return false;
					return GraphItem.CacheItem.IsDefault;
				}
				return false;
			}
		}

		/// <summary>
		/// "persist favorite" marks a favorite project item for persistance into the Favorites container in new projects.
		/// </summary>
		public bool IsPersistFavorite {
			get {
				// Only true for children of the Favorites node whose cache item is marked as a
				// persisted favorite.
				if (GraphItem == null || GraphItem.CacheItem == null) return false;
				if (Parent == null || !(Parent is FavoritesVM)) return false;
				return GraphItem.CacheItem.FavoriteState == FavoriteStates.Persist_Favorite;
			}
		}
		/// <summary>
		/// Online items always show find more with their own text and never show all. Search
		/// results show both buttons only when the total count passes the page size, and their text
		/// gives the remaining count. For example, 120 results, 50 children and a page size of 25
		/// give min(70, 25) = 25. Without a start index the button is hidden.
		/// </summary>
		internal void UpdateShowFindMore(int nextStart = -1) {
			bool isOnline = ArcGIS.Desktop.Internal.Models.Utilities.Util.IsOnlineItem(this);
			SearchResultItemVM item = null;
			if (this is SearchResultItemVM)
				item = this as SearchResultItemVM;
			else if (Parent is SearchResultItemVM)
				item = Parent as SearchResultItemVM;
			if (isOnline || item != null || nextStart > 0) {
				if (isOnline) {
					ShowFindMore = true;
					ShowShowAll = false;
				}
				else {
					ShowFindMore = item?.TotalCount > ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize;
					ShowShowAll = item?.TotalCount > ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize;
				}
				if (isOnline) {
					FindMoreText = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectFindMoreItems;
				}
				else {
					if (nextStart >= 0 && item != null) {
						int count = Math.Min(item.TotalCount - _children.Count, ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize);
						FindMoreText = string.Format(
							ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectShowMoreResults, count);
					}
					else ShowFindMore = false;
				}
			}
		}

		public string FindMoreText {
			get { return _findMoreText; }
			set {
				SetProperty(ref _findMoreText, value, () => FindMoreText);
			}
		}

		public bool ShowFindMore {
			get { return _showFindMore; }
			set {
				SetProperty(ref _showFindMore, value, () => ShowFindMore);
			}
		}
		private string _findMoreText;

		private bool _canFindMore;

		public bool CanFindMore {
			get { return _canFindMore; }
			set {
				SetProperty(ref _canFindMore, value, () => CanFindMore);
			}
		}

		public bool ShowShowAll {
			get { return _showShowAll; }
			set {
				SetProperty(ref _showShowAll, value, () => ShowShowAll);
			}
		}

		private bool _canShowAll;

		public bool CanShowAll {
			get { return _canShowAll; }
			set {
				SetProperty(ref _canShowAll, value, () => CanShowAll);
			}
		}

		/// <summary>
		/// Updates the thumbnail image asynchronously from an image url (preferred) or local path
		/// </summary>
		internal async System.Threading.Tasks.Task<BitmapImage> UpdateThumbnailImageAsync(string imagePath, GraphItem item, ItemBaseVM childVM) {
            // The image is built on the UI dispatcher, inline when already there or in test mode,
            // otherwise through BeginInvoke, and only a loaded image is pushed into the child view
            // model together with the new thumbnail path.
            BitmapImage image = null;

            if (FrameworkApplication.TestMode || Application.Current.Dispatcher.CheckAccess())
            {
                image = GetThumbnailImage(imagePath);
            }
            else
            {
               await Application.Current.Dispatcher.BeginInvoke(
                    (Action)(() =>
                     {
                         image = GetThumbnailImage(imagePath);
                     }));
            }

            if (image != null) {
				childVM.ThumbnailPath = item.CacheItem.ItemInfoValue.thumbnailPath;
				childVM.ItemImageLarge = image;
				childVM.ItemImageThumbnail = image;
				childVM.NotifyImagesChanged();

			}
			return image;
		}

		/// <summary>
		/// Web paths get the sign-on token appended as a query parameter, and the token task is
		/// waited on synchronously; local paths must exist. The image is frozen so other threads
		/// can use it, and any error returns null.
		/// </summary>
		internal BitmapImage GetThumbnailImage(string imagePath) {
			if (string.IsNullOrEmpty(imagePath)) return null;
			BitmapImage image = new BitmapImage();
			try
			{
				if (imagePath.StartsWith("http:", StringComparison.CurrentCultureIgnoreCase) ||
				    imagePath.StartsWith("https:", StringComparison.CurrentCultureIgnoreCase))
				{
					if (_signOn == null) _signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
					var token = _signOn.GetTokenAsync("").Result;
					if (!string.IsNullOrWhiteSpace(token))
					{
						imagePath = imagePath + "?token=" + token;
					}
				}
				else if (!System.IO.File.Exists(imagePath)) return null;
				image.BeginInit();
				// some cloud thumbnails are relative for example e.g. ./thumbnail/thumbnail.png for print layouts. 
				image.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
				image.EndInit();
				if (image.CanFreeze && !image.IsFrozen)
					image.Freeze();
			}
			catch
			{
				return null;
			}
			return image;
		}
		/// <summary>
		/// Static, so the sign-on object is fetched once and shared by every node.
		/// </summary>
		static ArcGIS.Desktop.Internal.Core.SignOn _signOn;
		#endregion Item Details

		/// <summary>
		/// Web paths, a missing search module or a missing index return null before the reader is
		/// touched. Otherwise the shared reader is created on first use, the once-flag is set, and
		/// the result, which may be empty, is also stored as ThumbnailPath.
		/// </summary>
		private string GetLocalItemThumbnailURL(string path, string typeID) {
			if (path == null) return null;

			// Do not attempt to get a thumbnail from portal, since this path will not be valid
			// This also protects against NullRef Ex when using _indexReader.GetThumbnail
			if (path.StartsWith("http:", StringComparison.CurrentCultureIgnoreCase) || path.StartsWith("https:", StringComparison.CurrentCultureIgnoreCase)) {
				return null;
			}

			if (CoreModule.SearchModule == null) return null;
			// check the cache for thumbnail
			var index = CoreModule.SearchModule.GetIndexPath(path);
			if (String.IsNullOrWhiteSpace(index))
				return null;
			if (_indexReader == null)
				_indexReader = new ESRI.ArcGIS.Internal.ItemIndex.ItemIndexReader();

			_thumbnailRetrievedOnce = true;
			var thumbnail = _indexReader.GetThumbnail(path, typeID, index);
			ThumbnailPath = thumbnail;
			return thumbnail;
		}


		internal string SearchText {
			get;
			set;
		}

		#region Drilldown Properties

		private string _name;

		public string Name {
			get { return _name; }
			// Setting the same name while editing just leaves edit mode. A different name in edit
			// mode is shown at once, and the rename runs in the background with this node and the
			// current catalog root marked as loading; if the rename fails, the old name is put
			// back. The display name is recomputed from the graph item afterwards, so an alias
			// shown there is kept.
			set {
				if (value == _name && InEditMode) {
					InEditMode = false;
					return;
				}
				if (InEditMode) {
					// Update the item cache to allow breadcrumb updates
					ItemCacheFactory.Current.NotifyItemsClearRename(GraphItem);
					ItemBaseVM loadingItemVM = null;
					var cVM = RootVM as ContentRootVM;
					if (cVM != null && cVM.MainVM is ICatalogPaneViewModel) {
						loadingItemVM = cVM.MainVM.CurrentRoot;
						if (loadingItemVM != null)
							loadingItemVM.IsLoading = true;
					}
					IsLoading = true;
					InEditMode = false;
					var operationItem = GraphItem.CacheItem;
					var task = ItemCacheFactory.Current.RenameItemAsync(operationItem, value);
					var stringOldName = _name;
					task.ContinueWith(t2 => {
						if (!t2.Result) {
							// failure, rename back.
							SetProperty(ref _name, stringOldName, () => Name);
						}
						IsLoading = false;
						if (loadingItemVM != null)
							loadingItemVM.IsLoading = false;
					});
				}
				else if (value == null) value = "";
				SetProperty(ref _name, value.Trim(), () => Name);
				// Make sure alias displayname remains unchanged
				SetProperty(ref _displayName, ProjectContainerVMHelper.ComputeDisplayName(GraphItem), () => DisplayName);
			}
		}

		private bool _inCutMode;
		public bool InCutMode {
			get { return _inCutMode; }
			set { SetProperty(ref _inCutMode, value, () => InCutMode); }
		}

		private string _displayName;

		public virtual string DisplayName {
			get { return _displayName; }
			// Stored trimmed.
			set { SetProperty(ref _displayName, value.Trim(), () => DisplayName); }
		}

		private string _alias;

		public virtual string Alias {
			get { return _alias; }
			// Works like Name but also leaves alias editing. In edit mode the alias and display
			// name are applied after the background rename, whatever its result, and the loading
			// flags clear after that.
			set {
				if (value == _alias && InEditMode) {
					InEditMode = false;
					IsEditingAlias = false;
					return;
				}

				if (InEditMode) {
					ItemCacheFactory.Current.NotifyItemsClearRename(GraphItem);
					ItemBaseVM loadingItemVM = null;
					var cVM = RootVM as ContentRootVM;
					if (cVM != null && cVM.MainVM is ICatalogPaneViewModel) {
						loadingItemVM = cVM.MainVM.CurrentRoot;
						if (loadingItemVM != null)
							loadingItemVM.IsLoading = true;
					}
					IsLoading = true;
					InEditMode = false;
					IsEditingAlias = false;
					var operationItem = GraphItem.CacheItem;
					ItemCacheFactory.Current.RenameAliasItemAsync(operationItem, value).
						ContinueWith(t2 => {
							SetProperty(ref _alias, value, () => Alias);
							// Make sure displayname remains unchanged
							SetProperty(ref _displayName, ProjectContainerVMHelper.ComputeDisplayName(GraphItem), () => DisplayName);
						}).
						ContinueWith(t3 => {
							IsLoading = false;
							if (loadingItemVM != null)
								loadingItemVM.IsLoading = false;
						});
				}
				else {
					if (value == null) value = "";
					SetProperty(ref _alias, value, () => Alias);
					// Make sure displayname remains unchanged
					SetProperty(ref _displayName, ProjectContainerVMHelper.ComputeDisplayName(GraphItem), () => DisplayName);
				}
			}
		}

		private bool _isEditingAlias;
		public virtual bool IsEditingAlias {
			get { return _isEditingAlias; }
			set { SetProperty(ref _isEditingAlias, value, () => IsEditingAlias); }
		}
		#endregion Drilldown Properties

		#region Context Menu Support

		/// <summary>
		/// No menu in the browse dialog, without an item, or for desktop links. Project-item
		/// containers can use a separate menu ID; special root folders and shell folders get the
		/// special folder menu, or its remove variant under a project container. Favorites children
		/// get a merged menu filtered through ModifyContextMenu.
		/// </summary>
		public ContextMenu GetMenu() {
			if (GraphItem == null) return null;
			if (RootVM is ContentRootVM vm1 && vm1.MainVM is BrowseDialogVM) return null;
			var operationItem = GraphItem.CacheItem;
			if (operationItem == null) return null;

			string contextMenuID = operationItem.ContextMenuID;
			if (this.GraphItem.IsParentProjectItemContainer && !String.IsNullOrEmpty(operationItem.ContextMenuID_ProjectItem))
				contextMenuID = operationItem.ContextMenuID_ProjectItem;

			//a special folder case only when it is not nested inside as a shortcut - exception with temporary shell items like Devices
			bool isSpecialRootFolder = false;

			// Hack for windows folder - I don't know why a windows special folder
			// set to default in project does not show up in the Windows MFolder/recent containers - it always shows up as freestanding
			// this check stops the menu special folder menu from being invalid
			if (operationItem.TypeID == "folder_general" && IO.Folder.IsRootFolder(operationItem.Path))
				isSpecialRootFolder = true;
			var ditem = operationItem as IDesktopItem;
			if (ditem != null) {
				if (ditem.IsLink) return null;
				if (ditem.IsVirtualShellObject) {
					// PIDLs that are folders should get the wellknown folder menu
					// folders that are not pidls are not supposed to end up here from DE 
					// but if another module uses DE or it sets up /folder_general URI's then this code will need to be reviewed
					if (ditem is IDesktopItem2 ditem2)
					{
						if (ditem2.IsFolder)
						{
							if (!this.GraphItem.IsParentProjectItemContainer)
								contextMenuID = "esri_core_SpecialFolderMenu";
							else
								contextMenuID = "esri_core_SpecialFolderRemoveMenu";
						}
					}
					else return null;
				}
				else isSpecialRootFolder = true;
			}
			if (isSpecialRootFolder)
			{
				if (!this.GraphItem.IsParentProjectItemContainer)
					contextMenuID = "esri_core_SpecialFolderMenu";
				else
					contextMenuID = "esri_core_SpecialFolderRemoveMenu";
			}
			if ((String.IsNullOrEmpty(contextMenuID))) return null;
			ContextMenu cm = null;

			var createFn = new ArcGIS.Desktop.Internal.Framework.FrameworkApplication.CreateContextMenuDelegate(ModifyContextMenu);
			if (this.GraphItem.IsParentFavoritesPlace)
				cm = FrameworkApplication.ProCurrent.ContextMenuHelper.CreateContextMenu(
					new List<string> { contextMenuID }, createFn, new[] { "esri_favoritesItemDefaultContextMenu" }
					);
				else
					cm = FrameworkApplication.CreateContextMenu(contextMenuID);
			

			return cm;
		}


		/// <summary>
		/// Removes add-to-project, import, add-favorite, cut and alias commands, and puts
		/// separators before copy and after remove-favorite. For example, cut, copy,
		/// remove-favorite, paste becomes separator, copy, remove-favorite, separator, paste.
		/// </summary>
		internal IEnumerable<string> ModifyContextMenu(string[] cmdIDs) {
			System.Collections.Generic.List<string> listCmdIDs = new System.Collections.Generic.List<string>();
			foreach (var cmdID in cmdIDs) {
				if (cmdID == "esri_core_addToProject")
					continue;
				if (cmdID == "esri_mapping_importFileStylxButton")
					continue;
				if (cmdID == "esri_addFavoriteButton")
					continue;
				if (cmdID == "esri_addProjectItemToNewProjectsButton")
					continue;
				// remove cut/copy/cper buttons from RFx
				if (cmdID == "esri_core_editCutButton")
					continue;
				if (cmdID == "esri_projectItemAddToProjectButton")
					continue;
				if (cmdID == "AliasProjectItemMenu")
					continue;
				if (cmdID == "esri_core_editCopyButton")
					listCmdIDs.Add("separator");
				listCmdIDs.Add(cmdID);
				if (cmdID == "esri_removeFavoriteButton")
					listCmdIDs.Add("separator");
           }
			return listCmdIDs;
		}
		#endregion Context Menu Support

		public virtual bool ShowBadges {
			get {
				return false;
			}
		}

		public bool IsRecyclingPopupEnabled {
			get {
				// The project node, online nodes, project item containers and online item nodes
				// get no popup, and neither does a node without a graph item.
				if (this is ProjectVM || this is OnlineVM)
					return false;
				if (GraphItem == null) return false;
				return !(this.GraphItem.CacheItem is IProjectItemContainer || this is OnlineItemVM);
			}
		}

		private bool _isBusy;
		public bool IsBusy {
			get {
				// Loading always counts as busy, whatever the stored busy flag is.
				if (_isLoading)
					return true;
				return _isBusy;
			}
			set { SetProperty(ref _isBusy, value, () => IsBusy);
				NotifyPropertyChanged(() => IsLoadingCancellable);
			}
		}
		private bool _isLoading;
		public bool IsLoading {
			get { return _isLoading; }
			set {
				// Starting to load a general folder also starts identifying; IsBusy and
				// IsLoadingCancellable are raised with every change.
				if (value == true && ItemTypeID == "folder_general")
					IsIdentifying = true;
				SetProperty(ref _isLoading, value, () => IsLoading);
              NotifyPropertyChanged(() => IsBusy);
				NotifyPropertyChanged(() => IsLoadingCancellable);
			}
		}


		
		public bool IsLoadingCancellable {
			// Locator loads can never be cancelled.
			get { return _isLoading && !IsLocatorType(); }
		}

		private bool _isIdentifying;
		public bool IsIdentifying {
			get {
				// Always false unless the core module's UseDragnet setting is on.
				if (!CoreModule.UseDragnet) return false;
				return _isIdentifying;
			}
			set {
				SetProperty(ref _isIdentifying, value, () => IsIdentifying);
			}
		}
		/// <summary>
		/// This should only apply to general folder connections
		/// </summary>
		public override bool IsCompatibleWithSelection {
			// Only the first selected node that has a graph item decides: one without a cache item
			// is incompatible, a shared parent is compatible, and different parents under the same
			// grandparent are compatible only when both parent containers have the same
			// ComponentType; any other case is incompatible. With no such selected node the answer
			// is true.
			get {
				var operationVM = this as ItemBaseVM;
				if ((GraphItem == null) || (operationVM.GraphItem.CacheItem == null))
					return false;

				// Select action needs to know if the parts are compatible
				var rootVM = RootVM as ContentRootVM;
				if (rootVM == null) return false;
				var mainVM = rootVM.MainVM;
				if (mainVM == null) return false; // App closing

				IEnumerable<TreeViewItemViewModel> selVMs = null;
				if (mainVM is ProjectDockPaneVM)
					selVMs = (mainVM as ProjectDockPaneVM).ItemSelection.SelectedItems;
				else if (mainVM is ProjectPaneVM)
					selVMs = (mainVM as ProjectPaneVM).CatalogVM.GetSelectVMs();

				if (selVMs != null) {
					foreach (var selVM in selVMs) {
						var soperationVM = selVM as ItemBaseVM;
						if (soperationVM != null && soperationVM.GraphItem != null) {
							if (soperationVM.GraphItem.CacheItem == null) return false;
							if (!ReferenceEquals(selVM.Parent, this.Parent)) {
								if (selVM.Parent != null && this.Parent != null) {
									if (selVM.Parent.Parent == this.Parent.Parent) {
										// Replaces code from make web map
										if (((soperationVM.Parent as ItemBaseVM)?.GraphItem?.CacheItem as IProjectItemContainer)?.ComponentType
												!= ((this.Parent as ItemBaseVM)?.GraphItem?.CacheItem as IProjectItemContainer)?.ComponentType) {
											return false;
										}
										return true;
									}
								}
								return false;
							}
							return true;
						}
					}
				}
				return true;


			}
		}

		private bool _isSelectedInTOC;
		public bool IsSelectedInTOC {
			get { return _isSelectedInTOC; }
			set {
				SetProperty(ref _isSelectedInTOC, value, () => IsSelectedInTOC);
			}
		}

		IArcGISMetadata _metadataModule;

		/// <summary>
		/// An item with its own details view supplies it. Otherwise one shared view per root is
		/// created on first use and pointed at this item, but only when the metadata module is
		/// found; null otherwise.
		/// </summary>
		public virtual System.Windows.FrameworkElement GetDetailsView(uint paneID) {
			if (GraphItem.CacheItem is IProjectItemDetailsView) {
				return (GraphItem.CacheItem as IProjectItemDetailsView).GetDetailsView(paneID);
			}
			if (_metadataModule == null) {
				_metadataModule = FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata;
			}
			if (_metadataModule != null) {
				if (RootVM != null) {
					var vm = RootVM as ContentRootVM;
					if (vm.DetailsView == null) vm.DetailsView = new ProjectViewCoreDetailsView(paneID, this);
					vm.DetailsView.UpdateSelectedItem(GraphItem.CacheItem, this);
					return vm.DetailsView;
				}
			}
			return null;
		}

		/// <summary>
		/// One shared item details view per root, whose data context is switched to the given node
		/// on each call.
		/// </summary>
		public virtual System.Windows.FrameworkElement GetDetailsView(ItemBaseVM vm) {
			if (vm == null)
				return null;

			if (RootVM != null) {
				var cvm = RootVM as ContentRootVM;
				if (cvm.ProjectItemDetailsView == null) 
					cvm.ProjectItemDetailsView = new ProjectItemDetailsView();
				cvm.ProjectItemDetailsView.DataContext = vm;
				return cvm.ProjectItemDetailsView;
			}
			return null;
		}

		public virtual System.Threading.Tasks.Task Uninitialize() {
			var cVM = RootVM as ContentRootVM;
			// Unregisters the shared details view, if the root has one, and completes at once.
			if (cVM != null && cVM.DetailsView != null) cVM.DetailsView.Unregister();
			return System.Threading.Tasks.Task.FromResult(0);
		}


		public System.Windows.Input.ICommand DoubleClickCommand {
			get {
				var detailsView = ProjectItem as IProjectItemCustom;
				if (detailsView == null)
					return null;
				return detailsView.DoubleClickCommand;
			}
		}

		/// <summary>
		/// Repair is turned off inside the browse dialog.
		/// </summary>
		internal bool CanRepairItem() {
			if (RootVM is ContentRootVM vmCanRepair && vmCanRepair.MainVM is BrowseDialogVM) return false;
			return true;
		}

		public void RepairSelectedItem() {
			var project = Project.Current;
			if (project == null) return;
			// Repair is started without waiting, and nothing happens when no project is open.
			ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => project.RepairProjectItem(this));
		}

		private System.Windows.Input.ICommand _repairCmd;
		public System.Windows.Input.ICommand RepairCmd {
			get {
				if (_repairCmd == null) {
					// Created once; CanRepairItem is checked each time the command's state is
					// queried.
					_repairCmd = new RelayCommand(() => { RepairSelectedItem(); }, () => CanRepairItem(), false);
				}
				return _repairCmd;
			}
		}


		public System.Windows.Controls.ContextMenu ListBoxContextMenu {
			get {
				if (ProjectItem == null) return null;
				return ProjectItem.ListBoxContextMenu;
			}
		}

		public ArcGIS.Desktop.Internal.Framework.Controls.MessageType MessageType {
			get {
				var casted = ProjectItem as IItemExtendedTooltip;
				if (casted == null) return ArcGIS.Desktop.Internal.Framework.Controls.MessageType.None;
				return casted.MessageType;
			}
		}

		public string MessageText {
			get {
				var casted = ProjectItem as IItemExtendedTooltip;
				if (casted == null) return string.Empty;
				return casted.Text;
			}
		}

		public string HelpContextID {
			get {
				var casted = ProjectItem as IItemExtendedTooltip;
				// Null when the item has no extended tooltip or no help ID.
				if (casted == null || casted.HelpID == null) return null;
				return casted.HelpID;
			}
		}

		/// <summary>
		/// Reorders the children by their cache items with the given comparer, clearing and
		/// refilling the same collection under _vmLock; an empty collection is left alone.
		/// </summary>
		public void ReSortChildren(IComparer<Item> comparer) {
			lock (_vmLock) {
				if (_children == null || _children.Count == 0) return;
				var child = _children.Cast<ItemBaseVM>();
				var reSortChildren = child.OrderBy(key => key?.GraphItem?.CacheItem, comparer);
				var sortedList = reSortChildren.ToList();
				var count = sortedList.Count();
				_children.Clear();
				foreach (var item in sortedList) _children.Add(item);
			}
		}

		public InternalItemPopupInfo? GetItemPopupInfo() {
			// The popup path comes from the local/online path converter, fed with the hyperlink,
			// the tooltip path and the type ID.
			string ConvertPath() => ArcGIS.Desktop.Internal.Core.LocalOnlinePathConverter.Converter.Convert(new object[] {Hyperlink, TooltipPath, ItemTypeID}, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string;
			return new InternalItemPopupInfo {
				DisplayType = DisplayType,
				Name = Name,
				ModifiedTime = DataLastModifiedTime,
				Owner = Owner,
				Path = ConvertPath()
			};
		}

		public override string ToString() {
			return DisplayName;
		}
	}
}
