/*
 * Runs the form for creating or editing a launch action. It holds the item being edited, a list of
 * category layers and a category tree that the user can check as targets, and a list of targets
 * that no longer resolve. PopulateTargetsAsync loads the item and builds the layer list from the
 * layers cache. It then builds the category tree from service calls and collects disconnected and
 * deleted targets. Subscribed layer and category events rebuild these lists and carry the current
 * checks across. Validate decides whether the apply command is enabled and sets the bound
 * description, link and target flags. SaveLaunchActionItem writes the selection into the item,
 * adds or edits it through the manager, clears the form and sends the parent back to its list
 * view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Implements IMultiSelectTreeViewModel and exposes ItemSelection for the category tree's
    /// multi-selection; most changes to bound collections are made inside
    /// Application.Current.Dispatcher.Invoke.
    /// </summary>
    internal class LaunchActionViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        #region Private Variables
        /// <summary>
        /// Owning dock pane view model. Validate reads its LaunchActions to detect duplicate
        /// descriptions, and saving or going back sets its SelectedViewModel to itself so the pane
        /// shows its list again.
        /// </summary>
        private LaunchActionDockPaneViewModel _parent;
        /// <summary>
        /// Item being created or edited. PopulateTargetsAsync replaces it, and ClearForm resets its
        /// fields in place.
        /// </summary>
        private AppLaunchActionItem _appLaunchActionItem;
        /// <summary>
        /// Lock registered with BindingOperations for CategoryLayers in the constructor.
        /// </summary>
        private readonly object _collectionLock = new();

        /// <summary>
        /// Lock registered with BindingOperations for DisconnectedTargets in the constructor.
        /// </summary>
        private readonly object _collectionLock_disconnectedTargets = new();
        private ObservableCollection<CategoryLayer> _categoryLayers = new ObservableCollection<CategoryLayer>();
        /// <summary>
        /// Ids of every group, subcategory and standalone category returned by the last
        /// GetCategoryListAsync, disconnected ones included; FindDeletedCategoryTargets treats any
        /// saved category id missing here as deleted.
        /// </summary>
        private List<Guid> _allCategories = [];

        /// <summary>
        /// Top-level tree nodes: groups, with their connected subcategories as Children, plus
        /// connected standalone categories.
        /// </summary>
        private ObservableCollection<LaunchAction_CategoryGroupViewModel> _categories = new ObservableCollection<LaunchAction_CategoryGroupViewModel>();

        /// <summary>
        /// Starts with the same message and icon that Validate sets for an empty description.
        /// </summary>
        private string _descriptionInfo = LaunchActionRes.DescriptionInfo;
        private string _descriptionIconStyleName = "InfoEllipse";
        /// <summary>
        /// True at start because a new item has no description yet.
        /// </summary>
        private bool isDescriptionEmpty = true;
        private bool isDescriptionDuplicate = false;
        private bool isDescriptionError = false;
        private bool isLinksValid = false;
        /// <summary>
        /// Backing value for IsTargetsValid; the public getter also requires DisconnectedTargets to
        /// be empty.
        /// </summary>
        private bool isTargetsValid = false;
        /// <summary>
        /// True when PopulateTargetsAsync received an existing item. It turns on disconnected-layer
        /// tracking and makes SaveLaunchActionItem edit rather than add.
        /// </summary>
        private bool inEditMode = false;
        private bool isAllCategoriesSelected;
        private bool isAllLayersSelected;
        /// <summary>
        /// Backing value for HasDisconnectedTargets, recomputed as DisconnectedTargets.Count &gt; 0
        /// after most changes to that list.
        /// </summary>
        public bool hasDisconnectedTargets;
        /// <summary>
        /// Mixed list of LaunchActionDisconnectedLayer, LaunchActionDisconnectedCategory and
        /// LaunchActionDeletedCategory entries; any entry makes Validate fail.
        /// </summary>
        private ObservableCollection<ViewModelBase> disconnectedTargets = new ObservableCollection<ViewModelBase>();


        /// <summary>
        /// Commands exposed through OpenLaunchActionList and ApplyLaunchAction.
        /// </summary>
        private RelayCommand _openLaunchActionList, _applyLaunchAction;
        #endregion Private Variables
        #region Public Methods
        /// <summary>
        /// Builds the commands, subscribes to layer and category events and registers the
        /// collection locks. PopulateTargetsAsync must still run before the form shows real data.
        /// </summary>
        public LaunchActionViewModel(LaunchActionDockPaneViewModel parent)
        {
            Parent = parent;
            // Placeholder item so that bindings and Validate have a non-null item before
            // PopulateTargetsAsync assigns the real one.
            _appLaunchActionItem = new AppLaunchActionItem();

            _openLaunchActionList = new RelayCommand(() => ShowLaunchActionListView(), true);
            // Apply runs SaveLaunchActionItem, and its enabled state comes from
            // CanApplyLauncActionCmd, which is Validate.
            _applyLaunchAction = new RelayCommand(async () => await SaveLaunchActionItem(), () => CanApplyLauncActionCmd(), true, true);
            ItemSelection = new TreeViewSelection();

            // Layer added or removed events edit CategoryLayers directly; reorder and update
            // events rebuild it from the cache.
            AddedCategoryLayerEvent.Subscribe(OnCategoryLayerAdded);
            RemovedCategoryLayerEvent.Subscribe(OnCategoryLayerRemoved);
            ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
            UpdatedCategoryLayerEvent.Subscribe(OnLayersUpdated);

            // Every category or group change goes to OnUpdateCategories, which rebuilds the tree
            // and keeps the current checks.
            AddCategoryEvent.Subscribe(OnUpdateCategories);
            AddDefaultCategoriesEvent.Subscribe(OnUpdateCategories);
            AddGroupEvent.Subscribe(OnUpdateCategories);
            BulkCategoryChangesEvent.Subscribe(OnUpdateCategories);
            GroupCategoriesEvent.Subscribe(OnUpdateCategories);
            MoveCategoriesEvent.Subscribe(OnUpdateCategories);
            MoveGroupsEvent.Subscribe(OnUpdateCategories);
            RemoveCategoriesEvent.Subscribe(OnUpdateCategories);
            RemoveCategoryEvent.Subscribe(OnUpdateCategories);
            RemoveGroupsAndCategoriesEvent.Subscribe(OnUpdateCategories);
            RemoveGroupEvent.Subscribe(OnUpdateCategories);
            RemoveGroupsEvent.Subscribe(OnUpdateCategories);
            RenameCategoryEvent.Subscribe(OnUpdateCategories);
            UpdateCategoryEvent.Subscribe(OnUpdateCategories);
            UpdateGroupEvent.Subscribe(OnUpdateCategories);
            RepairDisconnectedCategoryEvent.Subscribe(OnUpdateCategories);

            // Allows access to the ObservableCollection from other threads
            BindingOperations.EnableCollectionSynchronization(CategoryLayers, _collectionLock);
            BindingOperations.EnableCollectionSynchronization(DisconnectedTargets, _collectionLock_disconnectedTargets);
        }

        // Destructor
        ~LaunchActionViewModel()
        {
            // Unsubcribe here so that the viewModel can be deallocated and reused if needed
            AddedCategoryLayerEvent.Unsubscribe(OnCategoryLayerAdded);
            RemovedCategoryLayerEvent.Unsubscribe(OnCategoryLayerRemoved);
            ReorderdCategoryLayersEvent.Unsubscribe(OnLayersReordered);
            UpdatedCategoryLayerEvent.Unsubscribe(OnLayersUpdated);
            AddCategoryEvent.Unsubscribe(OnUpdateCategories);
            AddGroupEvent.Unsubscribe(OnUpdateCategories);
            AddDefaultCategoriesEvent.Unsubscribe(OnUpdateCategories);
            BulkCategoryChangesEvent.Unsubscribe(OnUpdateCategories);
            GroupCategoriesEvent.Unsubscribe(OnUpdateCategories);
            MoveCategoriesEvent.Unsubscribe(OnUpdateCategories);
            MoveGroupsEvent.Unsubscribe(OnUpdateCategories);
            RemoveCategoriesEvent.Unsubscribe(OnUpdateCategories);
            RemoveCategoryEvent.Unsubscribe(OnUpdateCategories);
            RemoveGroupsAndCategoriesEvent.Unsubscribe(OnUpdateCategories);
            RemoveGroupEvent.Unsubscribe(OnUpdateCategories);
            RemoveGroupsEvent.Unsubscribe(OnUpdateCategories);
            RenameCategoryEvent.Unsubscribe(OnUpdateCategories);
            UpdateCategoryEvent.Unsubscribe(OnUpdateCategories);
            UpdateGroupEvent.Unsubscribe(OnUpdateCategories);

        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Takes a snapshot of the checked layers first, because GetFlattenedLayerList clears
        /// CategoryLayers and then re-checks layers by working URI. Exceptions are logged and not
        /// rethrown, since this runs as an event handler.
        /// </summary>
        private void OnLayersUpdated(UpdateCategoryLayerEventArgs obj)
        {
            try
            {
                List<CategoryLayer> selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                GetFlattenedLayerList(selectedLayers);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Same rebuild as OnLayersUpdated; the new order comes from the cache, and checks are
        /// carried over by working URI.
        /// </summary>
        private void OnLayersReordered(ReorderCategoryLayerEventArgs obj)
        {
            try
            {
                List<CategoryLayer> selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                GetFlattenedLayerList(selectedLayers);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Puts each added layer into CategoryLayers at its position in the cache. In edit mode it
        /// also turns a reappearing disconnected layer back into a checked one.
        /// </summary>
        private void OnCategoryLayerAdded(AddCategoryLayerEventArgs args)
        {
            bool existingLayer = false;
            List<CategoryLayer> cLayers = new List<CategoryLayer>();
            try
            {
            // Only cached layers with rendering infos or a symbol patch count here, so the insert
            // position comes from this filtered list.
            cLayers = IndoorsModule.LayersCache.GetCachedLayers().Where(w => (w.RenderingInfos.Count > 0 || w.SymbolPatch != null)).ToList();

                // CategoryLayers and DisconnectedTargets are bound to the UI, so changes happen on
                // the dispatcher thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var addedLayer in args.AddedLayersInfo)
                    {
                        int indexOfAddedCategoryLayer = cLayers.FindIndex(x => x.GetWorkingURI() == addedLayer.CategoryLayer.GetWorkingURI());

                        // A layer whose working URI matches a disconnected layer entry gets
                        // checked, and that entry is dropped so it no longer blocks Validate.
                        if (InEditMode && DisconnectedTargets.Count > 0)
                        {
                            existingLayer = DisconnectedTargets.Any(x => x is LaunchActionDisconnectedLayer lda && lda.LayerUri == addedLayer.CategoryLayer.GetWorkingURI());
                            if (existingLayer) // There is no need to remove/add layer to layersCache, only remove disconnectedLayer and set check to true
                            {
                                addedLayer.CategoryLayer.IsCategoryLayerSelected = true;
                                // RemoveDisconnectedLaunchActionLayer matches on LayerUri only, so
                                // a new instance with the same URI finds the existing entry.
                                RemoveDisconnectedLaunchActionLayer(new LaunchActionDisconnectedLayer(addedLayer.CategoryLayer.Layer.Name, addedLayer.CategoryLayer.GetWorkingURI(), true, this));
                            }
                        }

                        // We need to make sure the layers we receive from the argument are added to the list in the proper reverse order
                        if (indexOfAddedCategoryLayer > -1 && CategoryLayers.Count >= indexOfAddedCategoryLayer)
                        {
                            // Insert accepts an index up to Count. For example, filtered index 3
                            // with 3 entries appends at position 3; with only 2 entries the else
                            // branch calls Add instead.
                            CategoryLayers.Insert(indexOfAddedCategoryLayer, addedLayer.CategoryLayer);
                        }
                        else
                        {
                            CategoryLayers.Add(addedLayer.CategoryLayer);
                        }

                    }
                });

                // Rebuilds the category tree after the layers change; null is passed because
                // OnUpdateCategories never reads its argument.
                OnUpdateCategories(null);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// For each removed URI, takes the first matching layer out of CategoryLayers and the
        /// item's layer lists. In edit mode a checked layer becomes a disconnected target.
        /// </summary>
        private void OnCategoryLayerRemoved(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                if (CategoryLayers.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        foreach (var layerUri in args.RemovedLayerUris)
                        {
                            // The break after Remove is needed, because continuing to enumerate
                            // CategoryLayers after changing it would throw
                            // InvalidOperationException.
                            foreach (var clayer in CategoryLayers)
                            {
                                if (clayer != null)
                                {
                                    CategoryLayer currentCategoryLayer = clayer as CategoryLayer;
                                    if (currentCategoryLayer.GetWorkingURI().Equals(layerUri))
                                    {
                                        CategoryLayers.Remove(clayer);

                                        // LayerUris, LayerNames, LayerUrls and MapServiceLayerIds
                                        // are index-aligned. The index is read before
                                        // LayerUris.Remove so the same slot comes out of the other
                                        // three. For example, with URIs [a, b, c], removing b
                                        // removes index 1 everywhere.
                                        if (AppLaunchActionItem.LayerUris.Contains(layerUri))
                                        {
                                            int indexOfLayer = AppLaunchActionItem.LayerUris.IndexOf(layerUri);
                                            AppLaunchActionItem.LayerUris.Remove(layerUri);
                                            AppLaunchActionItem.LayerNames.RemoveAt(indexOfLayer);
                                            AppLaunchActionItem.LayerUrls.RemoveAt(indexOfLayer);
                                            AppLaunchActionItem.MapServiceLayerIds.RemoveAt(indexOfLayer);
                                        }

                                        // The removed layer object is still in hand, so its name
                                        // and URI build the disconnected entry the user must
                                        // resolve before Validate passes.
                                        if (InEditMode && clayer.IsCategoryLayerSelected)
                                        {
                                            AddDisconnectedLaunchActionLayer(new LaunchActionDisconnectedLayer(clayer.Layer.Name, clayer.GetWorkingURI(), true, this));
                                        }

                                        // Called once per matched removed URI, so removing several
                                        // layers rebuilds the category tree several times.
                                        OnUpdateCategories(null);
                                        break;
                                    }
                                }
                            }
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
        /// Async void event target. It keeps the current checks, rebuilds the tree, then re-derives
        /// the category entries in DisconnectedTargets; layer entries are left as they are.
        /// </summary>
        private async void OnUpdateCategories(EventArgs obj)
        {
            // Category entries are dropped first because GetCategoryListAsync and
            // FindDeletedCategoryTargets add them again. They are collected into a separate list
            // so DisconnectedTargets is not changed while it is being enumerated.
            List<ViewModelBase> removeTargets = new List<ViewModelBase>();
            foreach (ViewModelBase target in DisconnectedTargets)
            {
                if (target is LaunchActionDisconnectedCategory || target is LaunchActionDeletedCategory)
                {
                    removeTargets.Add(target);
                }
            }
            if (removeTargets.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var target in removeTargets)
                    {
                        DisconnectedTargets.Remove(target);
                    }
                });
            }

            // Records checked ids of top-level nodes and their direct children as strings, so the
            // rebuild can restore them.
            List<string> selectedCategories = new List<string>();

            foreach (LaunchAction_CategoryGroupViewModel category in Categories)
            {
                if (category.IsCategorySelected)
                {
                    selectedCategories.Add(category.Id.ToString());
                }

                if (category.Children.Count > 0)
                {
                    foreach (LaunchAction_CategoryGroupViewModel child in category.Children)
                    {
                        if (child.IsCategorySelected)
                        {
                            selectedCategories.Add(child.Id.ToString());
                        }
                    }
                }
            }

            try
            {
                // Order matters: the rebuild refills _allCategories, which
                // FindDeletedCategoryTargets reads, and sorting comes last so it covers every
                // entry that was added.
                await GetCategoryListAsync(selectedCategories);
                FindDeletedCategoryTargets();
                SortDisconnectedTargets();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Throws away the form's state, switches the pane back to its list view and reloads the
        /// list from the parent.
        /// </summary>
        private async void ShowLaunchActionListView()
        {
            ClearForm();

            Parent.SelectedViewModel = Parent;
            await Parent.GetLaunchActionItems();
        }

        /// <summary>
        /// Fetches root entries from the service, fetches each group's subcategories, builds a new
        /// tree away from the bound collection and swaps it in on the dispatcher. A node is checked
        /// when selectedCategories contains its id or, failing that, when the item's saved
        /// LaunchActionCategories contain it.
        /// </summary>
        internal async Task GetCategoryListAsync(List<string> selectedCategories = null)
        {
            // Reset so that FindDeletedCategoryTargets compares only against ids from this load.
            _allCategories.Clear();

            List<CategorySelectorDisplayBasics> rootIds = await ServiceMethods.GetRootCategoryIds();
            List<LaunchAction_CategoryGroupViewModel> categoriesList = [];
            List<ViewModelBase> addDisconnectedTargets = [];

            for (int i = 0; i < rootIds.Count; i++)
            {
                CategorySelectorDisplayBasics rootBasics = rootIds[i];

                // Stops as soon as the app is closing. Because the swap has not happened yet,
                // Categories and DisconnectedTargets stay unchanged.
                if (IndoorsExtension.IsAppClosing)
                {
                    return;
                }

                // Root entries whose type is neither "group" nor "category" are skipped and not
                // added to _allCategories.
                if (rootBasics.GetItemType() == "group")
                {
                    GroupId indoorGroup = new GroupId();
                    indoorGroup.Id = new Guid(rootBasics.GetId());
                    indoorGroup.Name = rootBasics.GetName();

                    _allCategories.Add(indoorGroup.Id);

                    var response = await ServiceMethods.GetCategoriesJSON(indoorGroup.Id.ToString());
                    List<IndoorsCategory> subCategories = CategoryManager.ParseCategoriesJSON(response);

                    LaunchAction_CategoryGroupViewModel groupVM = new LaunchAction_CategoryGroupViewModel(this, indoorGroup.Name, indoorGroup.Id.ToString(), null, true);

                    // An id missing from selectedCategories can still end up checked through the
                    // saved categories, since the else-if consults them whenever the first test
                    // fails.
                    if (selectedCategories != null && selectedCategories.Contains(groupVM.Id.ToString()))
                    {
                        groupVM.IsCategorySelected = true;
                    }
                    else if (AppLaunchActionItem.LaunchActionCategories.Count > 0 && AppLaunchActionItem.LaunchActionCategories.Find((LaunchActionCategory lpc) => lpc.Id.ToString() == groupVM.Id) != null)
                    {
                        groupVM.IsCategorySelected = true;
                    }

                    groupVM.Children.Clear();

                    // Counts only connected subcategories that are checked; disconnected ones are
                    // never added to this count.
                    var subcategoryTotalSelected = 0;
                    if (subCategories.Count > 0)
                    {
                        for (int j = 0; j < subCategories.Count; j++)
                        {
                            _allCategories.Add(subCategories[j].Id);

                            LaunchAction_CategoryGroupViewModel subCategory = new LaunchAction_CategoryGroupViewModel(this, subCategories[j].Name, subCategories[j].Id.ToString(), groupVM, false);
                            if (selectedCategories != null && selectedCategories.Contains(subCategory.Id.ToString()))
                            {
                                subCategory.IsCategorySelected = true;
                            }
                            else if (AppLaunchActionItem.LaunchActionCategories.Count > 0 && AppLaunchActionItem.LaunchActionCategories.Find((LaunchActionCategory lpc) => lpc.Id.ToString() == subCategory.Id) != null)
                            {
                                subCategory.IsCategorySelected = true;
                            }

                            // Disconnected subcategories stay out of the tree. Only checked ones
                            // become disconnected targets, carrying their index j and parent group
                            // id.
                            if (!subCategories[j].Disconnected)
                            {
                                groupVM.Children.Add(subCategory);

                                if (subCategory.IsCategorySelected)
                                {
                                    subcategoryTotalSelected++;
                                }
                            }

                            if (subCategories[j].Disconnected)
                            {
                                if (subCategory.IsCategorySelected)
                                {
                                    LaunchActionDisconnectedCategory ldc = new LaunchActionDisconnectedCategory(subCategories[j].Name, subCategories[j].Id, j, indoorGroup.Id, this);
                                    addDisconnectedTargets.Add(ldc);
                                }
                            }
                        }
                    }

                    // we should close the tree if the group and all the subcategories are not selected
                    if (subcategoryTotalSelected == 0 && subCategories.Count > 0)
                    {
                        // A group with subcategories is unchecked when none of its connected
                        // subcategories is checked, and checked when the count equals
                        // subCategories.Count. That total includes disconnected ones, so with 3
                        // subcategories, 1 disconnected and 2 checked, 2 ≠ 3 and the group keeps
                        // its earlier state. A group with no subcategories keeps its own check.
                        groupVM.IsCategorySelected = false;
                    }
                    // we should activate the tree if all the subcategories are selected
                    else if (subCategories.Count > 0 && subcategoryTotalSelected == subCategories.Count)
                    {
                        groupVM.IsCategorySelected = true;
                    }

                    categoriesList.Add(groupVM);
                }
                else if (rootBasics.GetItemType() == "category")
                {
                    // A standalone category is fetched and parsed individually instead of through
                    // a group listing.
                    var response = await ServiceMethods.GetCategoryJSON(rootBasics.GetId().ToString());
                    IndoorsCategory standaloneCategory = CategoryManager.ParseCategoyJSON(response);

                    _allCategories.Add(standaloneCategory.Id);

                    LaunchAction_CategoryGroupViewModel standaloneCategoryVM = new LaunchAction_CategoryGroupViewModel(this, standaloneCategory.Name, standaloneCategory.Id.ToString(), null, false);

                    standaloneCategoryVM.Children.Clear();
                    if (selectedCategories != null && selectedCategories.Contains(standaloneCategoryVM.Id.ToString()))
                    {
                        standaloneCategoryVM.IsCategorySelected = true;
                    }
                    else if (AppLaunchActionItem.LaunchActionCategories.Count > 0 && AppLaunchActionItem.LaunchActionCategories.Find((LaunchActionCategory lpc) => lpc.Id.ToString() == standaloneCategoryVM.Id) != null)
                    {
                        standaloneCategoryVM.IsCategorySelected = true;
                    }

                    // Disconnected standalone categories are not shown. When checked, they become
                    // disconnected targets with root index i and Guid.Empty in the group position.
                    if (!standaloneCategory.Disconnected)
                    {
                        categoriesList.Add(standaloneCategoryVM);
                    }

                    if (standaloneCategory.Disconnected)
                    {
                        if (standaloneCategoryVM.IsCategorySelected)
                        {
                            LaunchActionDisconnectedCategory ldc = new LaunchActionDisconnectedCategory(standaloneCategory.Name, standaloneCategory.Id, i, Guid.Empty, this);
                            addDisconnectedTargets.Add(ldc);
                        }
                    }
                }
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Empties the old collection, then assigns a new one, which raises the Categories
                // property change for bindings.
                Categories.Clear();
                Categories = categoriesList.ToObservableCollection();

                // Looks only at top-level nodes; an empty tree gives false.
                IsAllCategoriesSelected = categoriesList.Count > 0 && categoriesList.All(category => category.IsCategorySelected) ? true : false;

                if (addDisconnectedTargets.Count > 0)
                {
                    foreach (var discTarget in addDisconnectedTargets)
                    {
                        DisconnectedTargets.Add(discTarget);
                    }
                }
                // Also counts layer entries already in DisconnectedTargets.
                HasDisconnectedTargets = DisconnectedTargets.Count > 0;
            });
        }
        /// <summary>
        /// Orders DisconnectedTargets by display name: the layer name, or the category name for
        /// both category kinds. The sorted list replaces the collection on the dispatcher, so
        /// bindings receive a new instance.
        /// </summary>
        private void SortDisconnectedTargets()
        {
            try
            {
                if (DisconnectedTargets.IsEmpty())
                {
                    return;
                }

                Dictionary<string, ViewModelBase> sortedDT = new Dictionary<string, ViewModelBase>();

                foreach (ViewModelBase target in DisconnectedTargets)
                {
                    string key = string.Empty;
                    if (target is LaunchActionDisconnectedLayer)
                    {
                        // Any other entry type keeps the empty key.
                        key = (target as LaunchActionDisconnectedLayer).LayerName;
                    }
                    else if (target is LaunchActionDisconnectedCategory)
                    {
                        key = (target as LaunchActionDisconnectedCategory).CategoryName;
                    }
                    else if (target is LaunchActionDeletedCategory)
                    {
                        key = (target as LaunchActionDeletedCategory).CategoryName;
                    }

                    // Repeated names get a numeric suffix so the dictionary accepts them. For
                    // example, three layers named Rooms get the keys Rooms, Rooms(1) and Rooms(2).
                    // The suffix affects only the sort key, not the entry itself.
                    if (sortedDT.ContainsKey(key))
                    {
                        int i = 1;
                        string newKey = $"{key}({i++})";
                        while (sortedDT.ContainsKey(newKey))
                        {
                            newKey = $"{key}({i++})";
                        }

                        key = newKey;
                    }
                    sortedDT.Add(key, target);
                }

                // OrderBy on strings uses the default culture-sensitive comparer.
                var result = sortedDT.OrderBy(entry => entry.Key);
                var sortedVMs = new List<ViewModelBase>();

                foreach (var kvPair in result)
                {
                    sortedVMs.Add(kvPair.Value);
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets = sortedVMs.ToObservableCollection();
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Adds a LaunchActionDeletedCategory for each saved category id that the last
        /// GetCategoryListAsync did not see, so it must run after that method has filled
        /// _allCategories.
        /// </summary>
        private void FindDeletedCategoryTargets()
        {
            if (AppLaunchActionItem?.LaunchActionCategories != null && AppLaunchActionItem.LaunchActionCategories.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var lac in AppLaunchActionItem.LaunchActionCategories)
                    {
                        if (_allCategories.Exists((Guid c) => c == lac.Id) is false)
                        {
                            LaunchActionDeletedCategory ldc = new LaunchActionDeletedCategory(lac.Name, lac.Id, this);
                            DisconnectedTargets.Add(ldc);
                        }
                    }
                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });
            }
        }

        /// <summary>
        /// Rebuilds CategoryLayers from the full layers cache, unlike the filtered list
        /// OnCategoryLayerAdded uses. Checks come from selectedLayers when it is non-empty,
        /// otherwise from the item's saved LayerUris. With no active map nothing changes.
        /// </summary>
        private void GetFlattenedLayerList(List<CategoryLayer> selectedLayers = null)
        {
            Map m = MapUtilities.ActiveMap;

            ObservableCollection<CategoryLayer> layers = new ObservableCollection<CategoryLayer>();
            if (m != null)
            {
                layers = IndoorsModule.LayersCache.GetCachedLayers();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    CategoryLayers.Clear();
                    foreach (var clayer in layers)
                    {
                        if (selectedLayers != null && selectedLayers.Count > 0)
                        {
                            if (selectedLayers.Find((CategoryLayer x) => x.GetWorkingURI() == clayer.GetWorkingURI()) != null)
                            {
                                // Flags are only ever set to true here, never cleared.
                                clayer.IsCategoryLayerSelected = true;
                            }
                        }
                        else if (AppLaunchActionItem.LayerUris.Count > 0 && AppLaunchActionItem.LayerUris.Find((string x) => x == clayer.GetWorkingURI()) != null)
                        {
                            clayer.IsCategoryLayerSelected = true;
                        }

                        CategoryLayers.Add(clayer);
                    }

                    // In edit mode, compares the saved URIs with the rebuilt list to find layers
                    // that are gone.
                    if (InEditMode && AppLaunchActionItem.LayerUris.Count > 0 && AppLaunchActionItem.LayerNames.Count > 0)
                    {
                        CheckDisconnectedLayers();
                    }

                    // An empty layer list gives false.
                    IsAllLayersSelected = CategoryLayers.Count > 0 && CategoryLayers.All(category => category.IsCategoryLayerSelected) ? true : false;
                });
            }
        }

        /// <summary>
        /// Each saved URI with no matching layer in CategoryLayers becomes a disconnected layer.
        /// This happens only when LayerNames and LayerUris have equal length, so that names[i]
        /// belongs to uris[i]. It runs inside the caller's Dispatcher.Invoke, and the nested Invoke
        /// in AddDisconnectedLaunchActionLayer runs directly on that same thread.
        /// </summary>
        private void CheckDisconnectedLayers()
        {
            for (int i = 0; i < AppLaunchActionItem.LayerUris.Count; i++)
            {
                if (CategoryLayers.Any(x => x.GetWorkingURI() == AppLaunchActionItem.LayerUris[i]) is false)
                {
                    if (AppLaunchActionItem.LayerNames.Count == AppLaunchActionItem.LayerUris.Count)
                    {
                        LaunchActionDisconnectedLayer ldl = new LaunchActionDisconnectedLayer(AppLaunchActionItem.LayerNames[i], AppLaunchActionItem.LayerUris[i], true, this);
                        AddDisconnectedLaunchActionLayer(ldl);
                    }
                }
            }

            HasDisconnectedTargets = DisconnectedTargets.Count > 0;
        }

        /// <summary>
        /// Entry point when the form opens. A null argument starts a new item in create mode;
        /// otherwise that item is edited. Layers load first because CheckDisconnectedLayers needs
        /// InEditMode and the item already set, then categories, deleted categories and sorting
        /// follow.
        /// </summary>
        internal async Task PopulateTargetsAsync(AppLaunchActionItem selectedItem = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Cleared so that entries from a previously opened launch action do not carry
                // over.
                DisconnectedTargets.Clear(); // clear this list every time the launch action is accessed	
                HasDisconnectedTargets = false;
            });

            if (selectedItem != null)
            {
                // Assigns the passed object itself, so edits in the form change that instance
                // directly.
                AppLaunchActionItem = selectedItem;
                InEditMode = true;
            }
            else
            {
                AppLaunchActionItem = new AppLaunchActionItem();
                InEditMode = false;
            }

            GetFlattenedLayerList();

            await GetCategoryListAsync();

            FindDeletedCategoryTargets();
            SortDisconnectedTargets();
        }

        /// <summary>
        /// Saves the item through the manager, then clears the form and returns the pane to its
        /// list.
        /// </summary>
        private async Task SaveLaunchActionItem()
        {
            // Passing true rebuilds only the four layer lists from CategoryLayers;
            // LaunchActionCategories is saved as it currently stands on the item.
            UpdateVMProperties(true);

            // IsTargetsValid's getter is false whenever DisconnectedTargets has entries, so such
            // items are flagged.
            AppLaunchActionItem.HasInvalidTargets = !IsTargetsValid;

            // Reads and resets the backing field directly, so no InEditMode change notification is
            // raised here.
            if (inEditMode)
            {
                await AppLaunchActionManager.GetAppLaunchActionManager().EditAppLaunchActionItemAsync(AppLaunchActionItem);
                inEditMode = false;
            }
            else
            {
                // New items get a fresh id; edited items keep theirs, which Validate's duplicate
                // check uses to skip the item itself.
                AppLaunchActionItem.LaunchActionId = Guid.NewGuid();

                await AppLaunchActionManager.GetAppLaunchActionManager().AddAppLaunchActionItemAsync(AppLaunchActionItem);
            }

            ClearForm();

            Parent.SelectedItem = null;
            Parent.SelectedViewModel = Parent;
        }

        /// <summary>
        /// Resets the current item's fields and lists in place rather than replacing the item, and
        /// empties the tree, layer list, selection and disconnected targets.
        /// </summary>
        internal void ClearForm()
        {
            AppLaunchActionItem.LaunchActionDescription = string.Empty;
            AppLaunchActionItem.LaunchActionLabel = string.Empty;
            AppLaunchActionItem.IsWebUrlEnabled = true;
            AppLaunchActionItem.IsMobileUrlEnabled = false;
            AppLaunchActionItem.WebLayerUrl = string.Empty;
            AppLaunchActionItem.MobileLayerUrl = string.Empty;

            AppLaunchActionItem.LaunchActionCategories.Clear();
            AppLaunchActionItem.LayerUris.Clear();
            AppLaunchActionItem.LayerNames.Clear();
            AppLaunchActionItem.LayerUrls.Clear();
            AppLaunchActionItem.MapServiceLayerIds.Clear();

            SelectedCategories.Clear();
            SelectedLayers.Clear();
            SelectedLayerNames.Clear();
            SelectedLayerUrls.Clear();
            SelectedLayerMapServiceIds.Clear();

            Categories.Clear(); // This is essential so that the categories list doesn't persist after the user closes the window before saving a launch action.            

            // Layers are unchecked before removal because GetFlattenedLayerList only ever sets the
            // flag to true and never back to false.
            foreach (CategoryLayer clayer in CategoryLayers)
            {
                clayer.IsCategoryLayerSelected = false;
            }

            CategoryLayers.Clear();

            ItemSelection?.ClearSelection();

            HasDisconnectedTargets = false;
            DisconnectedTargets.Clear();
        }
        /// <summary>
        /// Can-execute for the apply command. Each call runs Validate, which also updates the bound
        /// validation properties.
        /// </summary>
        private bool CanApplyLauncActionCmd()
        {
            return Validate();
        }

        /// <summary>
        /// Runs every rule even after one fails, so every bound flag stays current. It returns
        /// false if any rule fails.
        /// </summary>
        internal bool Validate()
        {
            bool isValid = true;

            IsTargetsValid = true;

            //Description validation           
            if (AppLaunchActionItem.LaunchActionDescription.Trim() == string.Empty)
            {
                IsDescriptionEmpty = true;
                IsDescriptionError = false;
                DescriptionInfo = LaunchActionRes.DescriptionInfo;
                DescriptionIconStyleName = "InfoEllipse";

                isValid = false;
                IsDescriptionDuplicate = false;
            }
            else if (_parent.LaunchActions.Count > 0 &&
                _parent.LaunchActions.Any(x => x.LaunchActionDescription.ToLower() == AppLaunchActionItem.LaunchActionDescription.ToLower() && x.LaunchActionId != AppLaunchActionItem.LaunchActionId))
            {
                // The duplicate test ignores case through ToLower. For example, Open Map matches
                // an existing open map unless both share the same LaunchActionId.
                IsDescriptionEmpty = false;
                IsDescriptionError = true;
                DescriptionInfo = LaunchActionRes.DescriptionDuplicate;
                DescriptionIconStyleName = "GenericError16";

                isValid = false;
                IsDescriptionDuplicate = true;
            }
            else
            {
                IsDescriptionEmpty = false;
                IsDescriptionError = false;
                DescriptionInfo = LaunchActionRes.DescriptionInfo;
                IsDescriptionDuplicate = false;
                DescriptionIconStyleName = "InfoEllipse";
            }

            // Only an exact empty string fails here, and no bound flag is set for the label.
            if (AppLaunchActionItem.LaunchActionLabel == string.Empty)
            {
                isValid = false;
            }

            //Link Url validation
            if (AppLaunchActionItem.WebLayerUrl == string.Empty && AppLaunchActionItem.MobileLayerUrl == string.Empty)
            {
                IsLinksValid = false;
                isValid = false;
            }
            else
            {
                bool isUrlInvalid = false;

                if (AppLaunchActionItem.WebLayerUrl != string.Empty)
                {
                    //Validate if the url is valid
                    if (!(AppLaunchActionItem.WebLayerUrl.StartsWith("http://") || AppLaunchActionItem.WebLayerUrl.StartsWith("https://")) || !Uri.TryCreate(AppLaunchActionItem.WebLayerUrl, UriKind.Absolute, out Uri uriResult) || !Uri.IsWellFormedUriString(uriResult.AbsoluteUri, UriKind.Absolute))
                    {
                        IsLinksValid = false;
                        isValid = false;
                        isUrlInvalid = true;
                    }
                }

                // Skipped once the web URL has failed. The mobile URL has no scheme prefix rule,
                // only the absolute-URI and well-formed checks.
                if (!isUrlInvalid && AppLaunchActionItem.MobileLayerUrl != string.Empty)
                {
                    //Validate if the url is valid
                    if (!Uri.TryCreate(AppLaunchActionItem.MobileLayerUrl, UriKind.Absolute, out Uri uriResult) || !Uri.IsWellFormedUriString(uriResult.AbsoluteUri, UriKind.Absolute))
                    {
                        IsLinksValid = false;
                        isValid = false;
                        isUrlInvalid = true;
                    }
                }

                if (!isUrlInvalid)
                {
                    // An enabled link must have a URL. The else-if means only the web case is
                    // reported when both are enabled and empty. IsLinksValid becomes true only in
                    // the final branch.
                    if (AppLaunchActionItem.IsWebUrlEnabled && AppLaunchActionItem.WebLayerUrl == string.Empty)
                    {
                        IsLinksValid = false;
                        isValid = false;
                    }
                    else if (AppLaunchActionItem.IsMobileUrlEnabled && AppLaunchActionItem.MobileLayerUrl == string.Empty)
                    {
                        IsLinksValid = false;
                        isValid = false;
                    }
                    else
                    {
                        IsLinksValid = true;
                    }
                }
            }

            //for now validation is done only if there's nothing in the selection
            bool isLayerSelected = CategoryLayers.Any(i => i.IsCategoryLayerSelected);
            // Flattens top-level nodes and their direct children to see whether any category is
            // checked. Targets need at least one checked layer or category.
            bool selectedCatFound = Categories.ToList()
            .SelectMany(n => (new[] { n }).Concat(n.Children)).ToList().Cast<LaunchAction_CategoryGroupViewModel>().ToList()
            .Any(i => i.IsCategorySelected);

            if (!isLayerSelected && !selectedCatFound)
            {
                IsTargetsValid = false;
                isValid = false;
            }

            //check all the group should have a child list not equal to 0
            foreach (LaunchAction_CategoryGroupViewModel catgoryGroup in Categories)
            {
                // A checked group with children but no checked child fails. For example, a checked
                // group with 4 children, none checked, makes targets invalid.
                if (catgoryGroup.IsCategorySelected && catgoryGroup.Children.Count > 0)
                {
                    if (catgoryGroup.Children.Cast<LaunchAction_CategoryGroupViewModel>().ToList().Where(n => n.IsCategorySelected).ToList().Count == 0)
                    {
                        isValid = false;
                        IsTargetsValid = false;
                    }
                }
            }

            // Any disconnected or deleted entry blocks saving until the user resolves it.
            if (DisconnectedTargets.Count > 0)
            {
                IsTargetsValid = false;
                isValid = false;
            }

            // No active map blocks saving without setting any bound flag.
            if (MapUtilities.ActiveMap == null)
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Copies the current selection into the item; true leaves LaunchActionCategories
        /// untouched. Each layer list is built from CategoryLayers in the same order, so the four
        /// lists stay index-aligned.
        /// </summary>
        public void UpdateVMProperties(bool updateLayersOnly = false)
        {
            if (updateLayersOnly is false)
            {
                AppLaunchActionItem.LaunchActionCategories = SelectedCategories;
            }

            AppLaunchActionItem.LayerUris = SelectedLayers;
            AppLaunchActionItem.LayerNames = SelectedLayerNames;
            AppLaunchActionItem.LayerUrls = SelectedLayerUrls;

            AppLaunchActionItem.MapServiceLayerIds = SelectedLayerMapServiceIds;
        }

        /// <summary>
        /// Builds a new list on every read. A checked group and its checked children are all
        /// included, each as its own entry with the node's Header as name.
        /// </summary>
        private List<LaunchActionCategory> SelectedCategories
        {
            get
            {
                List<LaunchActionCategory> selectedCategories = new();

                foreach (var category in Categories)
                {
                    if (category.IsCategorySelected)
                    {
                        selectedCategories.Add(new LaunchActionCategory(Guid.Parse(category.Id), category.Header, false));
                    }

                    if (category.Children.Count > 0)
                    {
                        foreach (LaunchAction_CategoryGroupViewModel child in category.Children)
                        {
                            if (child.IsCategorySelected)
                            {
                                selectedCategories.Add(new LaunchActionCategory(Guid.Parse(child.Id), child.Header, false));
                            }
                        }
                    }
                }
                return selectedCategories;
            }
        }

        /// <summary>
        /// Working URIs of the checked layers, in CategoryLayers order.
        /// </summary>
        private List<string> SelectedLayers
        {
            get
            {
                List<string> uris = new();
                var selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                if (selectedLayers != null && selectedLayers.Count > 0)
                {
                    foreach (var layer in selectedLayers)
                    {
                        uris.Add(layer.GetWorkingURI());
                    }
                }

                return uris;
            }
        }

        /// <summary>
        /// Names of the checked layers, in the same order as SelectedLayers.
        /// </summary>
        private List<string> SelectedLayerNames
        {
            get
            {
                List<string> names = new();
                var selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                if (selectedLayers != null && selectedLayers.Count > 0)
                {
                    foreach (var layer in selectedLayers)
                    {
                        names.Add(layer.Layer.Name);
                    }
                }

                return names;
            }
        }

        /// <summary>
        /// A layer gets its dynamic map service URL only when that URL is set and the sublayer id
        /// is not -1. Otherwise it gets an empty string, which keeps this list the same length as
        /// the URI list.
        /// </summary>
        private List<string> SelectedLayerUrls
        {
            get
            {
                List<string> urls = new();
                var selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                if (selectedLayers != null && selectedLayers.Count > 0)
                {
                    foreach (var layer in selectedLayers)
                    {
                        string url = string.Empty;

                        if (!String.IsNullOrEmpty(layer.DynamicMapServiceUrl) && layer.DynamicMapServiceSublayerId != -1)
                        {
                            url = layer.DynamicMapServiceUrl;
                        }

                        urls.Add(url);
                    }
                }

                return urls;
            }
        }

        /// <summary>
        /// Sublayer ids copied as they are, -1 included, in the same order as the other
        /// selected-layer lists.
        /// </summary>
        private List<int> SelectedLayerMapServiceIds
        {
            get
            {
                List<int> ids = new();
                var selectedLayers = CategoryLayers?.Where(layer => layer.IsCategoryLayerSelected)?.ToList();
                if (selectedLayers != null && selectedLayers.Count > 0)
                {
                    foreach (var layer in selectedLayers)
                    {
                        int u = layer.DynamicMapServiceSublayerId;

                        ids.Add(u);
                    }
                }

                return ids;
            }
        }

        /// <summary>
        /// Finds the entry by LayerUri, so any instance with the same URI works as the key.
        /// </summary>
        internal void RemoveDisconnectedLaunchActionLayer(LaunchActionDisconnectedLayer launchActionDisconnectedLayer)
        {
            ViewModelBase disconnectedLayer = DisconnectedTargets.Where(x => x is LaunchActionDisconnectedLayer lda && lda.LayerUri == launchActionDisconnectedLayer.LayerUri).FirstOrDefault();
            if (disconnectedLayer != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets.Remove(disconnectedLayer);
                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });
            }
        }

        /// <summary>
        /// Adds the entry only if no layer entry with the same URI exists, then re-sorts the list.
        /// </summary>
        internal void AddDisconnectedLaunchActionLayer(LaunchActionDisconnectedLayer launchActionDisconnectedLayer)
        {
            ViewModelBase duplicateLayer = DisconnectedTargets.Where(x => x is LaunchActionDisconnectedLayer lda && lda.LayerUri == launchActionDisconnectedLayer.LayerUri).FirstOrDefault();

            if (duplicateLayer == null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets.Add(launchActionDisconnectedLayer);
                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });

                SortDisconnectedTargets();
            }
        }

        /// <summary>
        /// Resolves a disconnected layer by checking the layer whose URI is updatedLayerUri. That
        /// layer is removed and reinserted at its own index, so collection observers get remove and
        /// add notifications for it. UpdateVMProperties(true) then rebuilds the item's layer lists
        /// from the checked layers, dropping the old URI.
        /// </summary>
        internal void UpdateLaunchActionLayer(LaunchActionDisconnectedLayer launchActionDisconnectedLayer, string updatedLayerUri, string updatedLayerName)
        {
            ViewModelBase disconnectedLayer = DisconnectedTargets.Where(x => x is LaunchActionDisconnectedLayer lda && lda.LayerUri == launchActionDisconnectedLayer.LayerUri).FirstOrDefault();
            if (disconnectedLayer != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    int categoryIndex = AppLaunchActionItem.LayerUris.IndexOf(launchActionDisconnectedLayer.LayerUri);
                    DisconnectedTargets.Remove(launchActionDisconnectedLayer);
                    CategoryLayer clayer = CategoryLayers.Where(x => x.GetWorkingURI() == updatedLayerUri).FirstOrDefault();
                    int index = CategoryLayers.IndexOf(clayer);
                    CategoryLayers.Remove(clayer);
                    clayer.IsCategoryLayerSelected = true;
                    CategoryLayers.Insert(index, clayer);

                    UpdateVMProperties(true);

                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });
            }
        }
        /// <summary>
        /// Drops a disconnected category: removes its entry, unchecks any top-level node or direct
        /// child with its id, and removes the first matching saved category from the item.
        /// </summary>
        internal void RemoveDisconnectedLaunchActionCategory(LaunchActionDisconnectedCategory launchActionDisconnectedCategory)
        {
            ViewModelBase disconnectedCategory = DisconnectedTargets.Where(x => x is LaunchActionDisconnectedCategory ldc && ldc.CategoryId == launchActionDisconnectedCategory.CategoryId).FirstOrDefault();
            if (disconnectedCategory != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets.Remove(disconnectedCategory);
                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });

                string deletedCategoryId = launchActionDisconnectedCategory.CategoryId.ToString();
                foreach (LaunchAction_CategoryGroupViewModel group in Categories)
                {
                    if (group.Id == deletedCategoryId)
                    {
                        group.IsCategorySelected = false;
                    }
                    else if (group.Children.Count > 0)
                    {
                        foreach (LaunchAction_CategoryGroupViewModel catCategory in group.Children)
                        {
                            if (catCategory.Id == deletedCategoryId)
                            {
                                catCategory.IsCategorySelected = false;
                            }
                        }
                    }
                }

                foreach (LaunchActionCategory lac in AppLaunchActionItem.LaunchActionCategories)
                {
                    if (lac.Id == launchActionDisconnectedCategory.CategoryId)
                    {
                        AppLaunchActionItem.LaunchActionCategories.Remove(lac);
                        // Returning right after Remove stops the foreach, which would otherwise
                        // throw when it continues over the changed list.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Drops a deleted category's entry and its first matching saved category from the item;
        /// the return after Remove ends the enumeration before it continues over the changed list.
        /// </summary>
        internal void RemoveDeletedLaunchActionCategory(LaunchActionDeletedCategory launchActionDeletedCategory)
        {
            ViewModelBase deletedCategory = DisconnectedTargets.Where(x => x is LaunchActionDeletedCategory lac && lac.CategoryId == launchActionDeletedCategory.CategoryId).FirstOrDefault();
            if (deletedCategory != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets.Remove(deletedCategory);
                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });

                foreach (LaunchActionCategory lac in AppLaunchActionItem.LaunchActionCategories)
                {
                    if (lac.Id == launchActionDeletedCategory.CategoryId)
                    {
                        AppLaunchActionItem.LaunchActionCategories.Remove(lac);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a disconnected category. Its entry is removed, and the category is added to the
        /// current checks. The tree is rebuilt, deleted entries are re-derived and sorted, and then
        /// categories and layers are copied into the item.
        /// </summary>
        internal async void UpdateLaunchActionCategory(LaunchActionDisconnectedCategory launchActionDisconnectedCategory)
        {
            ViewModelBase disconnectedCategory = DisconnectedTargets.Where(x => x is LaunchActionDisconnectedCategory ldc && ldc.CategoryId == launchActionDisconnectedCategory.CategoryId).FirstOrDefault();

            if (disconnectedCategory != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisconnectedTargets.Remove(launchActionDisconnectedCategory);

                    HasDisconnectedTargets = DisconnectedTargets.Count > 0;
                });


                // Current checks are read from the tree through SelectedCategories, and the
                // repaired id is added if missing so the rebuild checks it.
                List<string> selectedCategories = new List<string>();
                foreach (LaunchActionCategory category in SelectedCategories)
                {
                    selectedCategories.Add(category.Id.ToString());
                }
                if (selectedCategories.Contains(launchActionDisconnectedCategory.CategoryId.ToString()) is false)
                {
                    selectedCategories.Add(launchActionDisconnectedCategory.CategoryId.ToString());
                }

                await GetCategoryListAsync(selectedCategories);
                FindDeletedCategoryTargets();
                SortDisconnectedTargets();

                // False, so the rebuilt category selection is written to LaunchActionCategories
                // along with the layer lists.
                UpdateVMProperties(false);
            }
        }
        #endregion Private Methods

        #region Properties            
        public LaunchActionDockPaneViewModel Parent
        {
            get => _parent;
            set
            {
                SetProperty(ref _parent, value, () => Parent);
            }
        }

        public ObservableCollection<CategoryLayer> CategoryLayers
        {
            get => _categoryLayers;
            set
            {
                SetProperty(ref _categoryLayers, value, () => CategoryLayers);
            }

        }
        public AppLaunchActionItem AppLaunchActionItem
        {
            get => _appLaunchActionItem;
            set
            {
                SetProperty(ref _appLaunchActionItem, value, () => AppLaunchActionItem);
            }
        }
        public ObservableCollection<LaunchAction_CategoryGroupViewModel> Categories
        {
            get => _categories;
            set
            {
                SetProperty(ref _categories, value, () => Categories);
            }

        }
        public string DescriptionInfo
        {
            get => _descriptionInfo;
            set
            {
                SetProperty(ref _descriptionInfo, value, () => DescriptionInfo);
            }

        }
        public string DescriptionIconStyleName
        {
            get => _descriptionIconStyleName;
            set
            {
                SetProperty(ref _descriptionIconStyleName, value, () => DescriptionIconStyleName);
            }
        }

        public bool IsDescriptionEmpty
        {
            get => isDescriptionEmpty;
            set
            {
                SetProperty(ref isDescriptionEmpty, value, () => IsDescriptionEmpty);
            }
        }

        public bool IsDescriptionDuplicate
        {
            get => isDescriptionDuplicate;
            set
            {
                SetProperty(ref isDescriptionDuplicate, value, () => IsDescriptionDuplicate);
            }
        }

        public bool IsDescriptionError
        {
            get => isDescriptionError;
            set
            {
                SetProperty(ref isDescriptionError, value, () => IsDescriptionError);
            }
        }

        public bool IsLinksValid
        {
            get => isLinksValid;
            set
            {
                SetProperty(ref isLinksValid, value, () => IsLinksValid);
            }
        }

        public bool IsTargetsValid
        {
            // Reports false while DisconnectedTargets has any entry, whatever value was last
            // stored.
            get => isTargetsValid && DisconnectedTargets.IsEmpty();
            set
            {
                SetProperty(ref isTargetsValid, value, () => IsTargetsValid);
            }
        }

        public bool InEditMode
        {
            get => inEditMode;
            set
            {
                SetProperty(ref inEditMode, value, () => InEditMode);
            }
        }


        /// <summary>
        /// Chooses the edit or create header from InEditMode.
        /// </summary>
        public string LaunchActionHeaderText => InEditMode ? LaunchActionRes.LaunchActionEditHeader : LaunchActionRes.LaunchActionCreateHeader;

        public bool IsAllCategoriesSelected
        {
            get => isAllCategoriesSelected;
            set
            {
                SetProperty(ref isAllCategoriesSelected, value, () => IsAllCategoriesSelected);
            }
        }

        public bool IsAllLayersSelected
        {
            get => isAllLayersSelected;
            set
            {
                SetProperty(ref isAllLayersSelected, value, () => IsAllLayersSelected);
            }
        }
        /// <summary>
        /// Created in the constructor; ClearForm clears its selection.
        /// </summary>
        public TreeViewSelection ItemSelection { get; private set; }

        public bool HasDisconnectedTargets
        {
            get => hasDisconnectedTargets;
            set
            {
                SetProperty(ref hasDisconnectedTargets, value, () => HasDisconnectedTargets);
            }
        }

        /// <summary>
        /// SortDisconnectedTargets replaces this collection with a newly built one.
        /// </summary>
        public ObservableCollection<ViewModelBase> DisconnectedTargets
        {
            get => disconnectedTargets;
            set
            {
                SetProperty(ref disconnectedTargets, value, () => DisconnectedTargets);
            }
        }

        /// <summary>
        /// Bound commands: one returns to the list view, the other saves and is enabled by
        /// Validate.
        /// </summary>
        public ICommand OpenLaunchActionList => _openLaunchActionList;
        public ICommand ApplyLaunchAction => _applyLaunchAction;

        #endregion Properties
    }


}
