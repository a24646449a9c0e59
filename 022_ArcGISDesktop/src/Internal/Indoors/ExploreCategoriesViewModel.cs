/*
 * Drives a pane that browses indoor categories at four levels: root groups and standalone
 * categories, one group's categories, the features a category's filter selects from its layer, and
 * one feature's attributes. LoadItems and PopulateSubCategories rebuild IndoorsItems from the
 * category service, ShowLayerView and ShowFeatureInfo fill FeatureList from the map layer, and
 * Back steps up one level using the ShowExploreView, IsSubLevel and FeatureList flags. Commands
 * send moves, removals and renames to the category manager. The change events it raises come back
 * through the subscribed handlers, which rebuild whichever list level is showing. ShowFeatureInfo
 * relies on the layer and feature class that an earlier ShowLayerView stored.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// The pane's state is held in plain fields and bindable properties rather than in a navigation
    /// stack, so each navigation method sets ShowExploreView, ShowNavigation, IsSubLevel and
    /// GroupName itself, and Back rebuilds the previous level from those flags.
    /// </summary>
    internal class ExploreCategoriesViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by OnAppClosing; every load checks it together with
        /// IndoorsExtension.IsAppClosing so that no service calls start during shutdown.
        /// </summary>
        private bool _isAppClosing = false;
        /// <summary>
        /// Set true by PopulateSubCategories and reset by LoadItems; the event handlers read it to
        /// choose between reloading the root list and repopulating SelectedGroup.
        /// </summary>
        private bool _isSubLevel = false;
        /// <summary>
        /// Stored by ShowLayerView for the category last opened; ShowFeatureInfo returns without
        /// doing anything while this or _currentFeatureLayer is still null.
        /// </summary>
        private FeatureClass _currentFeatureClass = null;
        private FeatureLayer? _currentFeatureLayer = null;
        /// <summary>
        /// Starts at -1 and is written only after ShowFeatureInfo has selected a feature on the
        /// layer.
        /// </summary>
        private int _selectedFeatureId { get; set; } = -1;
        private ObservableCollection<ExploreCategoryViewModel> _indoorsItems = null;
        private ObservableCollection<ExploreCategoryViewModel> _selectedItems = null;
        /// <summary>
        /// Maps group and category ids to upper-cased names. LoadItems refills it with root groups,
        /// their categories and standalone categories, and RenameItem and OnAddedCategory patch
        /// single entries.
        /// </summary>
        private Dictionary<Guid, string> _categoriesFlatList = new Dictionary<Guid, string>();
        private int _selectedIndex = -1;
        private ExploreCategoryViewModel _selectedCategory = null;
        private ExploreCategoryViewModel _selectedGroup = null;
        /// <summary>
        /// Holds either one row per matching feature (IsFeature false) or one row per attribute of
        /// a single feature (IsFeature true); Back reads the first row's flag to tell which level
        /// is showing.
        /// </summary>
        private ObservableCollection<LayerItemViewModel>? _featureList = null;
        private string _groupName = string.Empty;
        /// <summary>
        /// Move-to-group menu entries for every root group, sorted by header; the filtered copy
        /// drops the group currently open.
        /// </summary>
        private ObservableCollection<MenuItem> _allGroupNamesMenuItems = new ObservableCollection<MenuItem>();
        private ObservableCollection<MenuItem> _filteredGroupNamesMenuItems = new ObservableCollection<MenuItem>();
        private bool _showNavigation = false;
        private bool _isReloading = false;
        private bool _isRunningQuery = false;
        private bool _showExploreView = true;
        /// <summary>
        /// Delays the rename of a newly added group by 500 ms after it is selected; see
        /// OnAddedGroup and the Tick handler.
        /// </summary>
        private DispatcherTimer _renameNewGroupTimer = null;
        private RelayCommand _openDefaultCategoryCommand = null;
        private ExploreViewDropHandler _dropHandler = null;
        private ContextMenu? _groupContextMenu = null;
        private ContextMenu? _categoryContextMenu = null;
        private RelayCommand _backCmd = null;
        private RelayCommand _openCategoryWizardCommand = null;
        private RelayCommand _createGroupCommand = null;
        private RelayCommand _removeCategoriesCmd = null;
        private RelayCommand _renameGroupClauseCmd = null;
        private RelayCommand _makeStandaloneCategoryCmd = null;
        private RelayCommand _moveToGroupCmd = null;
        private RelayCommand _copyCategoryCmd = null;
        private RelayCommand _editCategoryExpressionCommand = null;
        private RelayCommand _editCategoryFieldMappingsCommand = null;
        private RelayCommand _editCategorySearchFieldsCommand = null;
        private RelayCommand _editCategorySuggestionTemplateCommand = null;
        private RelayCommand _editCategoryIconsCommand = null;
        /// <summary>
        /// The owning dock pane; copy and create-group commands go through its CategoriesGroupVM.
        /// </summary>
        public ConfigureCategoryDockPaneViewModel _parent { get; private set; } = null;
        /// <summary>
        /// Map extent saved just before ShowFeatureInfo zooms in; Back restores it and sets it back
        /// to null so it is applied once. OriginalMapEnvelope exposes the same field.
        /// </summary>
        private Envelope _originalExtent = null;
        /// <summary>
        /// Subscribes to the shared category events, builds the commands and loads the context
        /// menus. It loads no data; InitializeExploreView or one of the events triggers the first
        /// LoadItems.
        /// </summary>
        public ExploreCategoriesViewModel(ConfigureCategoryDockPaneViewModel configureCategoryDockPaneViewModel)
        {
            ApplicationClosingEvent.Subscribe(OnAppClosing, false);
            ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap, false);
            RanDisconnectCategoriesEvent.Subscribe(OnRanDisconnectCategories, false);


            // LoadItems and PopulateSubCategories clear these collections instead of replacing
            // them, so both must exist before any load runs.
            IndoorsItems = new ObservableCollection<ExploreCategoryViewModel>();
            FeatureList = new ObservableCollection<LayerItemViewModel>();
            // The can-execute predicate always returns true, so Back stays enabled at every level;
            // queue false keeps it off the queued command path.
            _backCmd = new RelayCommand(async () => await Back(), () => { return true; }, checkIcon: true, queue: false);
            _dropHandler = new ExploreViewDropHandler(this);

            // Every Can* predicate below indexes or enumerates SelectedItems, so it is created
            // here rather than left null.
            _selectedItems = new ObservableCollection<ExploreCategoryViewModel>();

            _parent = configureCategoryDockPaneViewModel;
            // Structural changes (moves, removals, renames, bulk edits) all route to
            // RefreshAfterExternalChange. Added categories and groups, repaired categories and
            // single-property updates get their own handlers because they also select, index or
            // patch items.
            AddCategoryEvent.Subscribe(OnAddedCategory, false);
            AddGroupEvent.Subscribe(OnAddedGroup, false);
            AddDefaultCategoriesEvent.Subscribe(RefreshAfterExternalChange, false);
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

            // Wizard, create-group and remove commands have no can-execute predicate and so stay
            // enabled even with nothing selected; OnRemoveCategoriesCmd itself does nothing when
            // the selection is empty.
            _openCategoryWizardCommand = new RelayCommand(() => ShowCategoryWizard(),
                                                           checkIcon: true);
            _createGroupCommand = new RelayCommand(() => CreateNewCategoryGroup(),
                                                    checkIcon: true);
            _removeCategoriesCmd = new RelayCommand(() => OnRemoveCategoriesCmd(),
                                                     checkIcon: true);
            // Enabled only while exactly one item is selected; OnRenameGroupCmd repeats the check
            // because the timer calls it directly.
            _renameGroupClauseCmd = new RelayCommand(() => OnRenameGroupCmd(),
                                             () => CanRenameGroupCmd(),
                                             checkIcon: true, queue: true);
            // Copy and the edit-pane commands share CanEditCategoryPropertyCmd: exactly one
            // selected item, which must be a category that is not disconnected.
            _copyCategoryCmd = new RelayCommand(() => OnCopyCategoryCmd(),
                () => CanEditCategoryPropertyCmd(), checkIcon: true, queue: true);

            _makeStandaloneCategoryCmd = new RelayCommand(() => OnMakeStandaloneCategoryCmd(),
                () => CanMakeStandaloneCmd(), checkIcon: true, queue: true);
            _moveToGroupCmd = new RelayCommand(() => { return; },
                () => CanMoveToGroupCmd(), checkIcon: true, queue: true);
            _editCategoryExpressionCommand = new RelayCommand(() => ShowEditCategoryExpressionPane(),
                () => CanEditCategoryPropertyCmd(), checkIcon: true, queue: true);
            _editCategoryFieldMappingsCommand = new RelayCommand(() => ShowEditCategoryFieldMappingsPane(),
                () => CanEditCategoryPropertyCmd(), checkIcon: true, queue: true);
            _editCategorySearchFieldsCommand = new RelayCommand(() => ShowEditCategorySearchFieldsPane(),
                () => CanEditCategoryPropertyCmd(), checkIcon: true, queue: true);
            _editCategorySuggestionTemplateCommand = new RelayCommand(() => ShowEditCategorySuggestionTemplatePane(),
                () => CanEditCategoryPropertyCmd(), checkIcon: true, queue: true);
            // Unlike the other edit commands, icons can also be edited on a group; see
            // CanEditIconsCmd.
            _editCategoryIconsCommand = new RelayCommand(() => ShowEditCategoryIconPane(),
                () => CanEditIconsCmd(), checkIcon: true, queue: true);

            _openDefaultCategoryCommand = new RelayCommand(() => ShowDefaultCategory(),
                                                            checkIcon: true);
            // Loaded once here; the properties below return the same menu instances for every
            // item.
            CreateContextMenus();
            _renameNewGroupTimer = new DispatcherTimer();
            // 500 milliseconds; Tick stops the timer on its first firing, so each Start yields at
            // most one rename attempt.
            _renameNewGroupTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            _renameNewGroupTimer.Tick += _renameNewGroupTimer_Tick;
        }
        /// <summary>
        /// Reverses the constructor: each event is unsubscribed with the same handler it was
        /// subscribed with, the commands are disconnected and the timer's Tick handler is detached.
        /// </summary>
        public void Dispose()
        {
            ApplicationClosingEvent.Unsubscribe(OnAppClosing);
            ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(OnCacheUpdatedForNewMap);
            RanDisconnectCategoriesEvent.Unsubscribe(OnRanDisconnectCategories);
            _backCmd.Disconnect();
            _openCategoryWizardCommand.Disconnect();
            _createGroupCommand.Disconnect();
            _removeCategoriesCmd.Disconnect();
            _renameGroupClauseCmd.Disconnect();
            _copyCategoryCmd.Disconnect();
            _makeStandaloneCategoryCmd.Disconnect();
            _moveToGroupCmd.Disconnect();

            _editCategoryExpressionCommand.Disconnect();
            _editCategoryFieldMappingsCommand.Disconnect();
            _editCategorySearchFieldsCommand.Disconnect();
            _editCategorySuggestionTemplateCommand.Disconnect();
            _editCategoryIconsCommand.Disconnect();
            AddCategoryEvent.Unsubscribe(OnAddedCategory);
            AddGroupEvent.Unsubscribe(OnAddedGroup);
            AddDefaultCategoriesEvent.Unsubscribe(RefreshAfterExternalChange);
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
        #region Subscribed Events

        /// <summary>
        /// Reloads the root list on the UI thread, then selects the new group by id and starts the
        /// rename timer. Dispatcher.Invoke runs the async lambda as an async void action, so Invoke
        /// returns at the first await and the rest continues later on the UI thread.
        /// </summary>
        private void OnAddedGroup(IndoorsGroupEventArgs args)
        {
            // refresh the controls explore control
            Application.Current.Dispatcher.Invoke(new Action(async () => {
                await LoadItems();
                // Guid.ToString gives the 36-character lowercase hyphenated form, so the match
                // needs item ids stored in that same form; when no item matches, nothing is
                // selected and the timer is not started.
                string findGroupId = args.GroupId.ToString();
                var found = IndoorsItems.FirstOrDefault(g => g.Id == findGroupId);
                if (found != null)
                {
                    SelectedIndex = IndoorsItems.IndexOf(found);
                    _renameNewGroupTimer.Start();
                }
            }));
        }
        /// <summary>
        /// Stops the timer first so it fires only once. It renames only if an index is still
        /// selected and SelectedItems holds exactly one entry, because OnRenameGroupCmd puts
        /// SelectedItems[0] into edit mode.
        /// </summary>
        private void _renameNewGroupTimer_Tick(object sender, EventArgs e)
        {
            _renameNewGroupTimer.Stop();
            if (SelectedIndex > -1)
            {
                // start rename
                if (SelectedItems.Count == 1)
                {
                    OnRenameGroupCmd();
                }
            }
        }
        /// <summary>
        /// At root the whole list is reloaded. Inside a group only that group's categories are
        /// repopulated, and the new category's upper-cased name goes into CategoriesFlatList when
        /// its id is missing, since PopulateSubCategories does not refill that dictionary.
        /// </summary>
        private void OnAddedCategory(IndoorsCategoryEventArgs args)
        {
            // refresh the controls explore control
            Application.Current.Dispatcher.Invoke(new Action(async () => {
                if (!IsSubLevel)
                {
                    await LoadItems();
                }
                else
                {
                    await PopulateSubCategories(SelectedGroup);
                    if (!CategoriesFlatList.ContainsKey(args.CategoryId))
                    {
                        string findId = args.CategoryId.ToString();
                        // After PopulateSubCategories, IndoorsItems holds only the open group's
                        // categories, so the new category is found only when it was added to this
                        // group.
                        var found = IndoorsItems.FirstOrDefault(c => c.Id == findId);
                        if (found != null)
                        {
                            CategoriesFlatList[args.CategoryId] = found.Name.ToUpper();
                        }
                    }
                }
            }));
        }
        /// <summary>
        /// Rebuilds whichever level is showing. At root, LoadItems also resets any open feature
        /// view back to the explore list; inside a group, the group is re-read from the service by
        /// SelectedGroup's id.
        /// </summary>
        private void RefreshAfterExternalChange(EventArgs obj)
        {
            // refresh the controls explore control
            Application.Current.Dispatcher.Invoke(new Action(async () => {
                if (!IsSubLevel)
                {
                    await LoadItems();
                }
                else
                {
                    await PopulateSubCategories(SelectedGroup);
                }
            }));
        }
        /// <summary>
        /// Same level-aware refresh as RefreshAfterExternalChange, so a repaired category's
        /// disconnected state is picked up from fresh service data.
        /// </summary>
        private void OnRepairedDisconnectedCategories(RepairDisconnectedCategoryEventArgs args)
        {
            // refresh
            Application.Current.Dispatcher.Invoke(new Action(async () => {
                if (!IsSubLevel)
                {
                    await LoadItems();
                }
                else
                {
                    await PopulateSubCategories(SelectedGroup);
                }
            }));
        }
        #endregion
        /// <summary>
        /// Replaces _parent with the pane passed in and loads the root list, unless the application
        /// is closing.
        /// </summary>
        internal async void InitializeExploreView(ConfigureCategoryDockPaneViewModel configureCategoryDockPaneViewModel)
        {
            if (IndoorsExtension.IsAppClosing || _isAppClosing)
            {
                return;
            }
            _parent = configureCategoryDockPaneViewModel;
            // load same list as categorieslistview
            await LoadItems();
        }
        /// <summary>
        /// Switches to the feature list of one category. It finds the first cached layer whose
        /// working URI equals the category's LayerUri, runs the category's filter query on that
        /// layer, and builds one row per feature with its display value, optional subtitle, object
        /// id and the category's medium icon. The layer and feature class are kept for
        /// ShowFeatureInfo. Both busy flags are reset in finally even when the query fails.
        /// </summary>
        internal async Task ShowLayerView(ExploreCategoryViewModel categoryVM)
        {
            try
            {
                IsReloading = true;
                IsRunningQuery = true;
                string subtitleFieldName = string.Empty;
                // The view flags switch before the query starts, so the feature view and busy
                // state show while rows are still loading.
                ShowExploreView = false;
                ShowNavigation = true;
                SelectedCategory = categoryVM as ExploreCategoryViewModel;
                GroupName = SelectedCategory.Name;
                string DisplayFieldAlias = string.Empty;
                FeatureLayer? cLayer = null;
                // find the layer
                var cachedLayers = IndoorsModule.LayersCache.GetCachedLayers();
                foreach (var layer in cachedLayers)
                {
                    if (layer.GetWorkingURI() == categoryVM.LayerUri)
                    {
                        cLayer = layer.Layer;
                        break;
                    }
                }
                // When no cached layer matches, no query runs and FeatureList keeps whatever rows
                // it held before.
                if (cLayer != null)
                {
                    _currentFeatureLayer = cLayer;
                    var featureList = new List<LayerItemViewModel>();
                    subtitleFieldName = categoryVM.SubtitleFieldName;
                    // Geodatabase and CIM calls run on the queued worker thread; rows are
                    // collected into a local list there, and FeatureList is assigned only after
                    // the await returns.
                    await QueuedTask.Run(async () =>
                    {
                        try
                        {
                            // The category's filter expression becomes the where clause; an empty
                            // clause returns every row of the layer.
                            var queryFilter = new QueryFilter() { WhereClause = categoryVM.QueryFilter };
                            using (RowCursor searchCursor = cLayer.Search(queryFilter))
                            {
                                if (searchCursor != null)
                                {
                                    CIMBaseLayer cimLayer = await ((ArcGIS.Desktop.Internal.Mapping.IInternalLayer)cLayer).QueryCIMDefinitionAsync();
                                    var featureLayerDef = cimLayer as ArcGIS.Core.CIM.ICIMBasicFeatureLayer;
                                    // The category's own DisplayFieldName wins; when it is empty,
                                    // the display field from the layer's CIM table definition is
                                    // used.
                                    var displayFieldName = string.IsNullOrEmpty(categoryVM.DisplayFieldName) ? ((ArcGIS.Core.CIM.CIMDisplayTable)featureLayerDef.FeatureTable).DisplayField : categoryVM.DisplayFieldName;
                                    _currentFeatureClass = cLayer.GetFeatureClass();
                                    var objectIdFieldName = _currentFeatureClass.GetDefinition().GetObjectIDField();

                                    // FindField returns -1 for a name the cursor lacks. In that
                                    // case the title falls back to the object id, so a category
                                    // whose display field has been removed lists its features by
                                    // OID.
                                    var objectIdFieldIndex = searchCursor.FindField(objectIdFieldName);
                                    var displayFieldIndex = searchCursor.FindField(displayFieldName);
                                    // default to objectid
                                    if (displayFieldIndex == -1)
                                        displayFieldIndex = objectIdFieldIndex;

                                    // find displayfield alias
                                    var columnsByName = (cLayer as IDisplayTable).GetFieldDescriptions()?.ToList();
                                    DisplayFieldAlias = columnsByName[displayFieldIndex].Alias;
                                    // get subtitle domain values
                                    var domainvalues = GetDomainValuesForField(_currentFeatureClass, subtitleFieldName);

                                    while (searchCursor.MoveNext())
                                    {
                                        var feature = searchCursor.Current as ArcGIS.Core.Data.Feature;
                                        object displayField = feature.GetOriginalValue(displayFieldIndex);
                                        object objectIdField = feature.GetOriginalValue(objectIdFieldIndex);
                                        object subtitleField = null;
                                        // The subtitle is read only when the category names a
                                        // subtitle field; the field index is looked up again for
                                        // each row.
                                        if (subtitleFieldName != string.Empty)
                                        {
                                            var subtitleIndex = searchCursor.FindField(subtitleFieldName);
                                            subtitleField = feature.GetOriginalValue(subtitleIndex);
                                            string foundValue = "";
                                            // A stored code is replaced by its domain description,
                                            // so a value of 2 with the domain pair (2, "Office")
                                            // shows as Office; codes missing from the domain keep
                                            // their raw value.
                                            if (TryGetDomainValue(domainvalues, subtitleField, out foundValue))
                                            {
                                                subtitleField = foundValue;
                                            }
                                        }
                                        // Null and DBNull become empty strings in both title and
                                        // subtitle. IsFeature false marks this as a feature-list
                                        // row, which is what Back checks to decide where to
                                        // return.
                                        var lvm = new LayerItemViewModel(displayField != null && displayField != DBNull.Value ? displayField.ToString() : "", subtitleField != null && subtitleField != DBNull.Value ? subtitleField.ToString() : "", objectIdField.ToInt(), categoryVM.MediumIcon)
                                        {
                                            IsFeature = false
                                        };
                                        featureList.Add(lvm);
                                    }
                                }
                            }
                        }

                        catch (Exception ex)
                        {
                            // A failure inside the query is only logged; any rows read before it
                            // are still shown, because featureList is assigned below regardless.
                            Logger.ErrorException("Get layer items failed.", ex);
                        }
                    });

                    // Assigning a new collection, rather than adding to the old one, raises a
                    // single property change for the whole list.
                    FeatureList = featureList.ToObservableCollection();
                }
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                IsReloading = false;
                IsRunningQuery = false;
            }
        }
        /// <summary>
        /// Scans the table's fields for an exact, case-sensitive name match and returns the first
        /// match's coded-value pairs. It returns null when no field matches, the field has no
        /// domain, or the domain is not a coded-value domain.
        /// </summary>
        static private SortedList<object, string>? GetDomainValuesForField(FeatureClass fc, string fieldName)
        {
            var fcFields = (fc as ArcGIS.Core.Data.Table).Fields();
            foreach (var field in fcFields)
            {
                if (field.Name == fieldName)
                {
                    return (field.GetDomain() as CodedValueDomain)?.GetCodedValuePairs();
                }
            }
            return null;
        }
        /// <summary>
        /// Looks up a domain description for a raw field value. It reports false with foundValue
        /// null when the list is null, the key is null or the code is not present.
        /// </summary>
        static private bool TryGetDomainValue(SortedList<object, string>? domainValues, object domainKey, out string foundValue)
        {
            // return true if found value, otherwise return null
            try
            {
                // SortedList compares the key against its stored codes, so a key of a different
                // numeric type than those codes, for example an Int32 against Int16 codes, makes
                // the comparer throw.
                if (domainValues != null
                    && (domainKey != null)
                    && domainValues.TryGetValue(domainKey, out foundValue))
                {
                    return true;
                }
            }
            // unfortunately, TryGetValue throws exception if the parameter is not correct
            catch (Exception)
            {
            }
            // The out parameter must be assigned on every path; the failure path reaches here both
            // after a miss and after an exception.
            foundValue = null;
            return false;
        }

        /// <summary>
        /// Shows the attributes of one feature from the list built by ShowLayerView, which must
        /// have run first to set _currentFeatureClass and _currentFeatureLayer. It builds one row
        /// per field (alias and domain-decoded value), selects the feature on its layer, saves the
        /// current extent, and zooms to the feature.
        /// </summary>
        internal async Task ShowFeatureInfo(LayerItemViewModel selectedItem)
        {
            try
            {
                IsReloading = true;
                IsRunningQuery = true;
                var featureList = new List<LayerItemViewModel>();
                // The old rows are cleared before the query. If the class, layer or feature is
                // missing, the lambda returns early and the empty local list is assigned, leaving
                // an empty attribute view.
                FeatureList.Clear();
                GroupName = selectedItem.Name;
                await QueuedTask.Run(async () =>
                {
                    // select it on the map
                    if (_currentFeatureClass == null || _currentFeatureLayer == null)
                    {
                        return;
                    }
                    var feature = _currentFeatureClass.GetFeatureById(selectedItem.FeatureId);
                    if (feature == null)
                    {
                        return;
                    }
                    var fcFields = feature.GetFields();
                    var tmpFields = fcFields.ToList<ArcGIS.Core.Data.Field>();
                    foreach (var field in tmpFields)
                    {
                        var fName = field.AliasName;
                        // Each field triggers its own domain lookup, and each lookup rescans all
                        // fields, so a feature with n fields costs n scans.
                        var domainvalues = GetDomainValuesForField(_currentFeatureClass, field.Name);
                        string foundValue = "";
                        var fValue = feature[field.Name];
                        if (TryGetDomainValue(domainvalues, fValue, out foundValue))
                        {
                            fValue = foundValue;
                        }
                        // Nulls and DBNull show as empty text; every row carries the same
                        // FeatureId and IsFeature true, which Back uses to recognize the attribute
                        // level.
                        var fDisplayValue = fValue != null && fValue != DBNull.Value ? fValue.ToString() : "";
                        var lvm = new LayerItemViewModel(fName, fDisplayValue, selectedItem.FeatureId, null);
                        lvm.IsFeature = true;
                        featureList.Add(lvm);
                    }
                    // Selection and zoom happen only when the layer exposes the internal
                    // basic-feature-layer interface; otherwise the attribute rows still show
                    // without any map change.
                    var mapLayer = _currentFeatureLayer as ArcGIS.Desktop.Internal.Mapping.IInternalBasicFeatureLayer;
                    if (mapLayer != null)
                    {
                        await mapLayer.SelectByFeatureIds(new long[] { selectedItem.FeatureId });
                        // zoom to it on the map
                        var mapView = MapUtilities.ActiveMapViewInternal;
                        // Saved before the zoom so Back can return the map to where it was; a
                        // second ShowFeatureInfo without Back overwrites it with the zoomed
                        // extent.
                        _originalExtent = mapView.Extent;
                        // The map is first set to a scale of 1:100 and then panned to center the
                        // feature at that scale.
                        mapView.SetMapScale(100);
                        mapView.PanToFeature(_currentFeatureLayer, new long[] { selectedItem.FeatureId });
                        _selectedFeatureId = selectedItem.FeatureId;
                    }
                });
                FeatureList = featureList.ToObservableCollection();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                IsReloading = false;
                IsRunningQuery = false;
            }
        }
        /// <summary>
        /// Handles a drag-and-drop of list items. If only categories are dragged, they move into
        /// groupID at insertIndex, each paired by position with its current GroupId. If any group
        /// is among them, every dragged id, categories included, goes to MoveGroupsAsync. An empty
        /// drag sets neither flag and nothing is sent.
        /// </summary>
        internal async Task MoveItems(IList draggedObjects, string groupID, int insertIndex)
        {
            bool isStringList = false;
            bool isCategory = false;
            List<string> guidList = new List<string>();
            List<string> allIdsList = new List<string>();
            List<string> groupIDs = new List<string>();
            for (int i = 0; i < draggedObjects.Count; i++)
            {
                ExploreCategoryViewModel cvm = draggedObjects[i] as ExploreCategoryViewModel;
                // The cast result is used without a null check, so every dragged object is
                // expected to be an ExploreCategoryViewModel.
                if (cvm.IsCategory == true)
                {
                    isCategory = true;
                    guidList.Add(cvm.Id);
                    groupIDs.Add(cvm.GroupId);
                }
                else
                {
                    isStringList = true;
                }
                allIdsList.Add(cvm.Id);
            }
            if ((isCategory == true) && (isStringList == false))
            {
                await CategoryManager.GetCategoryManager().MoveCategoriesAsync(guidList, groupIDs, groupID, insertIndex);
            }
            else if ((isStringList == true && isCategory == false) || (isStringList == true && isCategory == true))
            {
                await CategoryManager.GetCategoryManager().MoveGroupsAsync(allIdsList, insertIndex);
            }

        }
        #region Public Properties
        /// <summary>
        /// Replacing the dictionary through this setter notifies bindings; LoadItems instead clears
        /// and refills the backing field in place, which raises no notification.
        /// </summary>
        public Dictionary<Guid, string> CategoriesFlatList
        {
            get => _categoriesFlatList;
            set => SetProperty(ref _categoriesFlatList, value, () => CategoriesFlatList);
        }
        public ObservableCollection<ExploreCategoryViewModel> IndoorsItems
        {
            get
            {
                return _indoorsItems;
            }
            set
            {
                SetProperty(ref _indoorsItems, value, () => IndoorsItems);
            }
        }
        public ObservableCollection<ExploreCategoryViewModel> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                SetProperty(ref _selectedItems, value, () => SelectedItems);
            }
        }
        /// <summary>
        /// Index into IndoorsItems; -1 means nothing is selected, which the rename timer checks
        /// before acting.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                SetProperty(ref _selectedIndex, value, () => SelectedIndex);
            }
        }
        /// <summary>
        /// Set by ShowLayerView and reused by Back to re-run that category's query when leaving the
        /// attribute view.
        /// </summary>
        public ExploreCategoryViewModel SelectedCategory
        {
            get
            {
                return _selectedCategory;
            }
            set
            {
                SetProperty(ref _selectedCategory, value, () => SelectedCategory);
            }
        }
        /// <summary>
        /// Set by PopulateSubCategories and cleared by LoadItems. When IsSubLevel is true, event
        /// handlers repopulate it, and ShowCategoryWizard uses its name as the default group.
        /// </summary>
        public ExploreCategoryViewModel SelectedGroup
        {
            get
            {
                return _selectedGroup;
            }
            set
            {
                SetProperty(ref _selectedGroup, value, () => SelectedGroup);
            }
        }
        public ObservableCollection<LayerItemViewModel>? FeatureList
        {
            get
            {
                return _featureList;
            }
            set
            {
                SetProperty(ref _featureList, value, () => FeatureList);
            }
        }
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                SetProperty(ref _groupName, value, () => GroupName);
            }
        }
        public ObservableCollection<MenuItem> AllGroupNamesMenuItems
        {
            get { return _allGroupNamesMenuItems; }
            set { SetProperty(ref _allGroupNamesMenuItems, value, () => AllGroupNamesMenuItems); }
        }
        public ObservableCollection<MenuItem> FilteredGroupNamesMenuItems
        {
            get { return _filteredGroupNamesMenuItems; }
            set { SetProperty(ref _filteredGroupNamesMenuItems, value, () => FilteredGroupNamesMenuItems); }
        }

        public bool ShowNavigation
        {
            get
            {
                return _showNavigation;
            }
            set
            {
                SetProperty(ref _showNavigation, value, () => ShowNavigation);
            }
        }
        /// <summary>
        /// Raised by every load method and reset in their finally blocks; IsRunningQuery below is
        /// raised only by the two feature queries.
        /// </summary>
        public bool IsReloading
        {
            get
            {
                return _isReloading;
            }
            set
            {
                SetProperty(ref _isReloading, value, () => IsReloading);
            }
        }
        public bool IsRunningQuery
        {
            get
            {
                return _isRunningQuery;
            }
            set
            {
                SetProperty(ref _isRunningQuery, value, () => IsRunningQuery);
            }
        }
        public bool IsSubLevel
        {
            get
            {
                return _isSubLevel;
            }
            set
            {
                SetProperty(ref _isSubLevel, value, () => IsSubLevel);
            }
        }
        /// <summary>
        /// True while IndoorsItems (root or group contents) is shown; false while FeatureList
        /// (features or attributes) is shown.
        /// </summary>
        public bool ShowExploreView
        {
            get
            {
                return _showExploreView;
            }
            set
            {
                SetProperty(ref _showExploreView, value, () => ShowExploreView);
            }
        }
        public ICommand OpenDefaultCategoryCommand => _openDefaultCategoryCommand;
        #endregion
        #region Methods
        /// <summary>
        /// Opens the default-category wizard with an empty group argument.
        /// </summary>
        internal void ShowDefaultCategory()
        {
            IndoorsModule.ShowDefaultCategoryWizard("");
        }
        /// <summary>
        /// Chooses the group the new-category wizard starts in: the open group when inside one;
        /// otherwise the single selected item if it is a group; otherwise the resource value None.
        /// </summary>
        private void ShowCategoryWizard()
        {
            string groupName = CreateCategoryWizardRes.None;
            if (SelectedGroup != null)
            {
                groupName = SelectedGroup.Name;
            }
            else if (SelectedItems.Count == 1)
            {
                var cvm = SelectedItems[0];    // only one can be selected
                if (cvm != null)
                {
                    if (cvm.IsCategory == false)
                    {
                        groupName = cvm.Name;
                    }
                }
            }
            IndoorsModule.ShowCreateCategoryWizard(groupName);
        }
        /// <summary>
        /// Removes the selected groups and categories after an optional confirmation. It collects
        /// the category ids, the group ids and every id that could be a launch-action target
        /// (including the categories inside selected groups), picks one warning message, asks
        /// Yes/No, then calls one removal method. Because it is async void, all failures are caught
        /// and logged here.
        /// </summary>
        internal async void OnRemoveCategoriesCmd()
        {
            try
            {
                var selectedItems = SelectedItems;
                if (selectedItems.Count > 0)
                {
                    int removingGroup = 0;
                    int removingGroupWithCategories = 0;
                    List<Guid> groupIds = new List<Guid>();
                    List<Guid> categoryIds = new List<Guid>();
                    // Holds every selected id plus the ids of categories inside selected groups,
                    // since removing a group also removes its contents.
                    List<string> checkForTargets = new List<string>();       // this needs both categories and groups
                    string warningMessage;
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        var cvm = selectedItems[i] as ExploreCategoryViewModel;
                        if (cvm.IsCategory == true)
                        {
                            categoryIds.Add(Guid.Parse(cvm.Id));
                            checkForTargets.Add(cvm.Id);
                        }
                        else
                        {
                            removingGroup++;
                            checkForTargets.Add(cvm.Id);
                            groupIds.Add(Guid.Parse(cvm.Id));
                            // if this group has categories, add them to checkForTargets
                            if (cvm.HasChildren == true)
                            {
                                removingGroupWithCategories++;
                                // Only groups flagged HasChildren are expanded, each with one
                                // service call for its categories' JSON.
                                string catalogJSON = await ServiceMethods.GetCategoriesJSON(cvm.Id);
                                List<IndoorsCategory> catsInGroup = CategoryManager.ParseCategoriesJSON(catalogJSON);
                                foreach (var cat in catsInGroup)
                                {
                                    checkForTargets.Add(cat.Id.ToString());
                                }
                            }
                        }
                    }
                    // Checks ids one at a time and stops at the first launch-action target, so the
                    // number of service calls depends on where a target appears.
                    bool removingLaunchActionTarget = false;
                    foreach (string id in checkForTargets)
                    {
                        bool rt = await ServiceMethods.IsCategoryLaunchActionTarget(id);
                        removingLaunchActionTarget |= rt;
                        if (removingLaunchActionTarget == true)
                            break;
                    }

                    // The first matching case wins. One group with categories plus a target gives
                    // the single-group target warning; two groups with categories and no target
                    // give the plain groups warning. Two standalone categories with no target
                    // match no case and are removed without a prompt.
                    warningMessage = String.Empty;
                    if (removingGroupWithCategories > 0 && categoryIds.Count > 1 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveCategoriesLaunchActionTarget;
                    else if (removingGroupWithCategories > 1 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveGroupsWarningWithLaunchActionTarget;
                    else if (removingGroupWithCategories > 1)
                        warningMessage = ConfigureCategoriesRes.RemoveGroupsWarning;
                    else if (removingGroupWithCategories == 1 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveGroupWarningWithLaunchActionTarget;
                    else if (removingGroupWithCategories == 1)
                        warningMessage = ConfigureCategoriesRes.RemoveGroupWarning;
                    else if (categoryIds.Count > 1 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveCategoriesLaunchActionTarget;
                    else if (categoryIds.Count == 1 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveCategoryLaunchActionTarget;
                    else if (removingGroup > 0 && removingLaunchActionTarget == true)
                        warningMessage = ConfigureCategoriesRes.RemoveGroupWarningGroupIsLaunchActionTarget;

                    // Only No cancels; Yes, and removals that need no warning, go on to the
                    // removal call.
                    if (warningMessage.Length > 0)
                    {
                        MessageBoxResult res = await MapUtilities.ShowMessageBox(warningMessage, ConfigureCategoriesRes.RemoveWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (res == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                    // When both kinds are selected, a single combined call removes them, so
                    // listeners get one removal event instead of two.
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
            catch (COMException ex)
            {
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Runs from a group's move menu item, whose parameter is the target group's view model. It
        /// moves every selected item into that group at index ChildCount, the group's category
        /// count recorded by LoadItems; a group with 4 categories receives them at index 4.
        /// </summary>
        private async Task OnMoveCategoryCommand(Object? t)
        {
            ExploreCategoryViewModel? cvm = t as ExploreCategoryViewModel;
            List<string> allIdsList = new List<string>();
            List<string> groupIDs = new List<string>();
            for (int i = 0; i < SelectedItems.Count; i++)
            {
                allIdsList.Add(SelectedItems[i].Id);
                groupIDs.Add(SelectedItems[i].GroupId);
            }
            await CategoryManager.GetCategoryManager().MoveCategoriesAsync(allIdsList, groupIDs, cvm.Id, cvm.ChildCount);
        }

        /// <summary>
        /// Puts the single selected item into edit mode; the rename itself is not sent from here.
        /// </summary>
        internal void OnRenameGroupCmd()
        {
            if (!CanRenameGroupCmd())
            {
                return;
            }
            SelectedItems[0].InEditMode = true;
        }
        internal bool CanRenameGroupCmd()
        {
            if (SelectedItems.Count != 1)
            {
                return false;
            }
            return true;
        }
        #region private methods called by public
        /// <summary>
        /// Resets the pane to the root level and rebuilds it. It clears the list, title,
        /// selections, flat list and menus, asks the service for the root item ids, then adds each
        /// group (with its category count and move menu item) and each standalone category. The
        /// group menus are sorted at the end. It stops early when the application starts closing,
        /// and the finally block still clears IsReloading.
        /// </summary>
        internal async Task LoadItems()
        {
            if (IndoorsExtension.IsAppClosing || _isAppClosing)
            {
                return;
            }
            try
            {
                IsReloading = true;
                // delete
                IndoorsItems.Clear();
                ShowNavigation = false;
                GroupName = string.Empty;
                IsSubLevel = false;
                SelectedCategory = null;
                SelectedGroup = null;
                _categoriesFlatList.Clear();
                _allGroupNamesMenuItems.Clear();
                _filteredGroupNamesMenuItems.Clear();
                ObservableCollection<MenuItem> groupNamesMenuItems = new ObservableCollection<MenuItem>();

                // The feature view is emptied and hidden here, so a reload from any level always
                // lands on the explore list.
                FeatureList.Clear();
                ShowExploreView = true;
                // add all groups and categories
                var catalogIndoorItems = await ServiceMethods.GetRootCategoryIds();
                foreach (var categoryItem in catalogIndoorItems)
                {
                    if (IndoorsExtension.IsAppClosing || _isAppClosing)
                    {
                        return;
                    }
                    // Root items are told apart by their type string; items that are neither group
                    // nor category are skipped.
                    if (categoryItem.GetItemType() == "group")
                    {
                        GroupId indoorGroup = new GroupId();
                        indoorGroup.Id = new System.Guid(categoryItem.GetId());
                        indoorGroup.Name = categoryItem.GetName();
                        BitmapSource? img = categoryItem.GetImage() as BitmapSource;
                        var itemViewModel = new ExploreCategoryViewModel(indoorGroup.Name, indoorGroup.Id.ToString(), img, this);
                        // Root groups get the empty Guid as their parent id, the same value
                        // standalone categories get; CanMakeStandaloneCmd relies on this to
                        // recognize root items.
                        itemViewModel.GroupId = System.Guid.Empty.ToString();

                        // get this group's categories
                        string catListString = await ServiceMethods.GetCategoriesJSON(indoorGroup.Id.ToString());
                        List<IndoorsCategory> indoorCategoryList = CategoryManager.ParseCategoriesJSON(catListString);
                        // Dictionary.Add throws on a duplicate id. The outer catch then ends the
                        // load with only the items added so far, and the group menus are never
                        // rebuilt.
                        _categoriesFlatList.Add(indoorGroup.Id, indoorGroup.Name.ToUpper());
                        if (indoorCategoryList.Count > 0)
                        {
                            itemViewModel.HasChildren = true;
                            itemViewModel.ChildCount = indoorCategoryList.Count;
                            for (int j = 0; j < indoorCategoryList.Count; j++)
                            {
                                var group = indoorCategoryList[j];
                                _categoriesFlatList.Add(group.Id, group.Name.ToUpper());
                            }
                        }
                        // Each group gets a move menu item whose command moves the current
                        // selection into it; the item's view model is passed as the command
                        // parameter.
                        var group_menuitem = new MenuItem
                        {
                            Header = indoorGroup.Name,
                            Command = new RelayCommand(async t => await OnMoveCategoryCommand(t), () => true, checkIcon: true, queue: true),
                            CommandParameter = itemViewModel,
                        };
                        // The group name is the automation id, so UI automation finds menu items
                        // by group name.
                        AutomationProperties.SetAutomationId(group_menuitem, indoorGroup.Name);

                        groupNamesMenuItems.Add(group_menuitem);
                        IndoorsItems.Add(itemViewModel);
                    }
                    else if (categoryItem.GetItemType() == "category")
                    {
                        // Each standalone category costs one more service call for its full JSON,
                        // which supplies the properties the item view model needs.
                        string categoryJSON = await ServiceMethods.GetCategoryJSON(categoryItem.GetId().ToString());
                        IndoorsCategory indoorCategory = CategoryManager.ParseCategoyJSON(categoryJSON);
                        var itemViewModel = new ExploreCategoryViewModel(indoorCategory, System.Guid.Empty.ToString(), this);
                        _categoriesFlatList.Add(indoorCategory.Id, indoorCategory.Name.ToUpper());
                        IndoorsItems.Add(itemViewModel);
                    }
                }
                // Sorted by header text; the filtered list starts as a full copy and is narrowed
                // only when a group is opened.
                AllGroupNamesMenuItems = groupNamesMenuItems.OrderBy(c => c.Header.ToString()).ToObservableCollection();
                FilteredGroupNamesMenuItems = AllGroupNamesMenuItems.Select(a => a).ToObservableCollection();
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                IsReloading = false;
            }
        }
        /// <summary>
        /// Switches to the contents of one group. It sets the sub-level flags and SelectedGroup,
        /// reads the group's categories from the service by id, and lists them with the group's id
        /// as their parent. The move menu drops the open group by name. It does not touch
        /// CategoriesFlatList or FeatureList.
        /// </summary>
        internal async Task PopulateSubCategories(ExploreCategoryViewModel group)
        {
            try
            {
                IsReloading = true;
                IndoorsItems.Clear();
                IsSubLevel = true;
                SelectedGroup = group;
                ShowExploreView = true;
                ShowNavigation = true;
                string idSelected = SelectedGroup.Id;
                string nameSelected = SelectedGroup.Name;
                // get this group's categories
                string catListString = await ServiceMethods.GetCategoriesJSON(idSelected);
                List<IndoorsCategory> indoorCategoryList = CategoryManager.ParseCategoriesJSON(catListString);
                GroupName = nameSelected;
                // The filter compares headers with the group name, so any other group with the
                // same name also disappears from this menu.
                FilteredGroupNamesMenuItems = AllGroupNamesMenuItems.Where(g => g.Header.ToString() != group.Name).ToObservableCollection();
                if (indoorCategoryList.Count > 0)
                {
                    for (int j = 0; j < indoorCategoryList.Count; j++)
                    {
                        var category = indoorCategoryList[j];
                        var itemViewModel = new ExploreCategoryViewModel(category, SelectedGroup.Id, this);
                        IndoorsItems.Add(itemViewModel);
                    }
                }
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                IsReloading = false;
            }
        }

        private object CanNavigateBack()
        {
            return true;
        }
        /// <summary>
        /// Steps up one level. From an explore list (root or group) it always reloads the root.
        /// From the attribute view it re-runs the category query and restores the saved map extent.
        /// From a feature list it only flips the flags, because IndoorsItems was never cleared when
        /// that list was opened.
        /// </summary>
        private async Task Back()
        {
            if (ShowExploreView)
            {
                // navigate back to start
                await LoadItems();
                ShowNavigation = false;
                return;
            }
            bool isFeature = false;
            // An empty FeatureList counts as a feature list, not an attribute view, so Back then
            // returns to the explore list.
            if (FeatureList.Count > 0)
            {
                isFeature = FeatureList[0].IsFeature;
            }
            if (isFeature)
            {
                ShowNavigation = true;
                // The feature list is re-queried rather than cached, so it reflects any edits made
                // since it was last shown.
                await ShowLayerView(SelectedCategory);
                // unzoom the map
                if (_originalExtent != null)
                {
                    MapUtilities.ActiveMapViewInternal.Extent = _originalExtent;
                    _originalExtent = null;
                }
            }
            else
            {
                ShowExploreView = true;
                // At root SelectedGroup is null, so the title becomes null; inside a group it
                // shows the group name again.
                GroupName = SelectedGroup?.Name;
                if (_isSubLevel == true)
                {
                    ShowNavigation = true;
                }
                else
                {
                    ShowNavigation = false;
                }
            }
        }
        #endregion
        public ExploreViewDropHandler DropHandler
        {
            get
            {
                return _dropHandler;
            }
        }
        #endregion
        #region event handling
        /// <summary>
        /// Only records that closing has started; it never cancels the close.
        /// </summary>
        private Task OnAppClosing(CancelEventArgs arg)
        {
            _isAppClosing = true;
            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Reloads the root list when the active map changes and the layer cache is rebuilt. This
        /// is async void, so the try block keeps exceptions from reaching the event source.
        /// </summary>
        private async void OnCacheUpdatedForNewMap(EventArgs args)
        {
            try
            {
                if (IndoorsExtension.IsAppClosing || _isAppClosing)
                {
                    return;
                }
                await LoadItems();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Reloads the root list on the UI thread whatever level is showing, because disconnecting
        /// categories can change items at any level.
        /// </summary>
        private void OnRanDisconnectCategories(EventArgs args)
        {
            Application.Current.Dispatcher.Invoke(new Action(async () => {
                await LoadItems();
            }));
        }
        #endregion
        /// <summary>
        /// Updates the upper-cased name in CategoriesFlatList, then asks the category manager to
        /// rename the category or group. Guid.Parse throws on a malformed id, and that error, like
        /// any failure from the manager, is only written to trace.
        /// </summary>
        internal async Task RenameItem(string text, string itemID, string oldName, bool isCategory)
        {
            try
            {
                CategoriesFlatList[Guid.Parse(itemID)] = text.ToUpper();
                if (isCategory)
                {
                    await CategoryManager.GetCategoryManager().RenameCategoryAsync(Guid.Parse(itemID), text);
                }
                else
                {
                    await CategoryManager.GetCategoryManager().RenameGroupAsync(Guid.Parse(itemID), text);
                }
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Moves every selected item to the root by giving the empty Guid as the target group and
        /// short.MaxValue (32767) as the insert index. Each item's current group is sent alongside
        /// it in the same position.
        /// </summary>
        private async Task OnMakeStandaloneCategoryCmd()
        {
            try
            {
                List<string> categoryIdsList = new List<string>();
                List<string> groupIDsList = new List<string>();
                for (int i = 0; i < _selectedItems.Count; i++)
                {
                    categoryIdsList.Add(_selectedItems[i].Id);
                    groupIDsList.Add(_selectedItems[i].GroupId);
                }
                await CategoryManager.GetCategoryManager().MoveCategoriesAsync(categoryIdsList, groupIDsList, Guid.Empty.ToString(), short.MaxValue);
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Disabled when any selected item is a group or is already at root, whose GroupId is the
        /// empty Guid. An empty selection passes both checks and returns true.
        /// </summary>
        private bool CanMakeStandaloneCmd()
        {
            if (SelectedItems.Cast<object>().Any(item => (item as ExploreCategoryViewModel).IsCategory == false))
                return false;
            if (SelectedItems.Cast<object>().Any(item => (item as ExploreCategoryViewModel).GroupId == Guid.Empty.ToString()))
                return false;
            return true;
        }

        public ICommand BackCmd => _backCmd;
        public ICommand OpenCategoryWizardCommand => _openCategoryWizardCommand;
        public ICommand CreateGroupCommand => _createGroupCommand;
        public ICommand RemoveCategoriesCommand => _removeCategoriesCmd;
        public ICommand RenameGroupClauseCmd => _renameGroupClauseCmd;
        public ICommand MakeStandaloneCategoryCmd => _makeStandaloneCategoryCmd;
        public ICommand MoveToGroupCmd => _moveToGroupCmd;
        public ICommand CopyCategoryCmd => _copyCategoryCmd;
        public ICommand EditCategoryExpressionCommand => _editCategoryExpressionCommand;
        public ICommand EditCategoryFieldMappingsCommand => _editCategoryFieldMappingsCommand;
        public ICommand EditCategorySearchFieldsCommand => _editCategorySearchFieldsCommand;
        public ICommand EditCategorySuggestionTemplateCommand => _editCategorySuggestionTemplateCommand;
        public ICommand EditCategoryIconsCommand => _editCategoryIconsCommand;
        /// <summary>
        /// Copies only the first selected item, passing its id, name and group id to the owning
        /// pane's group view model; an empty selection does nothing.
        /// </summary>
        private async void OnCopyCategoryCmd()
        {
            if (_selectedItems.Count == 0)
                return;
            await _parent.CategoriesGroupVM.CopyCategory(_selectedItems[0].Id, _selectedItems[0].Name, _selectedItems[0].GroupId);
        }
        private async Task CreateNewCategoryGroup()
        {
            await _parent.CategoriesGroupVM.CreateNewCategoryGroup(true);
        }
        /// <summary>
        /// Both menus come from a XAML resource dictionary by key. If loading fails, the error is
        /// logged and both properties below stay null.
        /// </summary>
        private void CreateContextMenus()
        {
            try
            {
                ResourceDictionary dict = new ResourceDictionary();
                dict.Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Indoors;component\\ConfigureCategories\\ExploreCategoryView.xaml", UriKind.RelativeOrAbsolute);
                _groupContextMenu = dict["ExploreGroupContextMenu"] as ContextMenu;
                _categoryContextMenu = dict["ExploreCategoryContextMenu"] as ContextMenu;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public ContextMenu GroupContextMenu
        {
            get
            {
                return _groupContextMenu;
            }
        }
        public ContextMenu CategoryContextMenu
        {
            get
            {
                return _categoryContextMenu;
            }
        }
        /// <summary>
        /// Needs at least one group to move into, no group in the selection, and at least one
        /// category in it; null entries are ignored by both checks.
        /// </summary>
        private bool CanMoveToGroupCmd()
        {
            if (AllGroupNamesMenuItems.Count == 0)
            {
                return false;
            }
            if (SelectedItems.Any(item => item != null && item.IsCategory == false))
                return false;
            if (SelectedItems.Any(item => item != null && item.IsCategory == true))
                return true;
            return false;
        }
        private bool CanEditCategoryPropertyCmd()
        {
            return SelectedItems.Count == 1 && SelectedItems[0].IsCategory && !SelectedItems[0].IsDisconnected;
        }


        /// <summary>
        /// Shares its backing field with the extent saved by ShowFeatureInfo, so setting it changes
        /// what Back restores.
        /// </summary>
        public Envelope OriginalMapEnvelope
        {
            get => _originalExtent;
            set => SetProperty(ref _originalExtent, value, () => OriginalMapEnvelope);
        }
        /// <summary>
        /// Exactly one item is selected, and it is either a group or a category that is not
        /// disconnected.
        /// </summary>
        private bool CanEditIconsCmd()
        {
            return SelectedItems.Count == 1 && (!SelectedItems[0].IsCategory || SelectedItems[0].IsCategory && !SelectedItems[0].IsDisconnected);
        }
        /// <summary>
        /// A category is read as a full IndoorsCategory and a group as a CategoryBase, each from
        /// its own service call. The icon editor opens only if the JSON deserializes.
        /// </summary>
        internal async void ShowEditCategoryIconPane()
        {
            if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
                IndoorsCategory categoryBase = new IndoorsCategory();
                if (categoryBase.DeserializeJSON(sJSON))
                {
                    EditCategoryIconsViewModel editCategoryIconsView = new EditCategoryIconsViewModel(categoryBase);
                    IndoorsModule.ShowEditCategoryIconsView(ref editCategoryIconsView);
                }
            }
            else if (SelectedItems.Count == 1 && !SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryBaseJSON(SelectedItems[0].Id);
                CategoryBase categoryBase = new CategoryBase();
                if (categoryBase.DeserializeJSON(sJSON))
                {
                    EditCategoryIconsViewModel editCategoryIconsView = new EditCategoryIconsViewModel(categoryBase);
                    IndoorsModule.ShowEditCategoryIconsView(ref editCategoryIconsView);
                }
            }
        }
        /// <summary>
        /// Reads the selected category's JSON and opens the filter-expression editor only if it
        /// deserializes; for a group or a multiple selection it does nothing.
        /// </summary>
        internal async void ShowEditCategoryExpressionPane()
        {
            if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
                IndoorsCategory indoorCategoryBase = new IndoorsCategory();
                if (indoorCategoryBase.DeserializeJSON(sJSON))
                {
                    EditCategoryExpressionViewModel editCategoryExpressionView = new EditCategoryExpressionViewModel(indoorCategoryBase);
                    IndoorsModule.ShowEditCategoryExpressionView(ref editCategoryExpressionView);
                }
            }
        }
        /// <summary>
        /// Opens the field-mappings editor by the same pattern; OnUpdateCategoryFieldMappings later
        /// applies the saved subtitle field to the listed item.
        /// </summary>
        internal async void ShowEditCategoryFieldMappingsPane()
        {
            if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
                IndoorsCategory indoorCategoryBase = new IndoorsCategory();
                if (indoorCategoryBase.DeserializeJSON(sJSON))
                {
                    EditCategoryFieldMappingsViewModel editCategoryFieldMappingsView = new EditCategoryFieldMappingsViewModel(indoorCategoryBase);
                    IndoorsModule.ShowEditCategoryFieldMappingsView(ref editCategoryFieldMappingsView);
                }
            }
        }
        /// <summary>
        /// Opens the search-fields editor by the same pattern; no handler below patches the list
        /// for this property.
        /// </summary>
        internal async void ShowEditCategorySearchFieldsPane()
        {
            if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
                IndoorsCategory indoorCategoryBase = new IndoorsCategory();
                if (indoorCategoryBase.DeserializeJSON(sJSON))
                {
                    EditCategorySearchFieldsViewModel editCategorySearchFieldsView = new EditCategorySearchFieldsViewModel(indoorCategoryBase);
                    IndoorsModule.ShowEditCategorySearchFieldsView(ref editCategorySearchFieldsView);
                }
            }
        }
        /// <summary>
        /// Opens the suggestion-template editor by the same pattern.
        /// </summary>
        internal async void ShowEditCategorySuggestionTemplatePane()
        {
            if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
            {
                string sJSON = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
                IndoorsCategory indoorCategoryBase = new IndoorsCategory();
                if (indoorCategoryBase.DeserializeJSON(sJSON))
                {
                    EditCategorySuggestionTemplateViewModel editCategorySuggestionTemplateView = new EditCategorySuggestionTemplateViewModel(indoorCategoryBase);
                    IndoorsModule.ShowEditCategorySuggestionTemplateView(ref editCategorySuggestionTemplateView);
                }
            }
        }
        /// <summary>
        /// Patches a single listed item in place instead of reloading, for icons, filter expression
        /// or field mappings; any other updated-property value is ignored.
        /// </summary>
        private async void OnUpdateCategoryProperty(IndoorsUpdateItemEventArgs args)
        {
            var itemId = args.Id.ToString();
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
            }
        }

        /// <summary>
        /// Re-reads the item's base JSON and copies both icons onto the matching item in
        /// IndoorsItems. It returns true only when the item is in the list now showing; items at
        /// other levels pick up the change at their next reload. Errors are logged and give false.
        /// </summary>
        private async Task<bool> OnUpdateIcons(string itemId)
        {
            bool updated = false;
            CategoryBase updatedBase = new CategoryBase();
            try
            {
                string catJSON = await ServiceMethods.GetCategoryBaseJSON(itemId);
                if (string.IsNullOrEmpty(catJSON))
                {
                    return false;
                }
                if (updatedBase.DeserializeJSON(catJSON) == true)
                {
                    if (IndoorsItems.Count > 0)
                    {
                        // find the group or category
                        var found = IndoorsItems.FirstOrDefault(c => c.Id.Equals(itemId));
                        if (found != null)
                        {
                            found.LargeIcon = updatedBase.LargeIcon;
                            found.MediumIcon = updatedBase.MediumIcon;
                            updated = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return updated;
        }

        /// <summary>
        /// Re-reads the category and copies its filter expression into the listed item's
        /// QueryFilter, which ShowLayerView uses as the where clause the next time the category is
        /// opened.
        /// </summary>
        private async Task<bool> OnUpdateCategoryExpression(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();
            try
            {
                string catJSON = await ServiceMethods.GetCategoryJSON(categoryId);
                if (string.IsNullOrEmpty(catJSON))
                {
                    return false;
                }
                if (updatedCategory.DeserializeJSON(catJSON) == true)
                {
                    // find the group or category
                    var found = IndoorsItems.FirstOrDefault(c => c.Id.Equals(categoryId));
                    if (found != null)
                    {
                        found.QueryFilter = updatedCategory.FilterExpression;
                        updated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return updated;
        }

        /// <summary>
        /// Re-reads the category and copies only its subtitle field name, which ShowLayerView reads
        /// to build each feature row's subtitle.
        /// </summary>
        private async Task<bool> OnUpdateCategoryFieldMappings(string categoryId)
        {
            bool updated = false;
            IndoorsCategory updatedCategory = new IndoorsCategory();
            try
            {
                string catJSON = await ServiceMethods.GetCategoryJSON(categoryId);
                if (string.IsNullOrEmpty(catJSON))
                {
                    return false;
                }
                if (updatedCategory.DeserializeJSON(catJSON) == true)
                {
                    // find the group or category
                    var found = IndoorsItems.FirstOrDefault(c => c.Id.Equals(categoryId));
                    if (found != null)
                    {
                        found.SubtitleFieldName = updatedCategory.SubtitleFieldName;
                        updated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return updated;
        }
    }
}
