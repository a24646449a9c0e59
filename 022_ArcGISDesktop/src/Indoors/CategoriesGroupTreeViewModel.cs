/*
 * Backs a WPF tree of indoor category groups and categories. The tree has one root node, whose
 * children are groups (each holding categories) and root-level categories. Structural commands do
 * not edit the tree; they call the category manager. The subscribed change events then rebuild the
 * whole tree from the service through InitializeTreeView, which keeps each group's collapsed
 * state. Property-only updates patch the one node found by FindTreeViewItem. Every command and
 * can-execute check reads the shared multi-selection in ItemSelection, and Dispose releases each
 * subscription the constructor makes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;
using System.Windows;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// SelectItem and IsSelected implement the multi-select interface by passing straight through
    /// to ItemSelection, so tree nodes can change and query the one shared selection.
    /// </summary>
    internal class CategoriesGroupTreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Set at the start of Dispose so the finalizer skips a second run of the unsubscribe
        /// sequence.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Set once by the application-closing handler; every refresh path checks it together with
        /// IndoorsExtension.IsAppClosing and returns before touching the tree.
        /// </summary>
        private bool _isAppClosing;
        /// <summary>
        /// One-shot delay between selecting a freshly added group and putting it into rename mode:
        /// started in OnAddedGroup, stopped in its own Tick handler.
        /// </summary>
        private DispatcherTimer _renameNewGroupTimer;
        /// <summary>
        /// Filled by CreateContextMenus from the view's resource dictionary; these stay null if
        /// loading fails.
        /// </summary>
        private ContextMenu _rootContextMenu;
        private ContextMenu _groupContextMenu;
        private ContextMenu _categoryContextMenu;
        /// <summary>
        /// Created once in the constructor and exposed read-only through the ICommand properties
        /// below. Those built with a second delegate are enabled by the Can...Cmd checks on the
        /// current selection.
        /// </summary>
        private RelayCommand _openCategoryWizardCommand;
        private RelayCommand _openDefaultCategoryCommand;
        private RelayCommand _createGroupCommand;
        private RelayCommand _collapseGroupsCommand;
        private RelayCommand _renameCategoryCommand;
        private RelayCommand _removeCategoryCommand;
        private RelayCommand _copyCategoryCommand;
        private RelayCommand _makeGroupCommand;
        private RelayCommand _editCategoryExpressionCommand;
        private RelayCommand _editCategoryFieldMappingsCommand;
        private RelayCommand _editCategorySearchFieldsCommand;
        private RelayCommand _editCategorySuggestionTemplateCommand;
        private RelayCommand _editCategoryIconsCommand;
        /// <summary>
        /// After InitializeTreeView gets past its early exits, this holds exactly one root node.
        /// Most methods here read index 0 and treat its children as the top level of the tree.
        /// </summary>
        private ObservableCollection<CategoryGroupViewModel> _indoorsGroups;
        /// <summary>
        /// Lock object handed to BindingOperations.EnableCollectionSynchronization for
        /// IndoorsGroups; WPF takes it whenever it reads the collection for binding.
        /// </summary>
        private object _collectionLock = new object();
        /// <summary>
        /// Built with a reference to this view model so drag-and-drop can reach the tree and
        /// selection.
        /// </summary>
        private CategoriesDropHandler _dropHandler;

        public CategoriesGroupTreeViewModel()
        {
            // Lifecycle subscriptions. Each one here and below is paired with an Unsubscribe in
            // Dispose, in the same order.
            ApplicationClosingEvent.Subscribe(OnAppClosing, false);
            ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap, false);
            RanDisconnectCategoriesEvent.Subscribe(OnRanDisconnectCategories, false);

            // Created before the commands because every can-execute delegate reads
            // ItemSelection.SelectedItems.
            ItemSelection = new TreeViewSelection();
            IndoorsGroups = new ObservableCollection<CategoryGroupViewModel>();
            // Registers the lock with WPF so bound views can follow IndoorsGroups when changes
            // come from threads other than the UI thread.
            BindingOperations.EnableCollectionSynchronization(IndoorsGroups, _collectionLock);

            _dropHandler = new CategoriesDropHandler(this);

            // Commands without a can-execute delegate are always enabled. Rename needs zero or one
            // selected item. Copy and the four property editors need exactly one connected
            // category. Grouping needs two or more root-level categories and nothing else. Icons
            // accept one connected category or one group.
            _openCategoryWizardCommand = new RelayCommand(() => ShowCategoryWizard(), true);
            _openDefaultCategoryCommand = new RelayCommand(() => ShowDefaultCategory(), true);
            _createGroupCommand = new RelayCommand(async () => await CreateNewCategoryGroup(), true);
            _collapseGroupsCommand = new RelayCommand(() => CollapseAllGroups(), true);
            _renameCategoryCommand = new RelayCommand(() => RenameCategory(), () => CanRenameCmd(), true, true);
            _removeCategoryCommand = new RelayCommand(async () => await RemoveCategories(), true);
            _copyCategoryCommand = new RelayCommand(async () => await CopyCategory(), () => CanEditCategoryPropertyCmd(), true, true);
            _makeGroupCommand = new RelayCommand(async () => await GroupCategories(), () => CanMakeGroupCmd(), true, true);
            _editCategoryExpressionCommand = new RelayCommand(() => ShowEditCategoryExpressionPane(), () => CanEditCategoryPropertyCmd(), true, true);
            _editCategoryFieldMappingsCommand = new RelayCommand(() => ShowEditCategoryFieldMappingsPane(), () => CanEditCategoryPropertyCmd(), true, true);
            _editCategorySearchFieldsCommand = new RelayCommand(() => ShowEditCategorySearchFieldsPane(), () => CanEditCategoryPropertyCmd(), true, true);
            _editCategorySuggestionTemplateCommand = new RelayCommand(() => ShowEditCategorySuggestionTemplatePane(),
                () => CanEditCategoryPropertyCmd(), true, true);
            _editCategoryIconsCommand = new RelayCommand(() => ShowEditCategoryIconPane(),() => CanEditIconsCmd(), true, true);

            // Any failure while loading the menus is logged inside and leaves the menu properties
            // null; construction continues.
            CreateContextMenus();

            // Most structural changes share RefreshAfterExternalChange. Adding a group also starts
            // a rename. Repairs and disconnects rebuild without forcing groups open. Property
            // updates patch single nodes instead of rebuilding.
            AddCategoryEvent.Subscribe(RefreshAfterExternalChange, false);
            AddDefaultCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
            AddGroupEvent.Subscribe(OnAddedGroup, false);
            BulkCategoryChangesEvent.Subscribe(RefreshAfterExternalChange, false);
            GroupCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
            MoveCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
            MoveGroupsEvent.Subscribe(RefreshAfterExternalChange, false);
            RemoveCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
            RemoveCategoryEvent.Subscribe(RefreshAfterExternalChange, false);
            RemoveGroupsAndCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
            RemoveGroupEvent.Subscribe(RefreshAfterExternalChange, false);
            RemoveGroupsEvent.Subscribe(RefreshAfterExternalChange, false);
            RenameCategoryEvent.Subscribe(RefreshAfterExternalChange, false);
            RepairDisconnectedCategoryEvent.Subscribe(OnRepairedDisconnectedCategories, false);
            UpdateCategoryEvent.Subscribe(RefreshAfterExternalChange, false);
            UpdateCategoryPropertyEvent.Subscribe(OnUpdateCategoryProperty, false);
            UpdateGroupEvent.Subscribe(RefreshAfterExternalChange, false);

            // TimeSpan(days, hours, minutes, seconds, milliseconds) with only milliseconds set
            // gives a 500 ms delay.
            _renameNewGroupTimer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 0, 0, 500),
            };
            _renameNewGroupTimer.Tick += _renameNewGroupTimer_Tick;
        }

        //Setup for application closing
        private Task OnAppClosing(CancelEventArgs arg)
        {
            // Only records the flag. arg.Cancel is not touched, so closing is never blocked, and
            // later refreshes stop early.
            _isAppClosing = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds with no forced-open groups, so groups that were collapsed stay collapsed.
        /// </summary>
        private void OnRanDisconnectCategories(EventArgs args)
        {
            // The async lambda becomes an async void Action. Invoke therefore returns at the
            // lambda's first incomplete await, while the rebuild continues on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                await InitializeTreeView();
            });
        }

        /// <summary>
        /// Shared handler for structural change events. It works out from the event arguments which
        /// groups must end up open, then rebuilds. Example: a category added to group G gives [G];
        /// G is dropped from the remembered collapsed set and its new node shows expanded.
        /// </summary>
        private void RefreshAfterExternalChange(EventArgs arg)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                List<string> expandedGroups = GetExpandedGroups(arg);
                await InitializeTreeView(expandedGroups);
            });
        }

        /// <summary>
        /// Handles a newly stored group. It rebuilds with that group forced open, selects the group
        /// alone and starts the rename timer.
        /// </summary>
        private void OnAddedGroup(IndoorsGroupEventArgs args)
        {
            //Refresh the tree view and enable rename for the new category group.
            System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                List<string> expandedGroups = GetExpandedGroups(args);
                await InitializeTreeView(expandedGroups);

                // Searched only among the root's direct children, which is where
                // InitializeTreeView places every group. If the group is absent, nothing is
                // selected and no rename starts.
                string findGroupId = args.GroupId.ToString();
                TreeViewItemViewModel model = IndoorsGroups[0].Children.FirstOrDefault(g => (g is CategoryGroupViewModel) &&
                                                                (g as CategoryGroupViewModel).Id == findGroupId);
                if (model != null)
                {
                    // Clearing first leaves exactly one selected item, which RenameCategory
                    // requires when the timer fires.
                    ItemSelection.ClearSelection();
                    ItemSelection.SelectItem(model, true);
                    // Rename is deferred by 500 ms through the timer rather than started inside
                    // this rebuild callback.
                    _renameNewGroupTimer.Start();
                }
            });
        }

        /// <summary>
        /// Turns event arguments into group id strings that must be open after a rebuild. Group
        /// events give their GroupId, category events their ParentGroupId, and bulk events all
        /// their ExpandGroupIds. Guid.Empty (a root-level category) and any other argument type
        /// give an empty list. Ids are formatted with Guid.ToString(), matching the Id strings
        /// InitializeTreeView builds from group.Id.ToString().
        /// </summary>
        private List<string> GetExpandedGroups(EventArgs arg)
        {
            List<string> expandedGroupIds = new List<string>();
            if (arg is IndoorsGroupEventArgs)
            {
                IndoorsGroupEventArgs groupEventArgs = arg as IndoorsGroupEventArgs;
                if ((groupEventArgs != null) && (groupEventArgs.GroupId != Guid.Empty))
                {
                    expandedGroupIds.Add(groupEventArgs.GroupId.ToString());
                }
            }
            else if (arg is IndoorsCategoryEventArgs)
            {
                IndoorsCategoryEventArgs categoryArgs = arg as IndoorsCategoryEventArgs;
                if ((categoryArgs != null) && (categoryArgs.ParentGroupId != Guid.Empty))
                {
                    expandedGroupIds.Add(categoryArgs.ParentGroupId.ToString());
                }
            }
            else if (arg is IndoorsBulkCategoryChangesEventArgs)
            {
                IndoorsBulkCategoryChangesEventArgs bulkChangeArgs = arg as IndoorsBulkCategoryChangesEventArgs;
                if ((bulkChangeArgs != null) && (!bulkChangeArgs.ExpandGroupIds.IsEmpty()))
                {
                    foreach (Guid expandId in bulkChangeArgs.ExpandGroupIds)
                    {
                        expandedGroupIds.Add(expandId.ToString());
                    }
                }
            }

            return expandedGroupIds;
        }

        
        /// <summary>
        /// Stopping first makes the timer fire once per Start.
        /// </summary>
        private void _renameNewGroupTimer_Tick(object sender, EventArgs e)
        {
            _renameNewGroupTimer.Stop();
            // CanRenameCmd only rejects multiple selection, and RenameCategory acts only on
            // exactly one item. A selection changed to zero items in the meantime therefore does
            // nothing.
            if (CanRenameCmd())
            {
                RenameCategory();
            }
        }

        /// <summary>
        /// async void, so callers cannot await it or see its errors. With an existing tree it
        /// expands the root and every collapsed child without reloading any data. With an empty
        /// collection it runs a full rebuild from the service.
        /// </summary>
        internal async void InitializeTree()
        {
            if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

                if (IndoorsGroups.Count > 0)
                {
                    IndoorsGroups[0].IsExpanded = true;

                    //Maintain the expanded items but expand if collapsed.
                    List<CategoriesTreeViewItemViewModel> groupChildren = IndoorsGroups[0].Children.ToList().Cast<CategoriesTreeViewItemViewModel>().ToList();
                    List<CategoriesTreeViewItemViewModel> collapsedItems = groupChildren.Where(z => !z.IsExpanded).ToList();
                    foreach (CategoriesTreeViewItemViewModel item in collapsedItems)
                    {
                        item.IsExpanded = true;
                    }
                }
                else
                {
                    await InitializeTreeView(null, "");
                }
        }

        /// <summary>
        /// A null item is ignored rather than passed to the selection.
        /// </summary>
        public void SelectItem(TreeViewItemViewModel item, bool select)
        {
            if (item != null)
            {
                ItemSelection.SelectItem(item, select);
            }
        }
        
        /// <summary>
        /// Membership test on the shared selection list.
        /// </summary>
        public bool IsSelected(TreeViewItemViewModel item)
        {
            return ItemSelection.SelectedItems.Contains(item);
        }

        /// <summary>
        /// Chooses the group name the create wizard starts with, reading only a single selection. A
        /// selected group other than the root gives its own header. A selected category inside a
        /// group gives its parent's header. Anything else, including several selected items, keeps
        /// the None value.
        /// </summary>
        internal void ShowCategoryWizard()
        {
            //Figure out what category group to assign a new category to.
            string categoryGroup = CreateCategoryWizardRes.None;
            if (ItemSelection.SelectedItems.Count == 1)
            {
                // The root is recognised by its header matching the resource label it is created
                // with in InitializeTreeView.
                if ((ItemSelection.SelectedItems[0] is CategoryGroupViewModel) &&
                    !(ItemSelection.SelectedItems[0] as CategoryGroupViewModel).Header.Equals(ConfigureCategoriesRes.Categories))
                {
                    categoryGroup = (ItemSelection.SelectedItems[0] as CategoryGroupViewModel).Header;
                }
                else if (ItemSelection.SelectedItems[0] is CategoryViewModel)
                {
                    CategoryViewModel selectedCategory = ItemSelection.SelectedItems[0] as CategoryViewModel;
                    if ((selectedCategory.Parent is CategoryGroupViewModel) &&
                       !(selectedCategory.Parent as CategoryGroupViewModel).Header.Equals(ConfigureCategoriesRes.Categories))
                    {
                        categoryGroup = (selectedCategory.Parent as CategoryGroupViewModel).Header;
                    }
                }
            }

            IndoorsModule.ShowCreateCategoryWizard(categoryGroup);
        }

        /// <summary>
        /// Opens the default-categories wizard with an empty string; no group is derived from the
        /// selection here.
        /// </summary>
        internal void ShowDefaultCategory()
        {
            IndoorsModule.ShowDefaultCategoryWizard("");
        }

        /// <summary>
        /// Finalizer fallback: runs the unsubscribe sequence only when Dispose was not already
        /// called.
        /// </summary>
        ~CategoriesGroupTreeViewModel()
        {
            if (!_disposed) { Dispose(); }
        }

        /// <summary>
        /// Undoes every subscription made in the constructor, in the same order, and detaches the
        /// timer's Tick handler. _disposed is set first so the finalizer does not repeat this.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;

            ApplicationClosingEvent.Unsubscribe(OnAppClosing);
            ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(OnCacheUpdatedForNewMap);
            RanDisconnectCategoriesEvent.Unsubscribe(OnRanDisconnectCategories);

            AddCategoryEvent.Unsubscribe(RefreshAfterExternalChange);
            AddDefaultCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            AddGroupEvent.Unsubscribe(OnAddedGroup);
            BulkCategoryChangesEvent.Unsubscribe(RefreshAfterExternalChange);
            GroupCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            MoveCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
            MoveGroupsEvent.Unsubscribe(RefreshAfterExternalChange);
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

            _renameNewGroupTimer.Tick -= _renameNewGroupTimer_Tick;
        }

        /// <summary>
        /// Same rebuild as after a disconnect: on the UI thread, with no groups forced open.
        /// </summary>
        private void OnRepairedDisconnectedCategories(RepairDisconnectedCategoryEventArgs args)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                await InitializeTreeView();
            });
        }

        /// <summary>
        /// Runs on the publishing thread rather than through the dispatcher. Because it is async
        /// void and nothing awaits it, its errors are caught and logged here.
        /// </summary>
        private async void OnCacheUpdatedForNewMap(EventArgs args)
        {
            try
            {
                if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

                await InitializeTreeView();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //Get the tree from indoors
        internal async Task InitializeTreeView(List<string> expandGroupIds = null, string enableEditNameForGroupId = "")
        {
            // Rebuilds the whole tree. It remembers which groups were collapsed, clears the
            // selection and collection, adds a fresh root, then loads each root item from the
            // service. While the app is closing it returns without changes.
            if (IndoorsExtension.IsAppClosing || _isAppClosing) { return; }

            // Without an active map view the current tree is left exactly as it is.
            if (MapUtilities.ActiveMapViewInternal == null) { return; }

            try
            {
                // Ids of top-level groups that are collapsed now. They are captured before the
                // collection is cleared so the state can be restored on the new nodes.
                List<string> collapsedGroupIds = new List<string>();
                if ((IndoorsGroups.Count > 0) && (IndoorsGroups[0].Children != null))
                {
                    foreach (TreeViewItemViewModel item in IndoorsGroups[0].Children)
                    {
                        if (!item.IsExpanded)
                        {
                            CategoryGroupViewModel group = item as CategoryGroupViewModel;
                            if (group != null)
                            {
                                collapsedGroupIds.Add(group.Id);
                            }
                        }
                    }
                }

                // Forced-open ids are removed from the collapsed set. Example: collapsed {A, B}
                // with expand [B] leaves {A}, so B's new node keeps its default expansion while A
                // is collapsed again.
                if (expandGroupIds != null)
                {
                    //This is specifically for add group and you need to expand and start rename
                    foreach (string expandGroupId in expandGroupIds)
                    {
                        if (!string.IsNullOrEmpty(expandGroupId) && (collapsedGroupIds.Contains(expandGroupId)))
                        {
                            collapsedGroupIds.Remove(expandGroupId);
                        }
                    }
                }

                // The selection is cleared before the nodes it refers to are thrown away.
                ItemSelection.ClearSelection();
                IndoorsGroups.Clear();
                // The root has an empty Id and no parent. Its header is the resource label that
                // ShowCategoryWizard uses to recognise it.
                CategoryGroupViewModel rootNode = new CategoryGroupViewModel(this, ConfigureCategoriesRes.Categories, "", null);
                IndoorsGroups.Add(rootNode);
                rootNode.Children.Clear();

                // Each await in this method gives the UI thread room to run other handlers, and
                // any of them may start another rebuild.
                List<CategorySelectorDisplayBasics> rootCategories = await ServiceMethods.GetRootCategoryIds();

                foreach (CategorySelectorDisplayBasics root in rootCategories)
                {
                    // Checked for every root item because the loop awaits the service. If closing
                    // has begun, or another rebuild has replaced the root, this stale pass stops
                    // and leaves the newer tree untouched.
                    if (IndoorsExtension.IsAppClosing || _isAppClosing || IndoorsGroups.Count == 0 || IndoorsGroups[0] != rootNode) { return; }
                    // A root item is either a group, loaded with all of its categories, or a
                    // root-level category; any other item type is skipped.
                    if (root.GetItemType() == "group")
                    {
                        GroupId group = new GroupId();
                        {
                            // new Guid throws FormatException for an id that is not a GUID. The
                            // general catch below traces it and leaves the tree partly built.
                            group.Id = new Guid(root.GetId());
                            group.Name = root.GetName();
                        }

                        ObservableCollection<CategoryViewModel> categoriesVM = new ObservableCollection<CategoryViewModel>();
                        string categoryJson = await ServiceMethods.GetCategoriesJSON(group.Id.ToString());
                        List<IndoorsCategory> childCategories = CategoryManager.ParseCategoriesJSON(categoryJson);

                        CategoryGroupViewModel parent = new CategoryGroupViewModel(this, group.Name, group.Id.ToString(), rootNode);
                        parent.Children.Clear();
                        // The collapsed state is restored only on groups with at least one
                        // category. An empty group keeps whatever expansion its constructor gives.
                        if (childCategories.Count > 0)
                        {
                            for (int i = 0; i < childCategories.Count; i++)
                            {
                                // Each category carries its group's id string; CopyCategory and
                                // CanMakeGroupCmd use it to tell grouped categories from
                                // root-level ones.
                                CategoryViewModel cat = new CategoryViewModel(this, childCategories[i], group.Id.ToString(), parent);
                                categoriesVM.Add(cat);
                                parent.Children.Add(cat);
                            }

                            if (collapsedGroupIds.Contains(parent.Id))
                            {
                                parent.IsExpanded = false;
                            }
                        }

                        // A group is attached to the root only after its children are filled.
                        rootNode.Children.Add(parent);
                    }
                    else if (root.GetItemType() == "category")
                    {
                        string categoryJson = await ServiceMethods.GetCategoryJSON(root.GetId().ToString());
                        IndoorsCategory cat = CategoryManager.ParseCategoyJSON(categoryJson);

                        // An empty GroupID marks a root-level category for the copy and grouping
                        // logic.
                        CategoryViewModel rootCat = new CategoryViewModel(this, cat, "", rootNode);
                        rootCat.Children.Clear();
                        rootNode.Children.Add(rootCat);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Errors are only traced. The tree keeps whatever nodes were added before the
                // failure.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Returns a group name that is not already in use. It tries the base label, then
        /// "&lt;label&gt; (2)", "(3)" and so on until IsNameUnique on the first root child accepts
        /// one. Example: base and "(2)" taken gives "(3)". With no tree or no root children, the
        /// base label is returned unchecked.
        /// </summary>
        private string GetNewGroupName()
        {
            string name = ConfigureCategoriesRes.NewCategoryGroup;
            int i = 2;
            if ((IndoorsGroups.Count > 0) && (IndoorsGroups[0].Children != null))
            {
                List<TreeViewItemViewModel> children = IndoorsGroups[0].Children.ToList();
                if ((children != null) && (children.Count > 0))
                {
                    CategoriesTreeViewItemViewModel model = children[0] as CategoriesTreeViewItemViewModel;
                    if (model != null)
                    {
                        while (!model.IsNameUnique(name, string.Empty))
                        {
                            name = string.Format("{0} ({1})", ConfigureCategoriesRes.NewCategoryGroup, i++);
                        }
                    }
                }
            }
            return name;
        }

        //Don't have a confirm dialog on add because we couldn't be able to undo it.
        public async Task<IndoorsGroup> CreateNewCategoryGroup(bool initTree = true)
        {
            // Builds an empty group with a fresh Guid, a unique name and default icons, and stores
            // it through the category manager. The tree is not changed here; it is rebuilt by the
            // AddGroupEvent handler. Any exception is traced and null is returned.
            try
            {
                string name = GetNewGroupName();

                IndoorsGroup group = new IndoorsGroup()
                {
                    Id = Guid.NewGuid(),
                    Name = name,
                    Categories = new List<CategoryBase>()
                };

                // Icons are attached before the add so the stored group carries them.
                CreateDefaultGroupIcons(ref group);
                await CategoryManager.GetCategoryManager().AddGroupAsync(group);
                return group;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Keeps the root open and collapses each of its direct children. Groups only hold
        /// categories, so no deeper state needs resetting.
        /// </summary>
        public void CollapseAllGroups()
        {
            if ((IndoorsGroups.Count > 0) && (IndoorsGroups[0].Children != null))
            {
                IndoorsGroups[0].IsExpanded = true;
                List<TreeViewItemViewModel> children = IndoorsGroups[0].Children.ToList();
                foreach (TreeViewItemViewModel item in children)
                {
                    item.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Deletes the selected groups and categories through the category manager. It asks for
        /// confirmation only when a selected group still has children. The tree is left to the
        /// removal events' rebuild.
        /// </summary>
        internal async Task RemoveCategories()
        {
            try
            {
                var selectedItems = ItemSelection.SelectedItems;
                if (selectedItems.Count > 0)
                {
                    int numberOfGroupsWithChildren = 0;
                    List<Guid> groupIds = new List<Guid>();
                    List<Guid> categoryIds = new List<Guid>();
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        if (selectedItems[i] is CategoryGroupViewModel)
                        {
                            groupIds.Add(Guid.Parse((selectedItems[i] as CategoryGroupViewModel).Id));
                            // Empty groups and plain categories are removed without asking.
                            if (((selectedItems[i] as CategoryGroupViewModel).Children?.Count ?? 0) > 0)
                            {
                                numberOfGroupsWithChildren++;
                            }
                        }
                        else if (selectedItems[i] is CategoryViewModel)
                        {
                            categoryIds.Add(Guid.Parse((selectedItems[i] as CategoryViewModel).Id));
                        }
                    }

                    if (numberOfGroupsWithChildren > 0)
                    {
                        // Singular or plural warning text by the count of non-empty groups. No
                        // cancels the whole removal, including any selected categories.
                        MessageBoxResult result = await MapUtilities.ShowMessageBox(
                            (numberOfGroupsWithChildren == 1) ? ConfigureCategoriesRes.RemoveGroupWarning : ConfigureCategoriesRes.RemoveGroupsWarning,
                            ConfigureCategoriesRes.RemoveWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // Exactly one manager call is made. A mixed selection uses the combined call;
                    // otherwise the category-only or group-only call runs. Items of any other type
                    // are ignored.
                    if (!groupIds.IsEmpty() && !categoryIds.IsEmpty())
                    {
                        await CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesAsync(groupIds, categoryIds);
                    }
                    else if (!categoryIds.IsEmpty())
                    {
                        await CategoryManager.GetCategoryManager().RemoveCategoriesAsync(categoryIds);
                    }
                    else if (!groupIds.IsEmpty())
                    {
                        await CategoryManager.GetCategoryManager().RemoveGroupsAsync(groupIds);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Turns on in-place editing for the one selected group or category. With zero or several
        /// selected items it does nothing.
        /// </summary>
        internal void RenameCategory()
        {
            try
            {
                var selectedItems = ItemSelection.SelectedItems;
                if (selectedItems.Count == 1)
                {
                    if (selectedItems[0] is CategoryGroupViewModel)
                    {
                        (selectedItems[0] as CategoryGroupViewModel).InEditMode = true;
                    }
                    else if (selectedItems[0] is CategoryViewModel)
                    {
                        (selectedItems[0] as CategoryViewModel).InEditMode = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Duplicates the selected category. It fetches the category's stored JSON, gives the copy
        /// a new Guid and the name "&lt;header&gt; (n)" from GetCategoryNameIndex, and adds it to
        /// the same group or to the root. Example: copying "Office" while "Office (1)" and "Office
        /// (3)" exist gives "Office (4)".
        /// </summary>
        internal async Task CopyCategory()
        {
            try
            {
                CategoryViewModel selectedCategory = ItemSelection.SelectedItems[0] as CategoryViewModel;
                string categoryJson = await ServiceMethods.GetCategoryJSON(selectedCategory.Id.ToString());
                IndoorsCategory data = CategoryManager.ParseCategoyJSON(categoryJson);

                data.Id = Guid.NewGuid();
                int nameIndex = GetCategoryNameIndex(selectedCategory.Header);
                string copyIndex = string.Format("{0} ({1})", selectedCategory.Header, nameIndex.ToString());
                data.Name = copyIndex;

                // A root-level category is stored under Guid.Empty instead of a parent group id.
                if (selectedCategory.GroupID == string.Empty)//root category
                {
                    await CategoryManager.GetCategoryManager().AddCategoryAsync(Guid.Empty, data);
                }
                else
                {
                    await CategoryManager.GetCategoryManager().AddCategoryAsync(new Guid(selectedCategory.GroupID), data);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The same copy, but the source can be given by id, name and group id. An empty id falls
        /// back to the first selected item. A call with no arguments binds to the parameterless
        /// overload above, not to this one.
        /// </summary>
        internal async Task CopyCategory(string id = "", string name = "", string groupId = "")
        {
            try
            {
                string categoryName;
                string categoryGroupId;
                string categoryId;

                if (id == "")
                {
                    CategoryViewModel selectedCategory = ItemSelection.SelectedItems[0] as CategoryViewModel;
                    categoryName = selectedCategory.Header;
                    categoryId = selectedCategory.Id.ToString();
                    categoryGroupId = selectedCategory.GroupID;
                }
                else
                {
                    categoryName = name;
                    categoryId = id;
                    categoryGroupId = groupId;
                }

                string categoryJson = await ServiceMethods.GetCategoryJSON(categoryId);
                IndoorsCategory data = CategoryManager.ParseCategoyJSON(categoryJson);

                data.Id = Guid.NewGuid();
                int nameIndex = GetCategoryNameIndex(categoryName);
                string copyIndex = string.Format("{0} ({1})", categoryName, nameIndex.ToString());
                data.Name = copyIndex;

                // An empty group id again means the copy is added at root level under Guid.Empty.
                if (categoryGroupId == string.Empty)//root category
                {
                    await CategoryManager.GetCategoryManager().AddCategoryAsync(Guid.Empty, data);
                }
                else
                {
                    await CategoryManager.GetCategoryManager().AddCategoryAsync(new Guid(categoryGroupId), data);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Finds the copy number for a new "&lt;name&gt; (n)". Every header that starts with the name
        /// followed by " (" and ends with ")" counts, and the text between the parentheses is read
        /// as the number. With "Office (3)" present, 3 is read and 4 is returned. With no such
        /// header, 1 is returned, giving "Office (1)".
        /// </summary>
        private int GetCategoryNameIndex(string categoryName)
        {
            // Every category in the tree is examined, both root-level and inside groups, so copy
            // numbers are unique across all groups.
            List<CategoriesTreeViewItemViewModel> children = IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList();

            int newNameIndex = 1;
            List<int> nameIndicies = new List<int>();

            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] is CategoryGroupViewModel)
                {
                    CategoryGroupViewModel group = children[i] as CategoryGroupViewModel;
                    if (group.Children.Count > 0)
                    {
                        // The cast assumes groups hold only CategoryViewModel children, which is
                        // how InitializeTreeView builds them.
                        List<CategoryViewModel> categories = group.Children.Cast<CategoryViewModel>().ToList();
                        for (int j = 0; j < categories.Count; j++)
                        {
                            string header = categories[j].Header;
                            int result;
                            // Substring skips the name plus " (" and drops the closing ")".
                            // Example: name "Office" (6 characters) and header "Office (12)" (11
                            // characters) give start 8 and length 11 − 6 − 3 = 2, so "12" is
                            // parsed. "Office (a)" fails TryParse and is ignored.
                            if (header.StartsWith(categoryName + " (", StringComparison.Ordinal) && header.EndsWith(")", StringComparison.Ordinal) &&
                                int.TryParse(header.Substring(categoryName.Length + 2, header.Length - categoryName.Length - 3), out result))
                            {
                                nameIndicies.Add(result);
                            }
                        }
                    }
                }
                else
                {
                    CategoryViewModel category = children[i] as CategoryViewModel;
                    string header = category.Header;
                    int result;
                    if (header.StartsWith(categoryName + " (", StringComparison.Ordinal) && header.EndsWith(")", StringComparison.Ordinal) &&
                        int.TryParse(header.Substring(categoryName.Length + 2, header.Length - categoryName.Length - 3), out result))
                    {
                        nameIndicies.Add(result);
                    }
                }
            }

            if (nameIndicies.Count == 0)
                return newNameIndex;

            // The result is the largest number plus one, not the first gap: {1, 3} gives 4.
            nameIndicies.Sort();
            newNameIndex = nameIndicies[nameIndicies.Count - 1] + 1;

            return newNameIndex;
        }

        /// <summary>
        /// Makes a uniquely named group with default icons and asks the manager, in one call, to
        /// create it holding the selected categories. Groups in the selection are skipped. The
        /// command's check already requires two or more root-level categories and nothing else.
        /// </summary>
        internal async Task GroupCategories()
        {
            try
            {
                var selectedItems = ItemSelection.SelectedItems;
                if (selectedItems.Count > 1)
                {
                    List<string> categoryIds = new List<string>();
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        if (selectedItems[i] is CategoryViewModel)
                        {
                            categoryIds.Add((selectedItems[i] as CategoryViewModel).Id.ToString());
                        }
                    }

                    string name = GetNewGroupName();
                    IndoorsGroup group = new IndoorsGroup()
                    {
                        Id = Guid.NewGuid(),
                        Name = name,
                        Categories = new List<CategoryBase>()
                    };
                    CreateDefaultGroupIcons(ref group);
                    await CategoryManager.GetCategoryManager().GroupCategoriesAsync(group, categoryIds);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Loads three packaged images and stores each image's name and a GDI bitmap handle on the
        /// group. A missing image, or one that is not a BitmapSource, leaves that size unset. An
        /// exception stops at the failing image, so later sizes stay unset and the error is logged.
        /// </summary>
        private void CreateDefaultGroupIcons(ref IndoorsGroup group)
        {
            System.Drawing.Bitmap largeIconBitmap = null;
            System.Drawing.Bitmap mediumIconBitmap = null;
            System.Drawing.Bitmap smallIconBitmap = null;

            try
            {
                System.Windows.Media.ImageSource imageSource = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-69.png");
                if (imageSource != null)
                {
                    System.Windows.Media.Imaging.BitmapSource bitmapSource = imageSource as System.Windows.Media.Imaging.BitmapSource;
                    if (bitmapSource != null)
                    {
                        largeIconBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.LargeIconName = "group-v2-69.png";
                        // GetHbitmap creates a separate GDI bitmap with Transparent as its
                        // background. That handle stays valid after the managed Bitmap is disposed
                        // in finally, and the group keeps it.
                        group.HandleLargeIcon = largeIconBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }

                System.Windows.Media.ImageSource imageSourceMedium = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-43.png");
                if (imageSourceMedium != null)
                {
                    System.Windows.Media.Imaging.BitmapSource bitmapSource = imageSourceMedium as System.Windows.Media.Imaging.BitmapSource;
                    if (bitmapSource != null)
                    {
                        mediumIconBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.MediumIconName = "group-v2-43.png";
                        group.HandleMediumIcon = mediumIconBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }

                System.Windows.Media.ImageSource imageSourceSmall = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-23.png");
                if (imageSourceSmall != null)
                {
                    System.Windows.Media.Imaging.BitmapSource bitmapSource = imageSourceSmall as System.Windows.Media.Imaging.BitmapSource;
                    if (bitmapSource != null)
                    {
                        smallIconBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.SmallIconName = "group-v2-23.png";
                        group.HandleSmallIcon = smallIconBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // make sure to clean up the bitmaps
                if (largeIconBitmap != null)
                {
                    // Only the managed Bitmap objects are released here; the handles stored on the
                    // group are not.
                    largeIconBitmap.Dispose();
                }
                if (mediumIconBitmap != null)
                {
                    mediumIconBitmap.Dispose();
                }
                if (smallIconBitmap != null)
                {
                    smallIconBitmap.Dispose();
                }
            }
        }
        /// <summary>
        /// Loads the view's XAML resource dictionary by pack URI and takes the three menus by key.
        /// A key that is missing or not a ContextMenu yields null through "as". A load failure is
        /// logged and leaves all three null.
        /// </summary>
        private void CreateContextMenus()
        {
            try
            {
                ResourceDictionary resDict = new ResourceDictionary();
                resDict.Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Indoors;component\\ConfigureCategories\\CategoriesGroupView.xaml", UriKind.RelativeOrAbsolute);

                _rootContextMenu = resDict["RootContextMenu"] as ContextMenu;
                _groupContextMenu = resDict["GroupContextMenu"] as ContextMenu;
                _categoryContextMenu = resDict["CategoryContextMenu"] as ContextMenu;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public ContextMenu RootContextMenu
        {
            get { return _rootContextMenu; }
        }

        public ContextMenu GroupContextMenu
        {
            get { return _groupContextMenu; }
        }

        public ContextMenu CategoryContextMenu
        {
            get { return _categoryContextMenu; }
        }

        /// <summary>
        /// True for zero or one selected item. Because the rename needs exactly one, an empty
        /// selection leaves the command enabled but without effect.
        /// </summary>
        internal bool CanRenameCmd()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count > 1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// True only for exactly one selected category whose Category is not disconnected. Groups,
        /// several items or an empty selection disable copy and the property editors.
        /// </summary>
        private bool CanEditCategoryPropertyCmd()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                if (selectedItems[0] is CategoryViewModel)
                {
                    CategoryViewModel catProperty = selectedItems[0] as CategoryViewModel;
                    return !catProperty.Category.Disconnected;
                }
            }
            return false;
        }

        /// <summary>
        /// Enabled only when two or more items are selected and every one is a root-level category
        /// (empty GroupID). Example: two root categories give true; add one grouped category or any
        /// group, the root included, and it gives false. Items of other types are not counted.
        /// </summary>
        private bool CanMakeGroupCmd()
        {
            int groupsSelected = 0;
            int categoriesSelected = 0;
            int categoriesInGroupSelected = 0;
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count > 1)
            {
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    if (selectedItems[i] is CategoryGroupViewModel)
                    {
                        groupsSelected++;
                    }
                    else if ((selectedItems[i] is CategoryViewModel) && string.IsNullOrEmpty((selectedItems[i] as CategoryViewModel).GroupID))
                    {
                        categoriesSelected++;
                    }
                    else if (selectedItems[i] is CategoryViewModel)
                    {
                        categoriesInGroupSelected++;
                    }
                }
            }
            else
            {
                return false;
            }

            return ((categoriesSelected > 1) && (groupsSelected == 0) && (categoriesInGroupSelected == 0));
        }

        /// <summary>
        /// Allows one connected category or any single group node, and the root node counts as a
        /// group.
        /// </summary>
        private bool CanEditIconsCmd()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                if (selectedItems[0] is CategoryViewModel)
                {
                    CategoryViewModel cat = selectedItems[0] as CategoryViewModel;
                    return (!cat.Category.Disconnected);
                }
                else if (selectedItems[0] is CategoryGroupViewModel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command accessors for binding; each one returns the instance built in the constructor.
        /// </summary>
        public ICommand OpenCategoryWizardCommand
        {
            get { return _openCategoryWizardCommand; }
        }

        public ICommand OpenDefaultCategoryCommand
        {
            get { return _openDefaultCategoryCommand; }
        }

        public ICommand CreateGroupCommand
        {
            get { return _createGroupCommand; }
        }

        public ICommand CollapseGroupsCommand
        {
            get { return _collapseGroupsCommand; }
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

        public ICommand MakeGroupCommand
        {
            get { return _makeGroupCommand; }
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

        /// <summary>
        /// async void. For a category, the node's own Category object is passed to the editor. For
        /// a group, a CategoryBase is deserialized from the group's stored JSON, because group
        /// nodes here carry no such object. A failed load opens nothing.
        /// </summary>
        internal async void ShowEditCategoryIconPane()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                CategoryBase model = null;
                //SelectedItems[0] can only be either CategoryGroupViewModel or CategoryViewModel
                CategoryViewModel selectedCat = selectedItems[0] as CategoryViewModel;
                if (selectedCat != null)
                {
                    model = selectedCat.Category;
                }
                else
                {
                    CategoryGroupViewModel selectedGroup = selectedItems[0] as CategoryGroupViewModel;
                    if (selectedGroup != null)
                    {
                        string json = await ServiceMethods.GetCategoryBaseJSON(selectedGroup.Id);
                        CategoryBase cat = new CategoryBase();
                        if (cat.DeserializeJSON(json))
                        {
                            model = cat;
                        }
                        // The temporary CategoryBase is disposed only when deserialization
                        // fails. When chosen as model, it is handed to the editor intact.
                        else
                        {
                            cat.Dispose();
                        }
                    }
                }

                if (model != null)
                {
                    EditCategoryIconsViewModel viewModel = new EditCategoryIconsViewModel(model);
                    IndoorsModule.ShowEditCategoryIconsView(ref viewModel);
                }
            }
        }

        /// <summary>
        /// Exactly one selected item is required, and it must be a category with a Category object;
        /// otherwise nothing opens. The editor's view model wraps that same object.
        /// </summary>
        internal void ShowEditCategoryExpressionPane()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                CategoryViewModel selectedCat = selectedItems[0] as CategoryViewModel;
                if ((selectedCat != null) && (selectedCat.Category != null))
                {
                    EditCategoryExpressionViewModel viewModel = new EditCategoryExpressionViewModel(selectedCat.Category);
                    IndoorsModule.ShowEditCategoryExpressionView(ref viewModel);
                }
            }
        }

        /// <summary>
        /// Same selection rule as the expression pane, for field mappings.
        /// </summary>
        internal void ShowEditCategoryFieldMappingsPane()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                CategoryViewModel selectedCat = selectedItems[0] as CategoryViewModel;
                if ((selectedCat != null) && (selectedCat.Category != null))
                {
                    EditCategoryFieldMappingsViewModel viewModel = new EditCategoryFieldMappingsViewModel(selectedCat.Category);
                    IndoorsModule.ShowEditCategoryFieldMappingsView(ref viewModel);
                }
            }
        }
        
        /// <summary>
        /// Same selection rule as the expression pane, for search fields.
        /// </summary>
        internal void ShowEditCategorySearchFieldsPane()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                CategoryViewModel selectedCat = selectedItems[0] as CategoryViewModel;
                if ((selectedCat != null) && (selectedCat.Category != null))
                {
                    EditCategorySearchFieldsViewModel viewModel = new EditCategorySearchFieldsViewModel(selectedCat.Category);
                    IndoorsModule.ShowEditCategorySearchFieldsView(ref viewModel);
                }
            }
        }

        /// <summary>
        /// Same selection rule as the expression pane, for the suggestion template.
        /// </summary>
        internal void ShowEditCategorySuggestionTemplatePane()
        {
            var selectedItems = ItemSelection.SelectedItems;
            if (selectedItems.Count == 1)
            {
                CategoryViewModel selectedCat = selectedItems[0] as CategoryViewModel;
                if ((selectedCat != null) && (selectedCat.Category != null))
                {
                    EditCategorySuggestionTemplateViewModel viewModel = new EditCategorySuggestionTemplateViewModel(selectedCat.Category);
                    IndoorsModule.ShowEditCategorySuggestionTemplateView(ref viewModel);
                }
            }
        }

        /// <summary>
        /// Patches one node instead of rebuilding the tree, so expansion and selection stay as they
        /// are. It runs without going through the dispatcher and is async void. It awaits the
        /// handler for the changed property and ignores the bool it returns; any other value does
        /// nothing.
        /// </summary>
        private async void OnUpdateCategoryProperty(IndoorsUpdateItemEventArgs args)
        {
            string itemId = args.Id.ToString();
            switch (args.Updated)
            {
                case IndoorsUpdateItemEventArgs.UpdatedProperty.Icons:
                    await OnUpdateIcons(itemId);
                    break;
                case IndoorsUpdateItemEventArgs.UpdatedProperty.Expression:
                    await OnUpdateCategoryExpression(itemId);
                    break;
                case IndoorsUpdateItemEventArgs.UpdatedProperty.FieldMappings:
                    await OnUpdateCategoryFieldMappings(itemId);
                    break;
                case IndoorsUpdateItemEventArgs.UpdatedProperty.SearchFields:
                    await OnUpdateCategorySearchFields(itemId);
                    break;
                case IndoorsUpdateItemEventArgs.UpdatedProperty.SuggestionTemplate:
                    await OnUpdateCategorySuggestionTemplate(itemId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Searches two levels: the root's direct children, then the categories inside each group.
        /// It returns the first node whose Id string matches, or null. IndoorsGroups must already
        /// hold the root, because index 0 is read without a check.
        /// </summary>
        private CategoriesTreeViewItemViewModel FindTreeViewItem(string findItemId)
        {
            if (IndoorsGroups[0].Children.Count > 0)
            {
                foreach (var group in IndoorsGroups[0].Children.ToList().Cast<CategoriesTreeViewItemViewModel>())
                {
                    CategoryGroupViewModel groupItem = group as CategoryGroupViewModel;
                    if (groupItem != null)
                    {
                        if (groupItem.Id == findItemId)
                        {
                            return groupItem;
                        }

                        // The cast relies on groups holding only categories, as built in
                        // InitializeTreeView.
                        List<CategoryViewModel> categories = group.Children.ToList().Cast<CategoryViewModel>().ToList();
                        foreach (var categoryItem in categories)
                        {
                            if (categoryItem.Id == findItemId)
                            {
                                return categoryItem;
                            }
                        }
                    }
                    else
                    {
                        CategoryViewModel cat = group as CategoryViewModel;
                        if ((cat != null) && (cat.Id == findItemId))
                        {
                            return cat;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes a node's icons from stored JSON. An empty response returns false. If
        /// deserialization fails, or the tree is empty, it also returns false.
        /// </summary>
        private async Task<bool> OnUpdateIcons(string itemId)
        {
            bool updated = false;
            string json = await ServiceMethods.GetCategoryBaseJSON(itemId);
            if (string.IsNullOrEmpty(json)) { return false; }
            CategoryBase cat = new CategoryBase();
            if (cat.DeserializeJSON(json) && (IndoorsGroups.Count > 0))
            {
                CategoriesTreeViewItemViewModel item = FindTreeViewItem(itemId);
                // Group nodes keep no icon data here, so a matching group only reports success.
                if (item is CategoryGroupViewModel)
                {
                    updated = true;
                }
                else if (item as CategoryViewModel != null)
                {
                    (item as CategoryViewModel).Category.LargeIconName = cat.LargeIconName;
                    (item as CategoryViewModel).Category.LargeIcon = cat.LargeIcon;
                    (item as CategoryViewModel).Category.MediumIconName = cat.MediumIconName;
                    (item as CategoryViewModel).Category.MediumIcon = cat.MediumIcon;
                    (item as CategoryViewModel).Category.SmallIconName = cat.SmallIconName;
                    (item as CategoryViewModel).Category.SmallIcon = cat.SmallIcon;
                    updated = true;
                }
            }
            cat.Dispose();
            return updated;
        }

        /// <summary>
        /// Copies only FilterExpression onto the matching category node. It returns false on every
        /// path; the caller ignores the result.
        /// </summary>
        private async Task<bool> OnUpdateCategoryExpression(string categoryId)
        {
            string json = await ServiceMethods.GetCategoryJSON(categoryId);
            if (string.IsNullOrEmpty(json)) { return false; }
            IndoorsCategory updateCat = new IndoorsCategory();
            if (updateCat.DeserializeJSON(json))
            {
                CategoryViewModel item = FindTreeViewItem(categoryId) as CategoryViewModel;
                if (item != null)
                {
                    item.Category.FilterExpression = updateCat.FilterExpression;
                }
            }
            updateCat.Dispose();
            return false;
        }

        /// <summary>
        /// Copies the id, display and subtitle field names, the facility and level field names, and
        /// the work-order field names. It returns true only when a category node was found and
        /// updated.
        /// </summary>
        private async Task<bool> OnUpdateCategoryFieldMappings(string categoryId)
        {
            bool updated = false;
            string json = await ServiceMethods.GetCategoryJSON(categoryId);
            if (string.IsNullOrEmpty(json)) { return false; }
            IndoorsCategory updateCat = new IndoorsCategory();
            if (updateCat.DeserializeJSON(json))
            {
                CategoryViewModel item = FindTreeViewItem(categoryId) as CategoryViewModel;
                if (item != null)
                {
                    item.Category.UniqueIdFieldName = updateCat.UniqueIdFieldName;
                    item.Category.DisplayFieldName = updateCat.DisplayFieldName;
                    item.Category.SubtitleFieldName = updateCat.SubtitleFieldName;

                    item.Category.FacilityIdFieldName = updateCat.FacilityIdFieldName;
                    item.Category.FacilityNameFieldName = updateCat.FacilityNameFieldName;
                    item.Category.LevelIdFieldName = updateCat.LevelIdFieldName;
                    item.Category.LevelNameFieldName = updateCat.LevelNameFieldName;
                    item.Category.LevelNumberFieldName = updateCat.LevelNumberFieldName;
                    item.Category.VerticalOrderFieldName = updateCat.VerticalOrderFieldName;

                    item.Category.WorkOrderIdFieldName = updateCat.WorkOrderIdFieldName;
                    item.Category.WorkOrderTitleFieldName = updateCat.WorkOrderTitleFieldName;
                    item.Category.WorkOrderPriorityFieldName = updateCat.WorkOrderPriorityFieldName;
                    item.Category.WorkOrderStatusFieldName = updateCat.WorkOrderStatusFieldName;
                    item.Category.WorkOrderCreatedOnFieldName = updateCat.WorkOrderCreatedOnFieldName;
                    item.Category.WorkOrderCreatedByFieldName = updateCat.WorkOrderCreatedByFieldName;
                    item.Category.WorkOrderAssignedToFieldName = updateCat.WorkOrderAssignedToFieldName;
                    
                    updated = true;
                }
            }
            updateCat.Dispose();
            return updated;
        }

        /// <summary>
        /// Replaces the search-field list in place with Clear and AddRange, so the Category keeps
        /// the same list instance. Anything already holding that list sees the new contents.
        /// </summary>
        private async Task<bool> OnUpdateCategorySearchFields(string categoryId)
        {
            string json = await ServiceMethods.GetCategoryJSON(categoryId);
            if (string.IsNullOrEmpty(json)) { return false; }
            IndoorsCategory updateCat = new IndoorsCategory();
            if (updateCat.DeserializeJSON(json))
            {
                CategoryViewModel item = FindTreeViewItem(categoryId) as CategoryViewModel;
                if (item != null)
                {
                    item.Category.SearchFields.Clear();
                    item.Category.SearchFields.AddRange(updateCat.SearchFields);
                }
            }
            updateCat.Dispose();
            return false;
        }

        /// <summary>
        /// Copies only SuggestionTemplate onto the matching category node; the returned false is
        /// ignored by the caller.
        /// </summary>
        private async Task<bool> OnUpdateCategorySuggestionTemplate(string categoryId)
        {
            string json = await ServiceMethods.GetCategoryJSON(categoryId);
            if (string.IsNullOrEmpty(json)) { return false; }
            IndoorsCategory updateCat = new IndoorsCategory();
            if (updateCat.DeserializeJSON(json))
            {
                CategoryViewModel item = FindTreeViewItem(categoryId) as CategoryViewModel;
                if (item != null)
                {
                    item.Category.SuggestionTemplate = updateCat.SuggestionTemplate;
                }
            }
            updateCat.Dispose();
            return false;
        }
        /// <summary>
        /// Assigned once in the constructor and never replaced here, so commands, handlers and tree
        /// nodes all share one selection object.
        /// </summary>
        public TreeViewSelection ItemSelection { get; private set; }
        /// <summary>
        /// SetProperty raises a change notification only when the whole collection is replaced.
        /// Adding or removing nodes notifies through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<CategoryGroupViewModel> IndoorsGroups
        {
            get { return _indoorsGroups; }
            set
            {
                SetProperty(ref _indoorsGroups, value, () => IndoorsGroups);
            }
        }

        /// <summary>
        /// Created once in the constructor with this view model for the view's drag-and-drop
        /// binding.
        /// </summary>
        public CategoriesDropHandler DropHandler
        {
            get { return _dropHandler; }
        }
    }
}
