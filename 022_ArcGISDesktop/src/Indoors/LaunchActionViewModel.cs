/*
 * Backs the form that creates an app launch action. It holds the AppLaunchActionItem being edited,
 * a tree of categories and groups, and the category layers that can be chosen as targets.
 * PopulateTargetsAsync fills both target lists, and the handlers subscribed in the constructor
 * rebuild them when layers or categories change while keeping the current checks.
 * UpdateVMProperties copies the checked targets into the item. Validate sets the flags bound to
 * the form and gates the apply command, which saves the item under a new Guid, resets the form
 * through ClearForm and points the dock pane back at its own view model.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class LaunchActionViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        #region Fields
        private LaunchActionDockPaneViewModel _parent;
        private ObservableCollection<CategoryLayer> _categoryLayers = new ObservableCollection<CategoryLayer>();
        private AppLaunchActionItem _appLaunchActionItem;
        private ObservableCollection<LaunchAction_CategoryGroupViewModel> _categories = new ObservableCollection<LaunchAction_CategoryGroupViewModel>();
        /// <summary>
        /// These initial values match the empty-description branch of Validate, so the form shows
        /// the info text and icon before Validate first runs.
        /// </summary>
        private string _descriptionInfo = LaunchActionRes.DescriptionInfo;
        private string _descriptionIconStyleName = "InfoEllipse";
        private bool isDescriptionEmpty = true;
        private bool isDescriptionDuplicate = false;
        private bool isDescriptionError = false;
        /// <summary>
        /// Both start false, so links and targets read as invalid until Validate sets them.
        /// </summary>
        private bool isLinksValid = false;
        private bool isTargetsValid = false;
        
        #endregion

        #region Commands
        private RelayCommand _openLaunchActionList;
        private RelayCommand _applyLaunchAction;
        #endregion Commands

        public LaunchActionViewModel(LaunchActionDockPaneViewModel parent)
        {
            Parent = parent;
            _appLaunchActionItem = new AppLaunchActionItem();
            // The list command can always run.
            _openLaunchActionList = new RelayCommand(() => ShowLaunchActionListView(), true);
            // The apply command's can-execute calls Validate, so each query of the command
            // recomputes every validation flag bound to the form.
            _applyLaunchAction = new RelayCommand(async () => await SaveLaunchActionItem(), () => CanApplyLauncActionCmd());
            ItemSelection = new TreeViewSelection();
            // Layer events go to dedicated handlers. Every category and group change subscribed
            // below goes to OnUpdateCategories, which rebuilds the whole tree.
            AddedCategoryLayerEvent.Subscribe(OnCategoryLayerAdded);
            RemovedCategoryLayerEvent.Subscribe(OnCategoryLayerRemoved);
            ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
            UpdatedCategoryLayerEvent.Subscribe(OnLayersUpdated);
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
        }
        /// <summary>
        /// Releases the same handlers that the constructor subscribed, when the object is
        /// finalized.
        /// </summary>
        ~LaunchActionViewModel()
        {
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
        /// <summary>
        /// The parent VM.
        /// </summary>
        public LaunchActionDockPaneViewModel Parent
        {
            get => _parent;
            set => SetProperty(ref _parent, value, () => Parent);
        }

        /// <summary>
        /// The category layers VM.
        /// </summary>
        public ObservableCollection<CategoryLayer> CategoryLayers
        {
            get => _categoryLayers;
            set => SetProperty(ref _categoryLayers, value, () => CategoryLayers);
        }
        /// <summary>
        /// The App Launch Action item VM.
        /// </summary>
        public AppLaunchActionItem AppLaunchActionItem
        {
            get => _appLaunchActionItem;
            set => SetProperty(ref _appLaunchActionItem, value, () => this.AppLaunchActionItem);
        }
        /// <summary>
        /// The categories VM.
        /// </summary>
        public ObservableCollection<LaunchAction_CategoryGroupViewModel> Categories
        {
            get => _categories;
            set => SetProperty(ref _categories, value, () => Categories);
        }
        /// <summary>
        /// Builds a new list on each read from the checked nodes at the top level and their direct
        /// children; deeper levels are not visited. A checked group and its checked categories are
        /// both included. Guid.Parse throws on a non-GUID Id, but nodes built by
        /// GetCategoryListAsync get their Ids from Guid.ToString, so those parse back.
        /// </summary>
        private List<LaunchActionCategory> SelectedCategories
        {
            get
            {
                List<LaunchActionCategory> selectedCategories = new List<LaunchActionCategory>();
                foreach (LaunchAction_CategoryGroupViewModel viewModel in Categories)
                {
                    if(viewModel.IsCategorySelected)
                    {
                        selectedCategories.Add(new LaunchActionCategory(Guid.Parse(viewModel.Id), viewModel.Header));
                    }
                    if (viewModel.Children.Count > 0)
                    {
                        foreach (LaunchAction_CategoryGroupViewModel childModel in viewModel.Children)
                        {
                            if(childModel.IsCategorySelected)
                            {
                                selectedCategories.Add(new LaunchActionCategory(Guid.Parse(childModel.Id), childModel.Header));
                            }
                        }
                    }

                }
                return selectedCategories;
            }
        }
        /// <summary>
        /// Builds a new list on each read, holding the URI of each checked layer in collection
        /// order. A null CategoryLayers yields an empty list.
        /// </summary>
        private List<String> SelectedLayers
        {
            get
            {
                List<String> selectedLayers = new List<String>();
                List<CategoryLayer> layers = CategoryLayers?.Where((CategoryLayer layer) => layer.IsCategoryLayerSelected).ToList();
                if(layers != null && layers.Count > 0)
                {
                    foreach (CategoryLayer l in layers)
                    {
                        selectedLayers.Add(l.Layer.URI);
                    }
                }
                return selectedLayers;
            }
        }
        /// <summary>
        /// Bound to the Description info icon in CreateResources_Detail.xaml.
        /// </summary>
        public string DescriptionInfo
        {
            get => _descriptionInfo;
            set => SetProperty(ref _descriptionInfo, value, () => DescriptionInfo);
        }
        /// <summary>
        /// Bound to the Description info icon in CreateResources_Detail.xaml.
        /// </summary>
        public string DescriptionIconStyleName
        {
            get => _descriptionIconStyleName;
            set => SetProperty(ref _descriptionIconStyleName, value, () => DescriptionIconStyleName);
        }
        /// <summary>
        /// Bound to the Description validation in CreateResources_Detail.xaml.
        /// </summary>
        public bool IsDescriptionEmpty
        {
            get => isDescriptionEmpty;
            set => SetProperty(ref isDescriptionEmpty, value, () => IsDescriptionEmpty);
        }
        /// <summary>
        /// Bound to the Description validation in CreateResources_Detail.xaml.
        /// </summary>
        public bool IsDescriptionDuplicate
        {
            get => isDescriptionDuplicate;
            set => SetProperty(ref isDescriptionDuplicate, value, () => IsDescriptionDuplicate);
        }
        /// <summary>
        /// Bound to the Description validation in CreateResources_Detail.xaml.
        /// </summary>
        public bool IsDescriptionError
        {
            get => isDescriptionError;
            set => SetProperty(ref isDescriptionError, value, () => IsDescriptionError);
        }
        /// <summary>
        /// Bound to the Web and Mobile links validation in CreateResources_Detail.xaml.
        /// </summary>
        public bool IsLinksValid
        {
            get => isLinksValid;
            set => SetProperty(ref isLinksValid, value, () => IsLinksValid);
        }
        /// <summary>
        /// Bound to the Targets section validation in CreateResources_Detail.xaml.
        /// </summary>
        public bool IsTargetsValid
        {
            get => isTargetsValid;
            set => SetProperty(ref isTargetsValid, value, () => IsTargetsValid);
        }
        /// <summary>
        /// Multi select tree view selection.
        /// </summary>
        public TreeViewSelection ItemSelection { get; private set;}
        /// <summary>
        /// Open launch action for the DockpaneView.
        /// </summary>
        public ICommand OpenLaunchActionList 
        {
            get
            {
                return _openLaunchActionList;
            }
        }
        /// <summary>
        /// Apply launch action for the CreateResources_Detail.xaml.
        /// </summary>
        public ICommand ApplyLaunchAction
        {
            get
            {
                return _applyLaunchAction;
            }
        }

        #region Private methods
        /// <summary>
        /// Snapshots the checked layers before GetFlattenedLayerList clears the collection, so the
        /// rebuilt list can check the same URIs again. Errors are logged, not rethrown.
        /// </summary>
        private void OnLayersUpdated(UpdateCategoryLayerEventArgs obj)
        {
            try
            {
                List<CategoryLayer> selectedLayers = CategoryLayers?.Where((CategoryLayer layer) => layer.IsCategoryLayerSelected).ToList();
                GetFlattenedLayerList(selectedLayers);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Same rebuild as OnLayersUpdated; the new order comes from the layer cache.
        /// </summary>
        private void OnLayersReordered(ReorderCategoryLayerEventArgs obj)
        {
            try
            {
                List<CategoryLayer> selectedLayers = CategoryLayers?.Where((CategoryLayer layer) => layer.IsCategoryLayerSelected).ToList();
                GetFlattenedLayerList(selectedLayers);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void OnCategoryLayerAdded(AddCategoryLayerEventArgs args)
        {
            List<CategoryLayer> cLayers;
            try
            {
                cLayers = new List<CategoryLayer>();

                // Only cached layers with at least one rendering info or a symbol patch are
                // counted. Their positions in this filtered list decide where each added layer
                // goes.
                cLayers = IndoorsModule.LayersCache.GetCachedLayers().Where((CategoryLayer w) => w.RenderingInfos.Count > 0 || w.SymbolPatch != null).ToList();

                // CategoryLayers is bound to the view, so it is changed on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (CategoryLayerInfo addedLayer in args.AddedLayersInfo)
                    {
                        int index = cLayers.FindIndex((x) => x.Layer.URI == addedLayer.URI);

                        // Insert accepts any index from 0 to Count, hence >= rather than >.
                        // Example: filtered cache [A, B, C] and collection [A, C]; adding B gives
                        // index 1 with Count 2, so B goes in at 1. A layer missing from the
                        // filtered list (index -1), or one whose index is beyond Count, is
                        // appended.
                        if (index > -1 && CategoryLayers.Count >= index)
                        {
                            CategoryLayers.Insert(index, addedLayer.CategoryLayer);
                        }
                        else
                        {
                            CategoryLayers.Add(addedLayer.CategoryLayer);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void OnCategoryLayerRemoved(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                if (CategoryLayers.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Each removed URI is matched against the current entries, and a null
                        // entry is skipped.
                        foreach (string removedLayerUri in args.RemovedLayerUris)
                        {
                            foreach (CategoryLayer cLayer in CategoryLayers)
                            {
                                if (cLayer != null && cLayer.Layer.URI.Equals(removedLayerUri))
                                {
                                    CategoryLayers.Remove(cLayer);
                                    // Stopping at the first match is needed because removing from
                                    // CategoryLayers while enumerating it would make the foreach
                                    // throw on its next step. It also means only one entry per URI
                                    // is removed.
                                    break;
                                }
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Collects the Ids of checked nodes, at the top level and among direct children, before
        /// the rebuild. GetCategoryListAsync replaces every node and uses these Ids to check the
        /// new ones. As an async void handler, it catches and logs failures here.
        /// </summary>
        private async void OnUpdateCategories(EventArgs obj)
        {
            List<string> CategoryIds = new List<string>();
            foreach (LaunchAction_CategoryGroupViewModel viewModel in Categories)
            {
                if (viewModel.IsCategorySelected)
                {
                    CategoryIds.Add(viewModel.Id.ToString());
                }
                if (viewModel.Children.Count > 0)
                {
                    foreach (LaunchAction_CategoryGroupViewModel childModel in viewModel.Children)
                    {
                        if (childModel.IsCategorySelected)
                        {
                            CategoryIds.Add(childModel.Id.ToString());
                        }
                    }
                }
            }
            try
            {
                await GetCategoryListAsync(CategoryIds);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        /// <summary>
        /// Run by the list command: discards the form and sets the dock pane's SelectedViewModel to
        /// the dock pane view model itself.
        /// </summary>
        private void ShowLaunchActionListView()
        {
            ClearForm();
            this.Parent.SelectedViewModel = this.Parent;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Populate the categories list.
        /// </summary>
        /// <returns></returns>
        internal async Task GetCategoryListAsync(List<string> selectedCategories = null)
        {
            // Makes one service call for the root items, then one more per group (its categories)
            // and one per category (its details). The result can be empty, which gives an empty
            // tree.
            List<CategorySelectorDisplayBasics> categoryList = await ServiceMethods.GetRootCategoryIds();
            List<LaunchAction_CategoryGroupViewModel> categoriesList = new List<LaunchAction_CategoryGroupViewModel>();

            foreach (CategorySelectorDisplayBasics category in categoryList)
            {
                // If the application is closing, the method returns before touching Categories, so
                // the current tree stays as it was.
                if (IndoorsExtension.IsAppClosing)
                {
                    return;
                }
                // Root items whose type is neither "group" nor "category" are skipped.
                if (category.GetItemType() == "group")
                {
                    GroupId indoorGroup = new GroupId();
                    indoorGroup.Id = new Guid(category.GetId());
                    indoorGroup.Name = category.GetName();
                    List<IndoorsCategory> categories = CategoryManager.ParseCategoriesJSON(await ServiceMethods.GetCategoriesJSON(indoorGroup.Id.ToString()));
                    LaunchAction_CategoryGroupViewModel groupViewModel = new LaunchAction_CategoryGroupViewModel(this, indoorGroup.Name, indoorGroup.Id.ToString(), null, true);
                    // Checks are restored by matching Id strings. A null list leaves every node
                    // unchecked.
                    if (selectedCategories != null && selectedCategories.Contains(groupViewModel.Id.ToString()))
                    {
                        groupViewModel.IsCategorySelected = true;
                    }
                    groupViewModel.Children.Clear();
                    if (categories.Count > 0)
                    {
                        for (int i = 0; i < categories.Count; i++)
                        {
                            // Children are built as non-groups with the group as parent, so they
                            // share the group's tree root node.
                            LaunchAction_CategoryGroupViewModel childViewModel = new LaunchAction_CategoryGroupViewModel(this, categories[i].Name, categories[i].Id.ToString(), parent: groupViewModel, isGroup: false);
                            if (selectedCategories != null && selectedCategories.Contains(childViewModel.Id.ToString()))
                            {
                                childViewModel.IsCategorySelected = true;
                            }
                            groupViewModel.Children.Add(childViewModel);
                        }
                    }
                    categoriesList.Add(groupViewModel);
                }
                else if (category.GetItemType() == "category")
                {
                    IndoorsCategory categoryDetail = CategoryManager.ParseCategoyJSON(await ServiceMethods.GetCategoryJSON(category.GetId().ToString()));
                    LaunchAction_CategoryGroupViewModel categoryViewModel = new LaunchAction_CategoryGroupViewModel(this, categoryDetail.Name, categoryDetail.Id.ToString(), null);
                    categoryViewModel.Children.Clear();
                    if (selectedCategories != null && selectedCategories.Contains(categoryViewModel.Id.ToString()))
                    {
                        categoryViewModel.IsCategorySelected = true;
                    }
                    categoriesList.Add(categoryViewModel);
                }
            }
            // The tree is built apart and swapped in on the UI thread in one step, so the view
            // never sees a half-built list. The old collection is cleared before the property is
            // replaced with the new one.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Categories.Clear();
                Categories = categoriesList.ToObservableCollection();
            });
        }

        /// <summary>
        /// Rebuilds CategoryLayers from the layer cache in cache order and checks each layer whose
        /// URI appears in selectedLayers. Without an active map nothing changes and the existing
        /// entries keep their state. Checks are only set here, never cleared, so a cached layer
        /// that is already checked stays checked.
        /// </summary>
        private void GetFlattenedLayerList(List<CategoryLayer> selectedLayers = null)
        {
            Map selectedMap = MapUtilities.ActiveMap;
            ObservableCollection<CategoryLayer> layers = new ObservableCollection<CategoryLayer>();
            if (selectedMap != null)
            {
                layers = IndoorsModule.LayersCache.GetCachedLayers();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CategoryLayers.Clear();
                    foreach (CategoryLayer clayer in layers)
                    {
                        if(selectedLayers != null && selectedLayers.Count > 0 && selectedLayers.Find((x) => x.Layer.URI == clayer.Layer.URI) != null)
                        {
                            clayer.IsCategoryLayerSelected = true;
                        }
                        CategoryLayers.Add(clayer);
                    }
                });
            }
        }

        /// <summary>
        /// Called to update selected category list and selected layers list.
        /// </summary>
        /// <returns></returns>
        internal async Task PopulateTargetsAsync()
        {
            // Called without selections, so neither list gets newly checked entries. The layer
            // list fills first, without waiting; the category tree follows after its service
            // calls.
            GetFlattenedLayerList();
            await GetCategoryListAsync();
        }

        /// <summary>
        /// Called to save the launch action and clear the form.
        /// </summary>
        /// <returns></returns>
        private async Task SaveLaunchActionItem()
        {
            // A new Guid is assigned on each save, so each apply stores a distinct launch action,
            // even from the same form.
            this.AppLaunchActionItem.LaunchActionId = Guid.NewGuid();
            await AppLaunchActionManager.GetAppLaunchActionManager().AddAppLaunchActionItemAsync(AppLaunchActionItem);
            // The form is reset only after the add has completed.
            ClearForm();
            this.Parent.SelectedViewModel = this.Parent;
        }

        /// <summary>
        /// Called to reset the form.
        /// </summary>
        /// <returns></returns>
        internal void ClearForm()
        {
            // Restores the item's defaults: empty texts, web link enabled, mobile link disabled
            // and no targets.
            AppLaunchActionItem.LaunchActionDescription = string.Empty;
            AppLaunchActionItem.LaunchActionLabel = string.Empty;
            AppLaunchActionItem.IsWebUrlEnabled = true;
            AppLaunchActionItem.IsMobileUrlEnabled = false;
            AppLaunchActionItem.WebLayerUrl = string.Empty;
            AppLaunchActionItem.MobileLayerUrl = string.Empty;
            AppLaunchActionItem.LaunchActionCategories.Clear();
            AppLaunchActionItem.LayerUris.Clear();
            SelectedCategories.Clear();
            SelectedLayers.Clear();
            Categories.Clear();
            // Each layer is unchecked before the collection is emptied. GetFlattenedLayerList
            // never clears the flag, so a layer object that comes back from the cache would
            // otherwise still show as checked.
            foreach (CategoryLayer layer in CategoryLayers)
            {
                layer.IsCategoryLayerSelected = false;
            }
            CategoryLayers.Clear();
            // Clears the multi-select state of the tree as well.
            this.ItemSelection?.ClearSelection();
        }

        private bool CanApplyLauncActionCmd()
        {
            return Validate();
        }

        /// <summary>
        /// Each call recomputes every flag bound to the form and returns true only when all checks
        /// pass. Checks do not stop at the first failure, so every section shows its own state.
        /// IsTargetsValid starts true and is only lowered below.
        /// </summary>
        internal bool Validate()
        {
            bool isValid = true;

            IsTargetsValid = true;

            // The description is trimmed, so whitespace alone counts as empty. A duplicate is a
            // case-insensitive match against the descriptions of the dock pane's existing launch
            // actions, so "Lobby" clashes with "LOBBY".
            if (AppLaunchActionItem.LaunchActionDescription.Trim() == string.Empty)
            {
                IsDescriptionEmpty = true;
                IsDescriptionError = false;
                DescriptionInfo = LaunchActionRes.DescriptionInfo;
                DescriptionIconStyleName = "InfoEllipse";
                isValid = false;
                IsDescriptionDuplicate = false;
            }
            else if (_parent.LaunchActions.Count > 0 && _parent.LaunchActions.Any((AppLaunchActionItem x) => x.LaunchActionDescription.ToLower() == AppLaunchActionItem.LaunchActionDescription.ToLower()))
            {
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

            // Unlike the description, the label is not trimmed, so a label of spaces passes, and
            // this check sets no form flag.
            if(AppLaunchActionItem.LaunchActionLabel == string.Empty)
            {
                isValid = false;
            }

            // At least one link is required, and an empty pair only lowers IsLinksValid.
            if (AppLaunchActionItem.WebLayerUrl == string.Empty && AppLaunchActionItem.MobileLayerUrl == string.Empty)
            {
                IsLinksValid = false;
                isValid = false;
            }
            else
            {
                Uri result;
                if (AppLaunchActionItem.WebLayerUrl != string.Empty && ((!AppLaunchActionItem.WebLayerUrl.StartsWith("http://") && !AppLaunchActionItem.WebLayerUrl.StartsWith("https://")) || !Uri.TryCreate(AppLaunchActionItem.WebLayerUrl, UriKind.Absolute, out result) || !Uri.IsWellFormedUriString(result.AbsoluteUri, UriKind.Absolute)))
                {
                    IsLinksValid = false;
                    isValid = false;
                }
                else if (AppLaunchActionItem.MobileLayerUrl != string.Empty && (!Uri.TryCreate(AppLaunchActionItem.MobileLayerUrl, UriKind.Absolute, out result) || !Uri.IsWellFormedUriString(result.AbsoluteUri, UriKind.Absolute)))
                {
                    IsLinksValid = false;
                    isValid = false;
                }
                else if (AppLaunchActionItem.IsWebUrlEnabled && AppLaunchActionItem.WebLayerUrl == string.Empty)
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

            // Targets are read from the item, not the tree, so UpdateVMProperties must have run
            // for them to reflect the current checks.
            if (AppLaunchActionItem.LaunchActionCategories.Count == 0 && AppLaunchActionItem.LayerUris.Count == 0)
            {
                IsTargetsValid = false;
                isValid = false;
            }
            // A checked node with children fails unless at least one child is checked. A checked
            // node with no children passes. This runs only when the item has categories.
            if (AppLaunchActionItem.LaunchActionCategories.Count > 0)
            {
                foreach (LaunchAction_CategoryGroupViewModel viewModel in Categories)
                {
                    if (viewModel.IsCategorySelected && viewModel.Children.Count > 0 && viewModel.Children.Cast<LaunchAction_CategoryGroupViewModel>().ToList().Where((LaunchAction_CategoryGroupViewModel n) => n.IsCategorySelected).ToList().Count() == 0)
                    {
                        isValid = false;
                        IsTargetsValid = false;
                    }
                }
            }
            
            return isValid;
        }

        /// <summary>
        /// Copies freshly built lists of the checked categories and layer URIs into the item;
        /// Validate's target checks read these lists.
        /// </summary>
        public void UpdateVMProperties()
        {
            AppLaunchActionItem.LaunchActionCategories = SelectedCategories;
            AppLaunchActionItem.LayerUris = SelectedLayers;
        }
        #endregion
    }
}
