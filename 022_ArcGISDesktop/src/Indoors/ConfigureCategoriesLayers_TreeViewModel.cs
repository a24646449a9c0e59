/*
 * Backs a configuration tree for indoor categories: one root node whose children are the feature
 * layers from the layer cache, each holding the categories tied to it, plus a separate list of
 * categories that match no cached layer or are flagged disconnected. InitializeTreeView rebuilds
 * all of this from the layer cache and category JSON fetched through ServiceMethods, and fills two
 * lookup maps that later methods read. Events published elsewhere either patch the tree in place
 * (layers added, removed, renamed or reordered, and single category properties changed) or trigger
 * a full rebuild (group and category changes). Commands bound by the view act on the current
 * selection and call CategoryManager or IndoorsModule. The constructor subscribes every handler
 * and Dispose unsubscribes them.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// The tree's selection is held in ItemSelection, while the disconnected list has its own
    /// SelectedDisconnectedCategories and index. Each command reads only one of the two, so a
    /// category picked in the disconnected list is not seen by the tree commands.
    /// </summary>
    internal class ConfigureCategoriesLayers_TreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// String form of Guid.Empty, given as the group id of categories that sit at the top level
        /// rather than inside a group during the rebuild.
        /// </summary>
        private string _EMPTY_ID_ = Guid.Empty.ToString();

        /// <summary>
        /// Set by Dispose so that the finalizer does not unsubscribe a second time.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Set only by OnAppClosing. The rebuild and the event handlers check it, together with
        /// IndoorsExtension.IsAppClosing, and stop early once the application is shutting down.
        /// </summary>
        private bool _isAppClosing;

        /// <summary>
        /// Lock handed to BindingOperations.EnableCollectionSynchronization for IndoorsLayers, so
        /// WPF can read the collection while it is changed from another thread.
        /// </summary>
        readonly object _collectionLock;
        /// <summary>
        /// Lock registered the same way for the DisconnectedCategories collection that is created
        /// in the constructor.
        /// </summary>
        readonly object _collectionLock_disconnectedCategories;

        //<UniqueID, DisplayName>
        private Dictionary<Guid, string> _categoriesFlatList = new Dictionary<Guid, string>();
        /// <summary>
        /// Maps the Guid of every group and category read in the last rebuild to its upper-cased
        /// name. It is cleared and refilled on each rebuild, and GetCopiedCategoryName checks new
        /// names against it. The getter returns the live dictionary itself.
        /// </summary>
        public Dictionary<Guid, string> CategoriesFlatList
        {
            get { return _categoriesFlatList; }
        }

        /// <summary>
        /// Layer nodes keyed by layer URI, filled only by the rebuild. It is used to attach
        /// categories to their layer by LayerUri, to sort each layer's children, and by
        /// FindTreeViewItem. Layers added later through OnAddLayerWithoutCategories appear in the
        /// tree but not in this map until the next rebuild.
        /// </summary>
        private Dictionary<string, ConfigureCategoriesLayers_LayerItemViewModel> _featureLayerViewModels
            = new Dictionary<string, ConfigureCategoriesLayers_LayerItemViewModel>();

        /// <summary>
        /// Non-null only while a rebuild is waiting for the layer cache to become ready.
        /// InitWhenCacheIsReady and Dispose use it to unsubscribe.
        /// </summary>
        private SubscriptionToken _cacheReadyToken;

        // Root built by the latest rebuild; an earlier rebuild stops once it finds another here.
        private ConfigureCategoriesLayers_LayerItemViewModel _buildingRoot;

        //context menus
        private ContextMenu _rootContextMenu;
        /// <summary>
        /// The four context menus are taken from a XAML resource dictionary by CreateContextMenus.
        /// They stay null if that load fails.
        /// </summary>
        private ContextMenu _featureLayerContextMenu;
        private ContextMenu _categoryContextMenu;

        //Disconnected category
        private ContextMenu _disconnectedCategoryContextMenu;

        /// <summary>
        /// All commands are built once in the constructor. Those given a predicate are enabled only
        /// when it returns true for the current selection.
        /// </summary>
        private RelayCommand _openCategoryWizardCommand;
        private RelayCommand _openDefaultCategoryCommand;
        private RelayCommand _collapseLayersCommand;
        private RelayCommand _removeLayerCategoriesCommand;
        private RelayCommand _createDefaultCategoriesCommand;
        private RelayCommand _renameCategoryCommand;
        private RelayCommand _removeCategoryCommand;
        private RelayCommand _copyCategoryCommand;
        private RelayCommand _editCategoryExpressionCommand;
        private RelayCommand _editCategoryFieldMappingsCommand;
        private RelayCommand _editCategorySearchFieldsCommand;
        private RelayCommand _editCategorySuggestionTemplateCommand;
        private RelayCommand _editCategoryIconsCommand;
        private RelayCommand _renameDisconnectedCategoryCommand;
        private RelayCommand _removeDisconnectedCategoryCommand;

        /// <summary>
        /// Backing field for IndoorsLayers, which the rebuild fills with the single root node.
        /// </summary>
        private ObservableCollection<ConfigureCategoriesLayers_LayerItemViewModel> _indoorsLayers;

        /// <summary>
        /// Backing field for DisconnectedCategories. The rebuild replaces it with a new sorted
        /// collection when disconnected categories exist.
        /// </summary>
        private ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel> _disconnectedCategories;

        /// <summary>
        /// Selection of the disconnected list, separate from ItemSelection. The disconnected
        /// rename, remove and icon actions read only this collection.
        /// </summary>
        private ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel> _selectedDisconnectedCategories;
        /// <summary>
        /// -1 means no row of the disconnected list is selected. The rebuild resets it to -1
        /// because the old rows are discarded.
        /// </summary>
        private int _selectedIndexDisconnectedCategories;

        /// <summary>
        /// The rebuild sets this to true at its start and to false only when it completes and finds
        /// no disconnected categories.
        /// </summary>
        private bool _hasDisconnectedCategories;

        /// <summary>
        /// Sets up the selection holders and both observable collections with their locks before
        /// subscribing, so the handlers never see null collections.
        /// </summary>
        public ConfigureCategoriesLayers_TreeViewModel() : base()
        {
            ItemSelection = new TreeViewSelection();
            SelectedDisconnectedCategories = new ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel>();

            // -1 starts the disconnected list with no selected row.
            _selectedIndexDisconnectedCategories = -1;

            _collectionLock = new object();
            IndoorsLayers = new ObservableCollection<ConfigureCategoriesLayers_LayerItemViewModel>();
            // Registering the lock lets rebuilds that resume off the UI thread change
            // IndoorsLayers while the bound TreeView reads it.
            BindingOperations.EnableCollectionSynchronization(IndoorsLayers, _collectionLock);

            _collectionLock_disconnectedCategories = new object();
            DisconnectedCategories = new ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel>();
            BindingOperations.EnableCollectionSynchronization(DisconnectedCategories, _collectionLock_disconnectedCategories);

            // Records shutdown so that rebuilds in progress can stop early.
            ApplicationClosingEvent.Subscribe(OnAppClosing);

            // A map change rebuilds the layer cache, so the tree is rebuilt from it.
            ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap);

            RanDisconnectCategoriesEvent.Subscribe(OnRanDisconnectCategories);

            // The add, remove, update and reorder layer events patch the root's children in place,
            // while the removed-layer event triggers a full rebuild.
            AddLayerWithoutCategoriesEvent.Subscribe(OnAddLayerWithoutCategories);
            RemoveLayerWithoutCategoriesEvent.Subscribe(OnRemoveLayerWithoutCategories);
            UpdatedCategoryLayerEvent.Subscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
            RemovedCategoryLayerEvent.Subscribe(OnLayerRemoved);

            // The wizard, default-category and collapse-all commands have no predicate and are
            // always enabled.
            _openCategoryWizardCommand = new RelayCommand(() => { ShowCategoryWizard(); }, true);
            _openDefaultCategoryCommand = new RelayCommand(() => { ShowDefaultCategory(); }, true);
            _collapseLayersCommand = new RelayCommand(() => { CollapseLayers(); }, true);
            // Removing a layer's categories is enabled only for exactly one selected non-root
            // layer node.
            _removeLayerCategoriesCommand = new RelayCommand(async () => { await RemoveLayerCategories(); }, () => CanRemoveLayerCategoriesCmd(), true, true);
            _createDefaultCategoriesCommand = new RelayCommand(() => { ShowDefaultCategoryForSelectedLayer(); }, () => CanCreateDefaultCategoriesCmd(), true, true);
            _renameCategoryCommand = new RelayCommand(() => { RenameCategory(); }, () => CanRenameCmd(), true, true);
            // Remove has no predicate. RemoveCategories itself skips non-category items and does
            // nothing when no category is selected.
            _removeCategoryCommand = new RelayCommand(async () => { await RemoveCategories(); }, true);
            // Copy and every property editor share CanEditCategoryPropertyCmd, so they need
            // exactly one selected category in the tree that is not flagged disconnected.
            _copyCategoryCommand = new RelayCommand(async () => { await CopyCategory(); }, () => CanEditCategoryPropertyCmd(), true, true);
            _editCategoryExpressionCommand = new RelayCommand(() => { ShowEditCategoryExpressionPane(); }, () => CanEditCategoryPropertyCmd(), true, true);
            _editCategoryFieldMappingsCommand = new RelayCommand(() => { ShowEditCategoryFieldMappingsPane(); }, () => CanEditCategoryPropertyCmd(), true, true);
            _editCategorySearchFieldsCommand = new RelayCommand(() => { ShowEditCategorySearchFieldsPane(); }, () => CanEditCategoryPropertyCmd(), true, true);
            _editCategorySuggestionTemplateCommand = new RelayCommand(() => { ShowEditCategorySuggestionTemplatePane(); }, () => CanEditCategoryPropertyCmd(), true, true);
            _editCategoryIconsCommand = new RelayCommand(() => { ShowEditCategoryIconPane(); }, () => CanEditCategoryPropertyCmd(), true, true);

            // Rename in the disconnected list needs exactly one selected row there. Remove in the
            // disconnected list has no predicate and returns quietly on an empty selection.
            _renameDisconnectedCategoryCommand = new RelayCommand(() => { RenameDisconnectedCategory(); }, () => ExactlyOneDisconnectedCategorySelected(), true, true);
            _removeDisconnectedCategoryCommand = new RelayCommand(async () => { await RemoveDisconnectedCategories(); }, true);

            // Loads the four context menus that the view reads through the menu properties.
            CreateContextMenus();

            // Any add, remove, rename or update of a category or group leads to a full rebuild
            // through RefreshAfterExternalChange. Single-property updates go to
            // OnUpdateCategoryProperty instead, which patches the affected item.
            AddCategoryEvent.Subscribe(RefreshAfterExternalChange);
            AddDefaultCategoriesEvent.Subscribe(RefreshAfterExternalChange);
            BulkCategoryChangesEvent.Subscribe(RefreshAfterExternalChange);
            RemoveCategoriesEvent.Subscribe(RefreshAfterExternalChange);
            RemoveCategoryEvent.Subscribe(RefreshAfterExternalChange);
            RemoveGroupsAndCategoriesEvent.Subscribe(RefreshAfterExternalChange);
            RemoveGroupEvent.Subscribe(RefreshAfterExternalChange);
            RemoveGroupsEvent.Subscribe(RefreshAfterExternalChange);
            RenameCategoryEvent.Subscribe(RefreshAfterExternalChange);
            // A repaired disconnected category may now match a layer, so it is handled with a full
            // rebuild as well.
            RepairDisconnectedCategoryEvent.Subscribe(OnRepairedDisconnectedCategories);
            UpdateCategoryEvent.Subscribe(RefreshAfterExternalChange);
            UpdateCategoryPropertyEvent.Subscribe(OnUpdateCategoryProperty);
            UpdateGroupEvent.Subscribe(RefreshAfterExternalChange);
        }

        /// <summary>
        /// Runs Dispose if the owner never called it, so the event subscriptions are still removed.
        /// </summary>
        ~ConfigureCategoriesLayers_TreeViewModel()
        {
            if (!_disposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Marks the instance disposed and unsubscribes every handler registered in the
        /// constructor, along with any pending cache-ready subscription. The collections and maps
        /// are left as they are.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;

            ApplicationClosingEvent.Unsubscribe(OnAppClosing);
            ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(OnCacheUpdatedForNewMap);

            RanDisconnectCategoriesEvent.Unsubscribe(OnRanDisconnectCategories);

            AddLayerWithoutCategoriesEvent.Unsubscribe(OnAddLayerWithoutCategories);
            RemoveLayerWithoutCategoriesEvent.Unsubscribe(OnRemoveLayerWithoutCategories);
            UpdatedCategoryLayerEvent.Unsubscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Unsubscribe(OnLayersReordered);
            RemovedCategoryLayerEvent.Unsubscribe(OnLayerRemoved);

            AddCategoryEvent.Unsubscribe(RefreshAfterExternalChange);
            AddDefaultCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            BulkCategoryChangesEvent.Unsubscribe(RefreshAfterExternalChange);
            RemoveCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            RemoveCategoryEvent.Unsubscribe(RefreshAfterExternalChange);
            RemoveGroupsAndCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            RemoveGroupEvent.Unsubscribe(RefreshAfterExternalChange);
            RemoveGroupsEvent.Unsubscribe(RefreshAfterExternalChange);
            RenameCategoryEvent.Unsubscribe(RefreshAfterExternalChange);
            RepairDisconnectedCategoryEvent.Unsubscribe(OnRepairedDisconnectedCategories);
            UpdateCategoryEvent.Unsubscribe(RefreshAfterExternalChange);
            UpdateCategoryPropertyEvent.Unsubscribe(OnUpdateCategoryProperty);
            UpdateGroupEvent.Unsubscribe(RefreshAfterExternalChange);

            // The token exists only while a rebuild is waiting for the cache.
            if (_cacheReadyToken != null)
            {
                IndoorsLayerCacheReadyEvent.Unsubscribe(_cacheReadyToken);
            }
        }

        /// <summary>
        /// Used when the view is shown. If a root node already exists, it only re-expands the root
        /// and any collapsed layer nodes rather than reloading. Otherwise it runs a full rebuild.
        /// </summary>
        internal async void InitializeTree()
        {
            // Shutdown stops any work here.
            if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

            if (IndoorsLayers.Count > 0) //Already loaded/initaliized
            {
                IndoorsLayers[0].IsExpanded = true;//Just restore the root item
                // Copies the children before iterating so that changing IsExpanded cannot disturb
                // the enumeration. Every child of the root is a layer node, so the Cast succeeds.
                var layerViewModels = IndoorsLayers[0].Children.ToList().Cast<ConfigureCategoriesLayers_LayerItemViewModel>().ToList();
                foreach (ConfigureCategoriesLayers_LayerItemViewModel lyrViewModel in layerViewModels.Where(z => z.IsExpanded == false))
                {
                    lyrViewModel.IsExpanded = true;
                }
                return;
            }

            //Load it up!
            await InitializeTreeView();
        }

        /// <summary>
        /// Full rebuild. It discards all nodes and both maps, creates one layer node per cached
        /// layer, fetches the root groups and categories, and then places each category under its
        /// layer or in the disconnected list. Layers the user had collapsed stay collapsed. Every
        /// exception is logged, and the tree is left as far as it was built.
        /// </summary>
        internal async Task InitializeTreeView(List<string> expandLayerForCategoryIds = null)
        {
            if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }
            // With no active map view there is nothing to show, so the current tree is left as it
            // is.
            if (MapUtilities.ActiveMapViewInternal == null) { return; }

            if (!IndoorsModule.LayersCache.IsReady)
            {
                // At most one subscription is held at a time; its token lets the handler and
                // Dispose unsubscribe it.
                if (_cacheReadyToken == null)
                    _cacheReadyToken = IndoorsLayerCacheReadyEvent.Subscribe(InitWhenCacheIsReady);
                // The second check covers a cache that became ready between the first check and
                // the subscription. In that case the build carries on now instead of waiting for
                // an event that has already passed.
                if (!IndoorsModule.LayersCache.IsReady) { return; }
            }

            try
            {
                //Get the collapsed/expanded list before it is cleared
                List<string> collapsedLayerUris = new List<string>();
                // On a first build there is no root yet, so the list stays empty and nothing is
                // re-collapsed.
                if (IndoorsLayers.Count > 0 && IndoorsLayers[0].Children is not null)
                    collapsedLayerUris = GetCollapsedLayerUris(IndoorsLayers[0]);

                //clear the selection
                ItemSelection.ClearSelection();
                SelectedDisconnectedCategories.Clear();
                SelectedIndexDisconnectedCategories = -1;
                // Set before the build starts, so it turns false only when this build finishes and
                // finds no disconnected categories.
                HasDisconnectedCategories = true;
                // The tree shows nothing from here until the new root is added at the end.
                IndoorsLayers.Clear();
                DisconnectedCategories.Clear();

                // Both maps are cleared synchronously on the dispatcher thread, so the clear is
                // finished before this method refills them below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _categoriesFlatList.Clear();
                    _featureLayerViewModels.Clear();
                });

                //root item
                ConfigureCategoriesLayers_LayerItemViewModel rootViewModel = new ConfigureCategoriesLayers_LayerItemViewModel(this, null, ConfigureCategoriesRes.Layers, string.Empty, "");
                _buildingRoot = rootViewModel;

                //Add a feature layer
                foreach (CategoryLayer cachedLayer in IndoorsModule.LayersCache.GetCachedLayers())
                {
                    // Shutdown during the loop returns before the root is added, so the tree stays
                    // empty.
                    if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

                    ConfigureCategoriesLayers_LayerItemViewModel layerVM = new ConfigureCategoriesLayers_LayerItemViewModel(this, rootViewModel, cachedLayer.Layer.Name, cachedLayer.Layer.URI, cachedLayer.ParentGroupLayerName);
                    rootViewModel.Children.Add(layerVM);
                    // The indexer overwrites rather than throws. If two cached layers share a URI,
                    // both nodes stay under the root, but only the last one is in the map and
                    // receives categories.
                    _featureLayerViewModels[cachedLayer.Layer.URI] = layerVM;//create the dictionary here
                }

                List<ConfigureCategoriesLayers_CategoryItemViewModel> disconnecteds = new List<ConfigureCategoriesLayers_CategoryItemViewModel>();

                #region Collect the categories into a flat list for easy look-up during suggest task (separated to their actual feature layer, if exist)
                // The root items are groups or top-level categories, told apart by ItemType below.
                List<CategorySelectorDisplayBasics> rootCategoryIds = await ServiceMethods.GetRootCategoryIds();
                // Another rebuild started during this await and owns _buildingRoot, so this older
                // one stops. For example, build A waits here, build B clears the collections and
                // sets its own root, then A resumes, sees that the roots differ and returns
                // without adding anything, and B finishes the tree.
                if (_buildingRoot != rootViewModel) { return; }

                foreach (CategorySelectorDisplayBasics categoryDisplay in rootCategoryIds)
                {
                    if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

                    // A group adds its own name to the flat list and then fetches the JSON of all
                    // its member categories. Each member records the group's id and name.
                    if (categoryDisplay.ItemType == "group")
                    {
                        // Dictionary.Add throws on a Guid that is already present. The catch below
                        // logs it and the build stops before the root is added, so the tree stays
                        // empty.
                        _categoriesFlatList.Add(categoryDisplay.GetGuid(), categoryDisplay.Name.ToUpper());

                        string jsonStr = await ServiceMethods.GetCategoriesJSON(categoryDisplay.Id);
                        // Same staleness check after each await, for the reason given at the first
                        // one.
                        if (_buildingRoot != rootViewModel) { return; }
                        List<IndoorsCategory> categoriesFromJson = CategoryManager.ParseCategoriesJSON(jsonStr);

                        for (int i = 0; i < categoriesFromJson.Count; i++)
                        {
                            _categoriesFlatList.Add(categoriesFromJson[i].Id, categoriesFromJson[i].Name.ToUpper());

                            // A member goes under a layer only if it is not flagged disconnected
                            // and its LayerUri names a layer node built above. Any other member
                            // goes to the disconnected list.
                            if (!categoriesFromJson[i].Disconnected && _featureLayerViewModels.TryGetValue(categoriesFromJson[i].LayerUri, out ConfigureCategoriesLayers_LayerItemViewModel layer))
                            {
                                ConfigureCategoriesLayers_CategoryItemViewModel childVM = new ConfigureCategoriesLayers_CategoryItemViewModel(this, layer, categoriesFromJson[i], categoryDisplay.Id, categoryDisplay.Name);
                                layer.Children.Add(childVM);
                            }
                            else
                            {
                                //all disconnected categories go to "Category" list
                                categoriesFromJson[i].Disconnected = true;
                                // Disconnected items get no parent layer and are flagged
                                // Disconnected, which disables the property editors for them.
                                ConfigureCategoriesLayers_CategoryItemViewModel childVM = new ConfigureCategoriesLayers_CategoryItemViewModel(this, null, categoriesFromJson[i], categoryDisplay.Id, categoryDisplay.Name);
                                disconnecteds.Add(childVM);
                            }
                        }
                    }
                    else if (categoryDisplay.ItemType == "category")
                    {
                        // A top-level category is fetched on its own. It has no group, so it gets
                        // _EMPTY_ID_ as its group id and a null group name.
                        _categoriesFlatList.Add(categoryDisplay.GetGuid(), categoryDisplay.Name.ToUpper());

                        string jsonStr = await ServiceMethods.GetCategoryJSON(categoryDisplay.Id);
                        // Same staleness check after this await.
                        if (_buildingRoot != rootViewModel) { return; }
                        IndoorsCategory category = CategoryManager.ParseCategoyJSON(jsonStr);

                        // Placed by the same rule as group members: a connected category with a
                        // matching layer goes under that layer, and anything else goes to the
                        // disconnected list.
                        if (!category.Disconnected && _featureLayerViewModels.TryGetValue(category.LayerUri, out ConfigureCategoriesLayers_LayerItemViewModel layer))
                        {
                            ConfigureCategoriesLayers_CategoryItemViewModel childVM = new ConfigureCategoriesLayers_CategoryItemViewModel(this, layer, category, _EMPTY_ID_, null);
                            layer.Children.Add(childVM);
                        }
                        else
                        {
                            //all disconnected categories go to "Category" list
                            category.Disconnected = true;
                            ConfigureCategoriesLayers_CategoryItemViewModel childVM = new ConfigureCategoriesLayers_CategoryItemViewModel(this, null, category, _EMPTY_ID_, null);
                            disconnecteds.Add(childVM);
                        }
                    }
                }

                //order the categories of each feature layer
                foreach (var item in _featureLayerViewModels)
                {
                    // Replaces each non-empty child list with a new collection sorted by category
                    // name. For example, a layer with categories Stairs, Atrium and Office ends up
                    // with Atrium, Office and Stairs. Layer children are all category items, so
                    // the Cast succeeds.
                    if (item.Value.Children.Count > 0)
                        item.Value.Children = new ObservableCollection<TreeViewItemViewModel>(item.Value.Children.Cast<ConfigureCategoriesLayers_CategoryItemViewModel>().OrderBy(c => c.Category.Name));
                }

                #endregion

                // The root is expanded and the saved layers are collapsed before the root is
                // added, so the view receives the finished tree in one step.
                rootViewModel.IsExpanded = true;
                CollapseLayers(rootViewModel, collapsedLayerUris);
                IndoorsLayers.Add(rootViewModel);

                //Disconnected categories
                if (disconnecteds.IsEmpty())
                {
                    // The disconnected list stays empty after being cleared above, and the flag
                    // tells the view there is nothing to show.
                    HasDisconnectedCategories = false;
                    return;
                }

                // The new collection is assigned through the property so that bindings switch to
                // it, sorted by category name like the layer children.
                DisconnectedCategories = new ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel>(disconnecteds.OrderBy(c => c.Category.Name));
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Runs once when the layer cache reports ready. It unsubscribes and clears the token
        /// first, so a later call that finds the cache not ready can subscribe again, and then
        /// rebuilds.
        /// </summary>
        private async void InitWhenCacheIsReady(EventArgs obj)
        {
            if (_cacheReadyToken != null)
            {
                IndoorsLayerCacheReadyEvent.Unsubscribe(_cacheReadyToken);
                _cacheReadyToken = null;
            }
            await InitializeTreeView();
        }

        /// <summary>
        /// Only records that the application is closing, and returns a completed task so shutdown
        /// is not held up.
        /// </summary>
        private Task OnAppClosing(CancelEventArgs arg)
        {
            _isAppClosing = true;
            return Task.CompletedTask;
        }

        //Necessary because the layer is re-added and so cache is re-built
        private async void OnCacheUpdatedForNewMap(EventArgs args)
        {
            // A rebuild here is needed because the layers were re-added and the cache rebuilt for
            // the new map.
            try
            {
                // Skips the rebuild if the application is closing.
                if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }
                await InitializeTreeView();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Disconnecting categories moves them out of their layers, so the whole tree is rebuilt on
        /// the UI dispatcher.
        /// </summary>
        private void OnRanDisconnectCategories(EventArgs args)
        {
            Application.Current.Dispatcher.Invoke(async () => { await InitializeTreeView(); });
        }

        /// <summary>
        /// Adds layer nodes for newly added layers that have no categories, without a full rebuild.
        /// Nothing happens before a first build has created the root. Each node goes to info.Index
        /// when that index is inside the current child list, and otherwise at the end. For example,
        /// with three children, index 1 inserts at position 1, while 5 or -1 appends. Layers are
        /// inserted in the order given, so each index applies to the list as already changed by
        /// earlier inserts.
        /// </summary>
        private void OnAddLayerWithoutCategories(AddCategoryLayerEventArgs args)
        {
            try
            {
                if (IndoorsLayers.Count > 0)
                {
                    // Raised for the length of the change and reset in finally, even when the
                    // change throws.
                    IsReloadingLayers = true;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        bool layerAdded = false;
                        foreach (CategoryLayerInfo info in args.AddedLayersInfo)
                        {
                            ConfigureCategoriesLayers_LayerItemViewModel addedViewModel = new ConfigureCategoriesLayers_LayerItemViewModel(this, IndoorsLayers[0], info.CategoryLayer.Layer.Name, info.CategoryLayer.Layer.URI, info.CategoryLayer.ParentGroupLayerName);
                            if (info.Index > -1 && info.Index < IndoorsLayers[0].Children.Count)
                            {
                                IndoorsLayers[0].Children.Insert(info.Index, addedViewModel);
                            }
                            else
                            {
                                IndoorsLayers[0].Children.Add(addedViewModel);
                            }

                            layerAdded = true;
                        }

                        // The collection instance does not change, so the property notification is
                        // raised explicitly to make bindings re-read IndoorsLayers.
                        if (layerAdded)
                            NotifyPropertyChanged(() => IndoorsLayers);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// Removes the node of each listed URI that has no categories, without a full rebuild. Only
        /// the first node with a matching Id is removed per URI. The layer map is not touched here.
        /// </summary>
        private void OnRemoveLayerWithoutCategories(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                if (IndoorsLayers.Count > 0)
                {
                    IsReloadingLayers = true;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        bool layerRemoved = false;
                        foreach (string layerUri in args.RemovedLayerUris)
                        {
                            foreach (TreeViewItemViewModel child in IndoorsLayers[0].Children)
                            {
                                if (child is ConfigureCategoriesLayers_LayerItemViewModel childVM)
                                {
                                    if (childVM.Id.Equals(layerUri))
                                    {
                                        // The break right after Remove is needed: continuing the
                                        // foreach over the collection just changed would throw on
                                        // the next step.
                                        _ = IndoorsLayers[0].Children.Remove(child);
                                        layerRemoved = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (layerRemoved)
                            NotifyPropertyChanged(() => IndoorsLayers);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        //Triggers when the layer has been updated (using layer properties) - zoom to action, title updated etc.
        //This does not change layer order
        private void OnLayerUpdated(UpdateCategoryLayerEventArgs args)
        {
            // Captured by the dispatcher lambda, which sets it when a node with the updated URI is
            // found.
            bool layerUpdated;
            try
            {
                layerUpdated = false;
                if (IndoorsLayers.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(async () =>
                    {
                        foreach (TreeViewItemViewModel child in IndoorsLayers[0].Children)
                        {
                            if (child is ConfigureCategoriesLayers_LayerItemViewModel childVM)
                            {
                                if (childVM.Id.Equals(args.UpdatedLayerInfo.URI))
                                {
                                    // With a parent group layer the header becomes "group :
                                    // layer", for example "Level 1 : Rooms", and otherwise it is
                                    // the layer name alone.
                                    if (!string.IsNullOrEmpty(args.UpdatedLayerInfo.CategoryLayer.ParentGroupLayerName))
                                    {
                                        childVM.Header = args.UpdatedLayerInfo.CategoryLayer.ParentGroupLayerName + " : " + args.UpdatedLayerInfo.CategoryLayer.Layer.Name;
                                    }
                                    else
                                    {
                                        childVM.Header = args.UpdatedLayerInfo.CategoryLayer.Layer.Name;
                                    }
                                    layerUpdated = true;
                                    break;
                                }
                            }
                        }

                        // No node matches the updated URI, so the tree is rebuilt from the cache.
                        if (!layerUpdated)
                        {
                            await InitializeTreeView();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Moves the root's layer children into the order given by OrderedLayerUris, refreshing
        /// each moved node's header from the cache. For example, children A, B and C with the order
        /// C, A, B move C from 2 to 0, giving C, A, B. A at 1 and B at 2 are then already in place.
        /// </summary>
        private void OnLayersReordered(ReorderCategoryLayerEventArgs args)
        {
            try
            {
                if (IndoorsLayers.Count > 0)
                {
                    IsReloadingLayers = true;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        int newIndex = 0;
                        while (newIndex < args.OrderedLayerUris.Count)
                        {
                            // First throws when no layer node has the URI. The catch below logs
                            // it, and no later entries are moved.
                            TreeViewItemViewModel itemToBePositioned = IndoorsLayers[0].Children.First(item =>
                            {
                                return item is ConfigureCategoriesLayers_LayerItemViewModel layervm
                                    && layervm.Id == args.OrderedLayerUris[newIndex];
                            });

                            if (itemToBePositioned != null)
                            {
                                int currIndex = IndoorsLayers[0].Children.IndexOf(itemToBePositioned);
                                // Index bounds guard the move. An order list longer than the child
                                // list leaves its extra positions without a move.
                                if (currIndex >= 0 && currIndex < IndoorsLayers[0].Children.Count && newIndex < IndoorsLayers[0].Children.Count)
                                {
                                    if (itemToBePositioned is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
                                    {
                                        CategoryLayer layer = IndoorsModule.LayersCache.FindCachedLayer(layerVM.Id);

                                        if (layer != null)
                                        {
                                            if (!string.IsNullOrEmpty(layer.ParentGroupLayerName))
                                            {
                                                layerVM.Header = layer.ParentGroupLayerName + " : " + layer.Layer.Name;
                                            }
                                            else
                                            {
                                                layerVM.Header = layer.Layer.Name;
                                            }
                                        }
                                    }

                                    // Move shifts the items between the two indexes, so earlier
                                    // positions placed by this loop stay fixed while later ones
                                    // are handled.
                                    IndoorsLayers[0].Children.Move(currIndex, newIndex);
                                }
                            }

                            newIndex++;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// Unlike OnRemoveLayerWithoutCategories, this only checks whether any removed URI has a
        /// node in the tree. If one does, it rebuilds the whole tree, so the layer's categories are
        /// placed again from fresh data.
        /// </summary>
        private async void OnLayerRemoved(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                if (IndoorsLayers.Count > 0)
                {
                    bool layerRemoved = false;
                    foreach (string uri in args.RemovedLayerUris)
                    {
                        foreach (TreeViewItemViewModel child in IndoorsLayers[0].Children)
                        {
                            if (child is ConfigureCategoriesLayers_LayerItemViewModel childVM)
                            {
                                if (childVM.Id.Equals(uri))
                                {
                                    layerRemoved = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (layerRemoved)
                    {
                        IsReloadingLayers = true;
                        // The flag stays raised during the awaited rebuild, and finally clears it
                        // whether or not a rebuild ran.
                        await InitializeTreeView();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        ///<summary>If not all, some layers were collapsed by the user</summary>
        private List<string> GetCollapsedLayerUris(ConfigureCategoriesLayers_LayerItemViewModel rootViewModel)
        {
            // Collects the Id (layer URI) of each layer child of the given root whose node is not
            // expanded. The root itself is never included.
            List<string> collapsedUris = new List<string>();
            foreach (TreeViewItemViewModel child in rootViewModel.Children)
            {
                if (child is ConfigureCategoriesLayers_LayerItemViewModel childVM)
                {
                    if (!childVM.IsExpanded)
                        collapsedUris.Add(childVM.Id);
                }
            }
            return collapsedUris;
        }

        private void CollapseLayers(ConfigureCategoriesLayers_LayerItemViewModel rootViewModel, List<string> collapsedUris)
        {
            // Sets IsExpanded to false only for layer nodes whose Id is in the list. Other nodes
            // keep whatever expansion they already have.
            foreach (TreeViewItemViewModel child in rootViewModel.Children)
            {
                if (child is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
                {
                    bool isInList = collapsedUris.Exists(uri => uri.Equals(layerVM.Id));
                    if (isInList)
                    {
                        layerVM.IsExpanded = false;
                    }
                }
            }
        }

        #region Refresh Events

        private void RefreshAfterExternalChange(EventArgs arg)
        {
            // Every subscribed category or group change event comes here. The full rebuild runs on
            // the UI dispatcher and is passed a new empty list.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                List<string> layerIDsOfUpdatedCategories = new List<string>();
                await InitializeTreeView(layerIDsOfUpdatedCategories);
            });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Null items are ignored, so the view may pass an unresolved item.
        /// </summary>
        public void SelectItem(TreeViewItemViewModel item, bool select)
        {
            if (item is not null)
                ItemSelection.SelectItem(item, select);
        }

        /// <summary>
        /// True only for items currently in the tree selection. The disconnected list's selection
        /// is not consulted.
        /// </summary>
        public bool IsSelected(TreeViewItemViewModel item)
        {
            return ItemSelection.SelectedItems.Contains(item);
        }

        #endregion Public Methods

        #region Command Call-bacck methods

        /// <summary>
        /// Opens the create-category wizard. It pre-fills the group with the group of the selected
        /// category only when exactly one category is selected. Otherwise it passes the None
        /// resource text.
        /// </summary>
        internal void ShowCategoryWizard()
        {
            string groupName = CreateCategoryWizardRes.None;
            if (ItemSelection.SelectedItems.Count == 1)
            {
                if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel catVM)
                {
                    groupName = catVM.GroupName;
                }
            }

            IndoorsModule.ShowCreateCategoryWizard(groupName);
        }

        internal void ShowDefaultCategory()
        {
            // Passes string.Empty where ShowDefaultCategoryForSelectedLayer passes a layer URI.
            IndoorsModule.ShowDefaultCategoryWizard(string.Empty);
        }

        internal void ShowDefaultCategoryForSelectedLayer()
        {
            // Reads the first selected item directly. The command predicate has already ensured
            // that exactly one non-root layer with a cached entry is selected.
            if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
            {
                IndoorsModule.ShowDefaultCategoryWizard(IndoorsModule.LayersCache.FindCachedLayer(layerVM.Id).Layer.URI);
            }
        }

        private void OnRepairedDisconnectedCategories(RepairDisconnectedCategoryEventArgs args)
        {
            // A repaired category may now belong under a layer, so the tree is rebuilt on the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                await InitializeTreeView();
            });
        }

        /// <summary>
        /// Collapse all layers.
        /// </summary>
        public void CollapseLayers()
        {
            // Keeps the root expanded and collapses each of its children. It iterates a copy of
            // the children, and does nothing before a first build.
            if (IndoorsLayers.Count > 0 && IndoorsLayers[0].Children is not null)
            {
                IndoorsLayers[0].IsExpanded = true;//Just restore the root item
                foreach (TreeViewItemViewModel child in IndoorsLayers[0].Children.ToList())
                {
                    child.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Deletes every category under the single selected layer node through CategoryManager.
        /// This method does not change the tree itself.
        /// </summary>
        internal async Task RemoveLayerCategories()
        {
            try
            {
                List<Guid> categoryIdsToDelete = new List<Guid>();
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
                    {
                        // Children of a layer node are only category items, so the Cast holds.
                        List<ConfigureCategoriesLayers_CategoryItemViewModel> categories = layerVM.Children.ToList().Cast<ConfigureCategoriesLayers_CategoryItemViewModel>().ToList();
                        foreach (ConfigureCategoriesLayers_CategoryItemViewModel category in categories)
                        {
                            // A category Id that is not a Guid makes Parse throw. The error is
                            // logged and nothing is removed.
                            categoryIdsToDelete.Add(Guid.Parse(category.Id));
                        }

                        // A layer with no categories makes no call.
                        if (!categoryIdsToDelete.IsEmpty())
                        {
                            await CategoryManager.GetCategoryManager().RemoveCategoriesAsync(categoryIdsToDelete);
                        }
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Deletes all category items in the tree selection in one call. Layer nodes in a mixed
        /// selection are skipped, and an empty selection or one without categories makes no call.
        /// </summary>
        internal async Task RemoveCategories()
        {
            try
            {
                var categoryVms = ItemSelection.SelectedItems;
                if (categoryVms.Count > 0)
                {
                    List<Guid> categoryIdsToDelete = new List<Guid>();
                    for (int i = 0; i < categoryVms.Count; i++)
                    {
                        if (categoryVms[i] is ConfigureCategoriesLayers_CategoryItemViewModel catVM)
                        {
                            categoryIdsToDelete.Add(Guid.Parse(catVM.Id));
                        }
                    }

                    if (!categoryIdsToDelete.IsEmpty())
                    {
                        await CategoryManager.GetCategoryManager().RemoveCategoriesAsync(categoryIdsToDelete);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Switches the single selected category item into edit mode. This method does not apply
        /// any name itself.
        /// </summary>
        internal void RenameCategory()
        {
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel catVM)
                    {
                        catVM.InEditMode = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Duplicates the single selected category. It fetches its JSON again from the service,
        /// gives the copy a new Guid and a name not yet used, and adds it to the same group, or at
        /// the top level with Guid.Empty when the group id is empty.
        /// </summary>
        internal async Task CopyCategory()
        {
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    TreeViewItemViewModel itemVM = ItemSelection.SelectedItems[0];
                    if (itemVM is ConfigureCategoriesLayers_CategoryItemViewModel categoryToBeCopied)
                    {
                        IndoorsCategory copiedCategory = CategoryManager.ParseCategoyJSON(await ServiceMethods.GetCategoryJSON(categoryToBeCopied.Id.ToString()));
                        copiedCategory.Id = Guid.NewGuid();
                        copiedCategory.Name = GetCopiedCategoryName(copiedCategory.Name);

                        if (categoryToBeCopied.GroupID != string.Empty)
                        {
                            await CategoryManager.GetCategoryManager().AddCategoryAsync(Guid.Parse(categoryToBeCopied.GroupID), copiedCategory);
                        }
                        else
                        {
                            //It's a category
                            await CategoryManager.GetCategoryManager().AddCategoryAsync(Guid.Empty, copiedCategory);
                        }
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns the name itself if it is unused, or otherwise the name with the first free
        /// number from 2 upward. For example, with LOBBY and LOBBY (2) in the flat list, "Lobby"
        /// matches LOBBY, then "Lobby (2)" matches, so "Lobby (3)" is returned. The suffix is
        /// always added to the original name, never nested. Group names count as used names too.
        /// </summary>
        private string GetCopiedCategoryName(string categoryName)
        {
            string newCategoryName = categoryName;
            int iter = 2;
            bool isPresent;
            do
            {
                isPresent = false;
                foreach (KeyValuePair<Guid, string> kvp in _categoriesFlatList)
                {
                    // The comparison ignores case because the flat list stores names in upper
                    // case. isPresent is reset at the start of each pass, so |= followed by break
                    // only records a single match.
                    isPresent |= kvp.Value.Equals(newCategoryName, StringComparison.OrdinalIgnoreCase);
                    if (isPresent)
                    {
                        break;
                    }
                }

                if (isPresent) { newCategoryName = string.Format("{0} ({1})", categoryName, iter++); }
            } while (isPresent);

            return newCategoryName;
        }

        /// <summary>
        /// Same as RenameCategory, but for the single selected row of the disconnected list.
        /// </summary>
        internal void RenameDisconnectedCategory()
        {
            try
            {
                if (SelectedDisconnectedCategories.Count == 1)
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel catVM = SelectedDisconnectedCategories[0];
                    if (catVM is not null)
                    {
                        catVM.InEditMode = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Deletes all selected rows of the disconnected list in one call. Null rows are skipped,
        /// and an empty selection makes no call.
        /// </summary>
        internal async Task RemoveDisconnectedCategories()
        {
            try
            {
                if (SelectedDisconnectedCategories.Count > 0)
                {
                    List<Guid> categoryIdsToDelete = new List<Guid>();
                    for (int i = 0; i < SelectedDisconnectedCategories.Count; i++)
                    {
                        ConfigureCategoriesLayers_CategoryItemViewModel catVM = SelectedDisconnectedCategories[i];
                        if (catVM is not null)
                        {
                            categoryIdsToDelete.Add(Guid.Parse(catVM.Id));
                        }
                    }

                    if (!categoryIdsToDelete.IsEmpty())
                    {
                        await CategoryManager.GetCategoryManager().RemoveCategoriesAsync(categoryIdsToDelete);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// Loads CategoriesLayersView.xaml from the Indoors assembly as a resource dictionary and
        /// takes the four menus by key. The cast with as gives null for an entry that is not a
        /// ContextMenu. If loading fails, the error is logged and all menus stay null.
        /// </summary>
        private void CreateContextMenus()
        {
            try
            {
                ResourceDictionary categoriesMenusResourceDictionary = new ResourceDictionary();
                categoriesMenusResourceDictionary.Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Indoors;component\\ConfigureCategories\\CategoriesLayersView.xaml", UriKind.RelativeOrAbsolute);

                _rootContextMenu = categoriesMenusResourceDictionary["RootContextMenu"] as ContextMenu;
                _featureLayerContextMenu = categoriesMenusResourceDictionary["FeatureLayerContextMenu"] as ContextMenu;
                _categoryContextMenu = categoriesMenusResourceDictionary["CategoryContextMenu"] as ContextMenu;
                _disconnectedCategoryContextMenu = categoriesMenusResourceDictionary["DisconnectedCategoryContextMenu"] as ContextMenu;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The view reads these to assign a menu by node type: root, layer, category or
        /// disconnected category.
        /// </summary>
        public ContextMenu RootContextMenu
        {
            get { return _rootContextMenu; }
        }

        public ContextMenu FeatureLayerContextMenu
        {
            get { return _featureLayerContextMenu; }
        }

        public ContextMenu CategoryContextMenu
        {
            get { return _categoryContextMenu; }
        }

        public ContextMenu DisconnectedCategoryContextMenu
        {
            get { return _disconnectedCategoryContextMenu; }
        }

        /// <summary>
        /// True only for exactly one selected layer node that is not the root.
        /// </summary>
        internal bool CanRemoveLayerCategoriesCmd()
        {
            if (ItemSelection.SelectedItems.Count == 1)
            {
                if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
                {
                    return !layerVM.IsRootItem;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for exactly one selected non-root layer whose cached entry has renderer infos
        /// or a symbol patch.
        /// </summary>
        internal bool CanCreateDefaultCategoriesCmd()
        {
            bool rtrn = false;
            if (ItemSelection.SelectedItems.Count == 1)
            {
                if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_LayerItemViewModel layerVM)
                {
                    if (!layerVM.IsRootItem)
                    {
                        CategoryLayer cachedLayer = IndoorsModule.LayersCache.FindCachedLayer(layerVM.Id);
                        //Default categories is possible only when less than or 7 unique values.
                        //Instead of doing this check let the categories wizard UI display the message if more categories.
                        if (cachedLayer.RenderingInfos.Count > 0 || cachedLayer.SymbolPatch is not null)
                        {
                            rtrn = true;
                        }
                    }
                }
            }
            return rtrn;
        }

        /// <summary>
        /// True only for exactly one selected category item in the tree.
        /// </summary>
        internal bool CanRenameCmd()
        {
            if (ItemSelection.SelectedItems.Count == 1 && ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel)
                return true;
            return false;
        }

        /// <summary>
        /// True only for exactly one selected category in the tree that is not flagged
        /// disconnected, so copy and the editors are disabled for disconnected categories.
        /// </summary>
        private bool CanEditCategoryPropertyCmd()
        {
            if (ItemSelection.SelectedItems.Count == 1)
            {
                if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                {
                    return !categoryVM.Category.Disconnected;
                }
            }
            return false;
        }

        /// <summary>
        /// Enables rename in the disconnected list.
        /// </summary>
        internal bool ExactlyOneDisconnectedCategorySelected()
        {
            return SelectedDisconnectedCategories.Count == 1;
        }

        #endregion Context Menu

        #region Command properties

        /// <summary>
        /// Each command is exposed as ICommand for XAML binding and returns the instance built in
        /// the constructor.
        /// </summary>
        public ICommand OpenCategoryWizardCommand
        {
            get { return _openCategoryWizardCommand; }
        }

        public ICommand OpenDefaultCategoryCommand
        {
            get { return _openDefaultCategoryCommand; }
        }

        public ICommand CollapseLayersCommand
        {
            get { return _collapseLayersCommand; }
        }

        public ICommand RemoveLayerCategoriesCommand
        {
            get { return _removeLayerCategoriesCommand; }
        }

        public ICommand CreateDefaultCategoriesCommand
        {
            get { return _createDefaultCategoriesCommand; }
        }

        public ICommand RenameCategoryCommand
        {
            get { return _renameCategoryCommand; }
        }

        public ICommand RemoveCategoryCommand
        {
            get { return _removeCategoryCommand; }
        }

        public ICommand CopyCategoryCommand
        {
            get { return _copyCategoryCommand; }
        }

        public ICommand EditCategoryExpressionCommand
        {
            get { return _editCategoryExpressionCommand; }
        }

        public ICommand EditCategoryFieldMappingsCommand
        {
            get { return _editCategoryFieldMappingsCommand; }
        }

        public ICommand EditCategorySearchFieldsCommand
        {
            get { return _editCategorySearchFieldsCommand; }
        }

        public ICommand EditCategorySuggestionTemplateCommand
        {
            get { return _editCategorySuggestionTemplateCommand; }
        }

        public ICommand EditCategoryIconsCommand
        {
            get { return _editCategoryIconsCommand; }
        }

        public ICommand RenameDisconnectedCategoryCommand
        {
            get { return _renameDisconnectedCategoryCommand; }
        }

        public ICommand RemoveDisconnectedCategoryCommand
        {
            get { return _removeDisconnectedCategoryCommand; }
        }

        #endregion Command properties

        #region Edit category Panes

        /// <summary>
        /// Opens the icon editor for the single selected category in the tree. The edit view model
        /// wraps that item's Category object and is passed by ref, so finally disposes whatever the
        /// variable holds when the show call returns, including any replacement.
        /// </summary>
        internal void ShowEditCategoryIconPane()
        {
            EditCategoryIconsViewModel editCatIconsViewModel = null;
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        editCatIconsViewModel = new EditCategoryIconsViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategoryIconsView(ref editCatIconsViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatIconsViewModel?.Dispose();
            }
        }

        /// <summary>
        /// Same pattern for the filter expression editor: it runs only for one selected category
        /// and disposes the view model when the method returns.
        /// </summary>
        internal void ShowEditCategoryExpressionPane()
        {
            EditCategoryExpressionViewModel editCatExpViewModel = null;
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        editCatExpViewModel = new EditCategoryExpressionViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategoryExpressionView(ref editCatExpViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatExpViewModel?.Dispose();
            }
        }

        /// <summary>
        /// Same pattern for the field mappings editor.
        /// </summary>
        internal void ShowEditCategoryFieldMappingsPane()
        {
            EditCategoryFieldMappingsViewModel editCatFMViewModel = null;
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        editCatFMViewModel = new EditCategoryFieldMappingsViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategoryFieldMappingsView(ref editCatFMViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatFMViewModel?.Dispose();
            }
        }

        /// <summary>
        /// Same pattern for the search fields editor.
        /// </summary>
        internal void ShowEditCategorySearchFieldsPane()
        {
            EditCategorySearchFieldsViewModel editCatSPViewModel = null;
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        editCatSPViewModel = new EditCategorySearchFieldsViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategorySearchFieldsView(ref editCatSPViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatSPViewModel?.Dispose();
            }
        }

        /// <summary>
        /// Same pattern for the suggestion template editor.
        /// </summary>
        internal void ShowEditCategorySuggestionTemplatePane()
        {
            EditCategorySuggestionTemplateViewModel editCatSTViewModel = null;
            try
            {
                if (ItemSelection.SelectedItems.Count == 1)
                {
                    if (ItemSelection.SelectedItems[0] is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        editCatSTViewModel = new EditCategorySuggestionTemplateViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategorySuggestionTemplateView(ref editCatSTViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatSTViewModel?.Dispose();
            }
        }

        /// <summary>
        /// Icon editor for the single selected row of the disconnected list rather than the tree
        /// selection. It uses the same ref-and-dispose pattern.
        /// </summary>
        internal void ShowEditDisconnectedCategoryIconPane()
        {
            EditCategoryIconsViewModel editCatIconsViewModel = null;
            try
            {
                if (SelectedDisconnectedCategories.Count == 1)
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel categoryVM = SelectedDisconnectedCategories[0];
                    if (categoryVM is not null)
                    {
                        editCatIconsViewModel = new EditCategoryIconsViewModel(categoryVM.Category);
                        IndoorsModule.ShowEditCategoryIconsView(ref editCatIconsViewModel);
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                editCatIconsViewModel?.Dispose();
            }
        }

        #region Manage Update to categories

        /// <summary>
        /// Patches one property of one category in place instead of rebuilding. It dispatches on
        /// which property changed, ignores the handlers' results and does nothing for other values.
        /// </summary>
        private async void OnUpdateCategoryProperty(IndoorsUpdateItemEventArgs args)
        {
            string id = args.Id.ToString();

            switch (args.Updated)
            {
                case IndoorsUpdateItemEventArgs.UpdatedProperty.Icons:
                    await OnUpdateIcons(id);
                    break;

                case IndoorsUpdateItemEventArgs.UpdatedProperty.Expression:
                    await OnUpdateCategoryExpression(id);
                    break;

                case IndoorsUpdateItemEventArgs.UpdatedProperty.FieldMappings:
                    await OnUpdateCategoryFieldMappings(id);
                    break;

                case IndoorsUpdateItemEventArgs.UpdatedProperty.SearchFields:
                    await OnUpdateCategorySearchFields(id);
                    break;

                case IndoorsUpdateItemEventArgs.UpdatedProperty.SuggestionTemplate:
                    await OnUpdateCategorySuggestionTemplate(id);
                    break;

                default:
                    //Not a valid updated event
                    break;
            }
        }

        /// <summary>
        /// Linear search for a category item by Id over the layer nodes in the map. It returns null
        /// when none matches, and never searches the disconnected list.
        /// </summary>
        private ConfigureCategoriesLayers_CategoryItemViewModel FindTreeViewItem(string findItemId)
        {
            foreach (KeyValuePair<string, ConfigureCategoriesLayers_LayerItemViewModel> kvp in _featureLayerViewModels)
            {
                foreach (var item in kvp.Value.Children)
                {
                    if (item is ConfigureCategoriesLayers_CategoryItemViewModel categoryVM)
                    {
                        if (categoryVM.Id.Equals(findItemId))
                            return categoryVM;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches the category's base JSON and copies the three icon names and images onto the
        /// matching item. It searches the tree first and then the disconnected list, the only
        /// updater that searches both. It returns true only if an item was updated.
        /// </summary>
        private async Task<bool> OnUpdateIcons(string itemId)
        {
            bool updated = false;
            CategoryBase baseObject = new CategoryBase();

            try
            {
                string categoryJSON = await ServiceMethods.GetCategoryBaseJSON(itemId);
                // Empty JSON returns false. The finally block still disposes baseObject.
                if (string.IsNullOrEmpty(categoryJSON))
                {
                    return false;
                }

                if (baseObject.DeserializeJSON(categoryJSON))
                {
                    //Search the layer categories first, then the disconnected ones
                    ConfigureCategoriesLayers_CategoryItemViewModel treeViewVM = FindTreeViewItem(itemId);

                    if (treeViewVM is not null)
                    {
                        treeViewVM.Category.LargeIconName = baseObject.LargeIconName;
                        treeViewVM.Category.LargeIcon = baseObject.LargeIcon;
                        treeViewVM.Category.MediumIconName = baseObject.MediumIconName;
                        treeViewVM.Category.MediumIcon = baseObject.MediumIcon;
                        treeViewVM.Category.SmallIconName = baseObject.SmallIconName;
                        treeViewVM.Category.SmallIcon = baseObject.SmallIcon;
                        updated = true;
                    }
                    else
                    {
                        ConfigureCategoriesLayers_CategoryItemViewModel disconnectedCategoryVM = DisconnectedCategories.FirstOrDefault(c => c.Category.Id.ToString() == itemId);
                        if (disconnectedCategoryVM is not null)
                        {
                            disconnectedCategoryVM.Category.LargeIconName = baseObject.LargeIconName;
                            disconnectedCategoryVM.Category.LargeIcon = baseObject.LargeIcon;
                            disconnectedCategoryVM.Category.MediumIconName = baseObject.MediumIconName;
                            disconnectedCategoryVM.Category.MediumIcon = baseObject.MediumIcon;
                            disconnectedCategoryVM.Category.SmallIconName = baseObject.SmallIconName;
                            disconnectedCategoryVM.Category.SmallIcon = baseObject.SmallIcon;
                            updated = true;
                        }
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                baseObject.Dispose();
            }

            return updated;
        }

        /// <summary>
        /// Copies the new filter expression onto the matching tree item. Disconnected categories
        /// are not updated here.
        /// </summary>
        private async Task<bool> OnUpdateCategoryExpression(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();

            try
            {
                string categoryJSON = await ServiceMethods.GetCategoryBaseJSON(categoryId);
                if (string.IsNullOrEmpty(categoryJSON))
                {
                    return false;
                }

                if (updatedCategory.DeserializeJSON(categoryJSON))
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel treeViewVM = FindTreeViewItem(categoryId);

                    if (treeViewVM is not null)
                    {
                        treeViewVM.Category.FilterExpression = updatedCategory.FilterExpression;
                        updated = true;
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                updatedCategory.Dispose();
            }

            return updated;
        }

        /// <summary>
        /// Copies the filter expression and every mapped field name onto the matching tree item. It
        /// returns false for empty JSON, a failed parse or no matching item.
        /// </summary>
        private async Task<bool> OnUpdateCategoryFieldMappings(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();

            try
            {
                string categoryJSON = await ServiceMethods.GetCategoryBaseJSON(categoryId);
                if (string.IsNullOrEmpty(categoryJSON))
                {
                    return false;
                }

                if (updatedCategory.DeserializeJSON(categoryJSON))
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel treeViewVM = FindTreeViewItem(categoryId);

                    if (treeViewVM is not null)
                    {
                        treeViewVM.Category.FilterExpression = updatedCategory.FilterExpression;
                        treeViewVM.Category.UniqueIdFieldName = updatedCategory.UniqueIdFieldName;
                        treeViewVM.Category.DisplayFieldName = updatedCategory.DisplayFieldName;
                        treeViewVM.Category.SubtitleFieldName = updatedCategory.SubtitleFieldName;
                        treeViewVM.Category.FacilityIdFieldName = updatedCategory.FacilityIdFieldName;
                        treeViewVM.Category.FacilityNameFieldName = updatedCategory.FacilityNameFieldName;
                        treeViewVM.Category.LevelIdFieldName = updatedCategory.LevelIdFieldName;
                        treeViewVM.Category.LevelNameFieldName = updatedCategory.LevelNameFieldName;
                        treeViewVM.Category.LevelNumberFieldName = updatedCategory.LevelNumberFieldName;
                        treeViewVM.Category.VerticalOrderFieldName = updatedCategory.VerticalOrderFieldName;
                        treeViewVM.Category.WorkOrderIdFieldName = updatedCategory.WorkOrderIdFieldName;
                        treeViewVM.Category.WorkOrderTitleFieldName = updatedCategory.WorkOrderTitleFieldName;
                        treeViewVM.Category.WorkOrderPriorityFieldName = updatedCategory.WorkOrderPriorityFieldName;
                        treeViewVM.Category.WorkOrderStatusFieldName = updatedCategory.WorkOrderStatusFieldName;
                        treeViewVM.Category.WorkOrderCreatedOnFieldName = updatedCategory.WorkOrderCreatedOnFieldName;
                        treeViewVM.Category.WorkOrderCreatedByFieldName = updatedCategory.WorkOrderCreatedByFieldName;
                        treeViewVM.Category.WorkOrderAssignedToFieldName = updatedCategory.WorkOrderAssignedToFieldName;
                        updated = true;
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                updatedCategory.Dispose();
            }

            return updated;
        }

        /// <summary>
        /// Clears and refills the item's existing SearchFields list instead of replacing it, so
        /// anything holding that list sees the new fields.
        /// </summary>
        private async Task<bool> OnUpdateCategorySearchFields(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();

            try
            {
                string categoryJSON = await ServiceMethods.GetCategoryBaseJSON(categoryId);
                if (string.IsNullOrEmpty(categoryJSON))
                {
                    return false;
                }

                if (updatedCategory.DeserializeJSON(categoryJSON))
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel treeViewVM = FindTreeViewItem(categoryId);

                    if (treeViewVM is not null)
                    {
                        treeViewVM.Category.SearchFields.Clear();
                        treeViewVM.Category.SearchFields.AddRange(updatedCategory.SearchFields);
                        updated = true;
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                updatedCategory.Dispose();
            }

            return updated;
        }

        /// <summary>
        /// Copies the suggestion template onto the matching tree item, on the same terms as the
        /// other updaters.
        /// </summary>
        private async Task<bool> OnUpdateCategorySuggestionTemplate(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();

            try
            {
                string categoryJSON = await ServiceMethods.GetCategoryBaseJSON(categoryId);
                if (string.IsNullOrEmpty(categoryJSON))
                {
                    return false;
                }

                if (updatedCategory.DeserializeJSON(categoryJSON))
                {
                    ConfigureCategoriesLayers_CategoryItemViewModel treeViewVM = FindTreeViewItem(categoryId);

                    if (treeViewVM is not null)
                    {
                        treeViewVM.Category.SuggestionTemplate = updatedCategory.SuggestionTemplate;
                        updated = true;
                    }
                }
            }
            catch (COMException comEx)
            {
                Logger.Error(comEx);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                updatedCategory.Dispose();
            }

            return updated;
        }

        #endregion Manage Update to categories

        #endregion

        #region Public properties

        /// <summary>
        /// Multi-selection for the tree nodes. It is set only in the constructor, and the rebuild
        /// clears it.
        /// </summary>
        public TreeViewSelection ItemSelection { get; private set; }

        /// <summary>
        /// Setting the property raises a change notification.
        /// </summary>
        public ObservableCollection<ConfigureCategoriesLayers_LayerItemViewModel> IndoorsLayers
        {
            get { return _indoorsLayers; }
            set { SetProperty(ref _indoorsLayers, value, () => IndoorsLayers); }
        }

        /// <summary>
        /// Assigning a new collection notifies the view, which is how the rebuild shows the sorted
        /// disconnected list.
        /// </summary>
        public ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel> DisconnectedCategories
        {
            get { return _disconnectedCategories; }
            set { SetProperty(ref _disconnectedCategories, value, () => DisconnectedCategories); }
        }

        public ObservableCollection<ConfigureCategoriesLayers_CategoryItemViewModel> SelectedDisconnectedCategories
        {
            get { return _selectedDisconnectedCategories; }
            set { SetProperty(ref _selectedDisconnectedCategories, value, () => SelectedDisconnectedCategories); }
        }

        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        public int SelectedIndexDisconnectedCategories
        {
            get { return _selectedIndexDisconnectedCategories; }
            set { SetProperty(ref _selectedIndexDisconnectedCategories, value, () => SelectedIndexDisconnectedCategories); }
        }

        /// <summary>
        /// The view can hide the disconnected list when this is false.
        /// </summary>
        public bool HasDisconnectedCategories
        {
            get { return _hasDisconnectedCategories; }
            set { SetProperty(ref _hasDisconnectedCategories, value, () => HasDisconnectedCategories); }
        }

        /// <summary>
        /// Raised while layer nodes are being added, removed, reordered or rebuilt after a removal.
        /// Each handler resets it in finally.
        /// </summary>
        public bool IsReloadingLayers { get; set; }

        #endregion Public properties
    }
}
