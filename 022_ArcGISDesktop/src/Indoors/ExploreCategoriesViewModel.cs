/*
 * Drives a pane for browsing indoor categories, which has four levels. The root level lists groups
 * and standalone categories. The sub-level lists one group's categories. The layer view lists the
 * active map's features that match a category's filter, and the feature view lists one feature's
 * field values. The current level is not held in one value: it comes from IsSubLevel,
 * ShowExploreView, ShowNavigation and whether FeatureList holds feature rows or field rows, and
 * Back reads these to choose which level to rebuild. Category data is read as JSON through
 * ServiceMethods, and edits go through CategoryManager. Each change event subscribed in the
 * constructor rebuilds the level being shown on the UI dispatcher, and Dispose removes those
 * subscriptions.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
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
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Indoors
{
	internal class ExploreCategoriesViewModel : ViewModelBase
	{
		/// <summary>
		/// Set by OnAppClosing. Together with IndoorsExtension.IsAppClosing it stops reloads from
		/// starting service calls once shutdown has begun.
		/// </summary>
		private bool _isAppClosing = false;
		/// <summary>
		/// Object ID of the feature that ShowFeatureInfo last selected and zoomed to; -1 until one
		/// is shown.
		/// </summary>
		private int _selectedFeatureId { get; set; } = -1;
		/// <summary>
		/// Rebinds the owning pane view model and rebuilds the root level. Being async void it
		/// cannot be awaited, but LoadItems catches its own exceptions.
		/// </summary>
		internal async void InitializeExploreView(ConfigureCategoryDockPaneViewModel configureCategoryDockPaneViewModel)
		{
			if (IndoorsExtension.IsAppClosing || _isAppClosing)
				return;

			_parent = configureCategoryDockPaneViewModel;
			await LoadItems();
		}
		#region Properties
		private bool _isSubLevel;
		/// <summary>
		/// Maps each loaded group and category id to its upper-cased name. LoadItems fills it for
		/// root groups, their children and standalone categories, and RenameItem and
		/// OnAddedCategory keep it current.
		/// </summary>
		public Dictionary<Guid, string> CategoriesFlatList { get => _categoriesFlatList; set => SetProperty(ref _categoriesFlatList, value, () => CategoriesFlatList); }
		/// <summary>
		/// Tree source: root groups plus standalone categories at the root, or one group's
		/// categories at the sub-level. The loaders clear it and refill it in place rather than
		/// replacing it.
		/// </summary>
		public ObservableCollection<ExploreCategoryViewModel> IndoorsItems
		{
			get => _indoorsItems;
			set => SetProperty(ref _indoorsItems, value, () => IndoorsItems);
		}

		/// <summary>
		/// Current tree selection; every CanExecute predicate and selection-based command handler
		/// reads it.
		/// </summary>
		public ObservableCollection<ExploreCategoryViewModel> SelectedItems
		{
			get => _selectedItems;
			set => SetProperty(ref _selectedItems, value, () => SelectedItems);
		}
		public int SelectedIndex
		{
			get => _selectedIndex;
			set => SetProperty(ref _selectedIndex, value, () => SelectedIndex);
		}
		/// <summary>
		/// Category whose features the layer view lists; Back passes it to ShowLayerView to leave
		/// the feature view.
		/// </summary>
		public ExploreCategoryViewModel SelectedCategory
		{
			get => _selectedCategory;
			set => SetProperty(ref _selectedCategory, value, () => SelectedCategory);
		}
		/// <summary>
		/// Group opened at the sub-level, null at the root; the refresh handlers pass it back to
		/// PopulateSubCategories.
		/// </summary>
		public ExploreCategoryViewModel SelectedGroup
		{
			get => _selectedGroup;
			set => SetProperty(ref _selectedGroup, value, () => SelectedGroup);
		}
		/// <summary>
		/// Captured by ShowLayerView and used by ShowFeatureInfo to fetch, select and zoom to a
		/// feature; both stay null until a layer view finds its layer.
		/// </summary>
		private FeatureClass _currentFeatureClass;
		private FeatureLayer _currentFeatureLayer;

		//Secondary Level
		public ObservableCollection<LayerItemViewModel> FeatureList
		{
			get => _featureList;
			set => SetProperty(ref _featureList, value, () => FeatureList);
		}
		/// <summary>
		/// Heading text: the open group's name, the category's name in the layer view, or the
		/// feature's name in the feature view.
		/// </summary>
		public string GroupName
		{
			get => _groupName;
			set => SetProperty(ref _groupName, value, () => GroupName);
		}
		/// <summary>
		/// One menu item per root group, sorted by header; each item runs OnMoveCategoryCommand
		/// with its group view model as the parameter.
		/// </summary>
		public ObservableCollection<MenuItem> AllGroupNamesMenuItems
		{
			get => _allGroupNamesMenuItems;
			set => SetProperty(ref _allGroupNamesMenuItems, value, () => AllGroupNamesMenuItems);
		}
		/// <summary>
		/// Same items minus the one whose header equals the open group's name, so the sub-level
		/// offers no move into the current group.
		/// </summary>
		public ObservableCollection<MenuItem> FilteredGroupNamesMenuItems
		{
			get => _filteredGroupNamesMenuItems;
			set => SetProperty(ref _filteredGroupNamesMenuItems, value, () => FilteredGroupNamesMenuItems);
		}

		public bool ShowNavigation
		{
			get => _showNavigation;
			set => SetProperty(ref _showNavigation, value, () => ShowNavigation);
		}
		/// <summary>
		/// Set for the whole of a load and reset in each loader's finally block.
		/// </summary>
		public bool IsReloading
		{
			get => _isReloading;
			set => SetProperty(ref _isReloading, value, () => IsReloading);
		}
		/// <summary>
		/// Set only by the layer and feature views, alongside IsReloading.
		/// </summary>
		public bool IsRunningQuery
		{
			get => _isRunningQuery;
			set => SetProperty(ref _isRunningQuery, value, () => IsRunningQuery);
		}
		public bool IsSubLevel
		{
			get => _isSubLevel;
			set => SetProperty(ref _isSubLevel, value, () => IsSubLevel);
		}
		/// <summary>
		/// True while the category tree is shown and false in the layer or feature view; Back
		/// branches on it first.
		/// </summary>
		public bool ShowExploreView
		{
			get => _showExploreView;
			set => SetProperty(ref _showExploreView, value, () => ShowExploreView);
		}
		#endregion
		#region Fields
		private Dictionary<Guid, string> _categoriesFlatList = new Dictionary<Guid, string>();
		private ObservableCollection<ExploreCategoryViewModel> _indoorsItems;
		private ObservableCollection<ExploreCategoryViewModel> _selectedItems;
		/// <summary>
		/// -1 means nothing is selected; the rename timer only acts when the value is above -1.
		/// </summary>
		private int _selectedIndex = -1;
		private ExploreCategoryViewModel _selectedCategory;
		private ExploreCategoryViewModel _selectedGroup;
		private ObservableCollection<LayerItemViewModel> _featureList;
		private string _groupName = string.Empty;
		private ObservableCollection<MenuItem> _allGroupNamesMenuItems = new ObservableCollection<MenuItem>();
		private ObservableCollection<MenuItem> _filteredGroupNamesMenuItems = new ObservableCollection<MenuItem>();

		private bool _showNavigation;
		private bool _isReloading;
		private bool _isRunningQuery;

		private bool _showExploreView = true;
		/// <summary>
		/// One-shot 500 ms delay between selecting a new group and switching it into rename mode.
		/// </summary>
		private DispatcherTimer _renameNewGroupTimer;
		#endregion

		#region ConstructorDestructor

		/// <summary>
		/// Subscribes to application and category events, builds the commands and loads the context
		/// menus. The tree stays empty until InitializeExploreView or an event calls LoadItems.
		/// </summary>
		public ExploreCategoriesViewModel(ConfigureCategoryDockPaneViewModel configureCategoryDockPaneViewModel)
		{
			ArcGIS.Desktop.Framework.Events.ApplicationClosingEvent.Subscribe(OnAppClosing);
			ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap);
			RanDisconnectCategoriesEvent.Subscribe(OnRanDisconnectCategories);

			IndoorsItems = new ObservableCollection<ExploreCategoryViewModel>();
			FeatureList = new ObservableCollection<LayerItemViewModel>();
			// Back is always enabled; what it does depends on the current level.
			_backCmd = new RelayCommand(async () => await Back(), () => { return true; });
			_dropHandler = new ExploreViewDropHandler(this);

			_selectedItems = new ObservableCollection<ExploreCategoryViewModel>();

			_parent = configureCategoryDockPaneViewModel;
			AddCategoryEvent.Subscribe(OnAddedCategory);
			AddGroupEvent.Subscribe(OnAddedGroup);
			AddDefaultCategoriesEvent.Subscribe(RefreshAfterExternalChange);
			BulkCategoryChangesEvent.Subscribe(RefreshAfterExternalChange);
			GroupCategoriesEvent.Subscribe(RefreshAfterExternalChange);
			MoveCategoriesEvent.Subscribe(RefreshAfterExternalChange);
			MoveGroupsEvent.Subscribe(RefreshAfterExternalChange);
			RemoveCategoriesEvent.Subscribe(RefreshAfterExternalChange);
			RemoveCategoryEvent.Subscribe(RefreshAfterExternalChange);
			RemoveGroupsAndCategoriesEvent.Subscribe(RefreshAfterExternalChange);
			RemoveGroupEvent.Subscribe(RefreshAfterExternalChange);
			RemoveGroupsEvent.Subscribe(RefreshAfterExternalChange);
			RenameCategoryEvent.Subscribe(RefreshAfterExternalChange);
			RepairDisconnectedCategoryEvent.Subscribe(OnRepairedDisconnectedCategories);
			UpdateCategoryEvent.Subscribe(RefreshAfterExternalChange);
			UpdateCategoryPropertyEvent.Subscribe(OnUpdateCategoryProperty);
			UpdateGroupEvent.Subscribe(RefreshAfterExternalChange);

			_openCategoryWizardCommand = new RelayCommand(() => ShowCategoryWizard(), true);
			_createGroupCommand = new RelayCommand(() => CreateNewCategoryGroup(), true);
			_removeCategoriesCmd = new RelayCommand(() => OnRemoveCategoriesCmd(), true);
			// Commands built with a predicate take their enabled state from SelectedItems through
			// the Can* methods below.
			_renameGroupClauseCmd = new RelayCommand(() => OnRenameGroupCmd(), () => CanRenameGroupCmd(), true, true);
			_copyCategoryCmd = new RelayCommand(() => OnCopyCategoryCmd(), () => CanEditCategoryPropertyCmd(), true, true);
			_makeStandaloneCategoryCmd = new RelayCommand(() => OnMakeStandaloneCategoryCmd(), () => CanMakeStandaloneCmd(), true, true);
			// The execute action is empty because moves run from the group menu items built in
			// LoadItems; this command only supplies the enabled state from CanMoveToGroupCmd.
			_moveToGroupCmd = new RelayCommand(() => { }, () => CanMoveToGroupCmd(), true, true);
			_editCategoryExpressionCommand = new RelayCommand(() => ShowEditCategoryExpressionPane(), () => CanEditCategoryPropertyCmd(), true, true);
			_editCategoryFieldMappingsCommand = new RelayCommand(() => ShowEditCategoryFieldMappingsPane(), () => CanEditCategoryPropertyCmd(), true, true);
			_editCategorySearchFieldsCommand = new RelayCommand(() => ShowEditCategorySearchFieldsPane(), () => CanEditCategoryPropertyCmd(), true, true);
			_editCategorySuggestionTemplateCommand = new RelayCommand(() => ShowEditCategorySuggestionTemplatePane(), () => CanEditCategoryPropertyCmd(), true, true);
			_editCategoryIconsCommand = new RelayCommand(() => ShowEditCategoryIconPane(), () => CanEditIconsCmd(), true, true);
			_openDefaultCategoryCommand = new RelayCommand(() => ShowDefaultCategory(), true);
			CreateContextMenus();

			// TimeSpan(0, 0, 0, 0, 500) is 500 milliseconds.
			_renameNewGroupTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 500) };
			_renameNewGroupTimer.Tick += _renameNewGroupTimer_Tick;
		}

		/// <summary>
		/// Reverses the constructor's subscriptions, disconnects the listed commands and detaches
		/// the timer handler.
		/// </summary>
		public void Dispose()
		{
			ArcGIS.Desktop.Framework.Events.ApplicationClosingEvent.Unsubscribe(OnAppClosing);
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
		#endregion

		/// <summary>
		/// Reloads the root level, then selects the new group by id and starts the timer.
		/// Dispatcher.Invoke runs the async lambda as an Action and returns at its first await; the
		/// rest continues later on the UI thread.
		/// </summary>
		private void OnAddedGroup(IndoorsGroupEventArgs args)
		{
			Application.Current.Dispatcher.Invoke(async () =>
			{
				await LoadItems();

				// Item ids are stored as Guid strings, so the event's Guid is converted the same
				// way before comparing.
				var findGroupId = args.GroupId.ToString();
				var match = IndoorsItems.FirstOrDefault(g => g.Id == findGroupId);
				if (match != null)
				{
					SelectedIndex = IndoorsItems.IndexOf(match);
					//make it an edit box
					_renameNewGroupTimer.Start(); // give layout a chance to size the group for editing and selection
				}
			});
		}

		/// <summary>
		/// Stops first so the timer fires only once. Rename mode opens only if the selection is
		/// still a single item.
		/// </summary>
		private void _renameNewGroupTimer_Tick(object sender, EventArgs e)
		{
			_renameNewGroupTimer.Stop();
			if (SelectedIndex > -1 && SelectedItems.Count == 1)
				OnRenameGroupCmd();
		}

		/// <summary>
		/// At the root it reloads everything. At the sub-level it reloads the open group, and
		/// because PopulateSubCategories does not touch CategoriesFlatList, the new category's name
		/// is added here once it appears in the reloaded list.
		/// </summary>
		private void OnAddedCategory(IndoorsCategoryEventArgs args)
		{
			Application.Current.Dispatcher.Invoke(async () =>
			{
				if (!IsSubLevel)
					await LoadItems();
				else
				{
					await PopulateSubCategories(SelectedGroup);
					if (!CategoriesFlatList.ContainsKey(args.CategoryId))
					{
						var findId = args.CategoryId.ToString();
						var match = IndoorsItems.FirstOrDefault(c => c.Id == findId);
						if (match != null)
							CategoriesFlatList[args.CategoryId] = match.Name.ToUpper();
					}
				}
			});
		}
		/// <summary>
		/// Shared handler for most edit events: it rebuilds whichever tree level is showing, so the
		/// list matches the stored categories.
		/// </summary>
		private void RefreshAfterExternalChange(EventArgs obj)
		{
			Application.Current.Dispatcher.Invoke(async () =>
			{
				if (!IsSubLevel)
					await LoadItems();
				else
					await PopulateSubCategories(SelectedGroup);
			});
		}
		/// <summary>
		/// Rebuilds the current level the same way as RefreshAfterExternalChange.
		/// </summary>
		private void OnRepairedDisconnectedCategories(RepairDisconnectedCategoryEventArgs args)
		{
			Application.Current.Dispatcher.Invoke(async () =>
			{
				if (!IsSubLevel)
					await LoadItems();
				else
					await PopulateSubCategories(SelectedGroup);
			});
		}

		/// <summary>
		/// Switches to the layer view for a category. It finds the active map's feature layer whose
		/// URI equals the category's LayerUri and runs the category's where clause against it. Each
		/// row becomes an item named by the layer's display field, subtitled by the category's
		/// subtitle field and keyed by object ID. If no layer matches, only the heading and view
		/// flags change.
		/// </summary>
		internal async Task ShowLayerView(ExploreCategoryViewModel categoryVM)
		{
			try
			{
				IsReloading = true;
				IsRunningQuery = true;
				var subtitleFieldName = string.Empty;

				ShowExploreView = false;
				ShowNavigation = true;
				SelectedCategory = categoryVM;
				GroupName = SelectedCategory.Name;
				// get original layer
				var map = MapUtilities.ActiveMap;
				FeatureLayer cLayer = null;
				// The flattened list also returns feature layers nested inside group layers.
				var layers = map.GetLayersAsFlattenedList().OfType<FeatureLayer>();
				var DisplayFieldAlias = string.Empty;
				if (layers != null && !layers.IsEmpty())
				{
					foreach (var layer in layers)
					{
						if (layer.URI == categoryVM.LayerUri)
						{
							cLayer = layer;
							break;
						}
					}
				}
				if (cLayer != null)
				{
					_currentFeatureLayer = cLayer;
					var featureList = new List<LayerItemViewModel>();
					subtitleFieldName = categoryVM.SubtitleFieldName;
					// Search, GetFeatureClass and CIM definition reads have to run on the
					// QueuedTask thread; the list is built there and bound after the await.
					await QueuedTask.Run(async () =>
					{
						try
						{
							var filter = new ArcGIS.Core.Data.QueryFilter();
							filter.WhereClause = categoryVM.QueryFilter;
							using (var rowCursor = cLayer.Search(filter))
							{
								if (rowCursor != null)
								{
									// The display field comes from the feature table in the
									// layer's CIM definition rather than from the category.
									var displayFieldName = ((await (cLayer as IInternalLayer).QueryCIMDefinitionAsync() as ArcGIS.Core.CIM.ICIMBasicFeatureLayer).FeatureTable as ArcGIS.Core.CIM.CIMDisplayTable).DisplayField;

									_currentFeatureClass = cLayer.GetFeatureClass();
									var fieldName = _currentFeatureClass.GetObjectIdFieldName();
									var idIndex = rowCursor.FindField(fieldName);
									var nameIndex = rowCursor.FindField(displayFieldName);
									// The cursor's field index is reused to pick the alias from
									// the layer's field descriptions.
									DisplayFieldAlias = cLayer?.GetFieldDescriptions()?.ToList()[nameIndex].Alias;
									while (rowCursor.MoveNext())
									{
										var feature = rowCursor.Current as ArcGIS.Core.Data.Feature;
										var name = feature.GetOriginalValue(nameIndex);
										var id = feature.GetOriginalValue(idIndex);
										object subtitleValue = null;
										// An empty subtitle field name means every item gets an
										// empty subtitle.
										if (subtitleFieldName != string.Empty)
										{
											var subtitleFieldIndex = rowCursor.FindField(subtitleFieldName);
											subtitleValue = feature.GetOriginalValue(subtitleFieldIndex);
										}
										// Null and DBNull become empty strings; the object ID is
										// converted with ToInt.
										var item = new LayerItemViewModel(name != null && name != DBNull.Value ? name.ToString() : "", subtitleValue != null && subtitleValue != DBNull.Value ? subtitleValue.ToString() : "", id.ToInt(), categoryVM.MediumIcon);
										item.IsFeature = false;
										featureList.Add(item);
									}
								}
							}
						}
						catch (Exception ex)
						{
							// An error partway through is logged, and the rows read before it are
							// still bound below.
							Logger.ErrorException("Get layer items failed.", ex);
						}
					});
					// Replacing the collection, rather than adding to it, means the binding
					// receives the whole list in one change.
					FeatureList = featureList.ToObservableCollection();
				}
			}
			catch (COMException exception)
			{
				Trace.WriteLine(exception.ToString());
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.ToString());
			}
			finally
			{
				IsReloading = false;
				IsRunningQuery = false;
			}
		}
		/// <summary>
		/// Switches to the feature view. It lists each field of the chosen feature as an
		/// alias/value row, selects the feature on its layer, saves the map extent, then sets the
		/// scale to 100 and pans to the feature. Back later restores the saved extent.
		/// </summary>
		internal async Task ShowFeatureInfo(LayerItemViewModel selectedItem)
		{
			try
			{
				IsReloading = true;
				IsRunningQuery = true;
				var featureList = new List<LayerItemViewModel>();
				// Cleared before the query so the previous rows disappear while the new ones load.
				FeatureList.Clear();
				GroupName = selectedItem.Name;
				await QueuedTask.Run(async () =>
				 {
					 // Both early returns leave FeatureList empty: one when no layer view has
					 // loaded a layer, the other when the id is not found.
					 if (_currentFeatureClass == null || _currentFeatureLayer == null)
						 return;
					 ArcGIS.Core.Data.Feature feature;
					 var id = selectedItem.FeatureId;
					 feature = _currentFeatureClass.GetFeatureById(selectedItem.FeatureId);
					 if (feature == null)
						 return;

					 foreach (var field in feature.GetFields().ToList())
					 {
						 var name = field.AliasName;
						 var value = feature[field.Name];
						 var strValue = value != null && value != DBNull.Value ? value.ToString() : "";
						 var item = new LayerItemViewModel(name, strValue, id, null);
						 item.IsFeature = true;
						 featureList.Add(item);
					 }
					 // Selection, extent capture and zoom happen only when the layer implements
					 // the internal basic feature layer interface.
					 var currentFeatureLayer = (_currentFeatureLayer as IInternalBasicFeatureLayer);
					 if (currentFeatureLayer != null)
					 {
						 await currentFeatureLayer.SelectByFeatureIds(new[] { selectedItem.FeatureId });
						 var view = MapUtilities.ActiveMapViewInternal;
						 // Saved before the zoom changes it, so Back can return the map to where
						 // it was.
						 _originalExtent = view.Extent;

						 view.SetMapScale(100);
						 view.PanToFeature(_currentFeatureLayer, new[] { selectedItem.FeatureId });
						 _selectedFeatureId = selectedItem.FeatureId;
					 }
				 });
				FeatureList = featureList.ToObservableCollection();
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.ToString());
			}
			finally
			{
				IsReloading = false;
				IsRunningQuery = false;
			}
		}
		/// <summary>
		/// Sorts dropped items into categories and groups. A drop of categories only moves them
		/// into groupID at insertIndex, passing each one's source group id. A drop containing any
		/// group goes to MoveGroupsAsync with every dropped id and insertIndex, and groupID is not
		/// used. For example, two categories plus one group send three ids to MoveGroupsAsync. An
		/// empty drop does nothing.
		/// </summary>
		internal async Task MoveItems(IList draggedObjects, string groupID, int insertIndex)
		{
			var categoriesToRemove = false;
			var groupsToRemove = false;
			var categoryIds = new List<string>();
			var groupIds = new List<string>();
			var itemIds = new List<string>();
			for (var i = 0; i < draggedObjects.Count; i++)
			{
				var item = draggedObjects[i] as ExploreCategoryViewModel;

				if (item.IsCategory)
				{
					categoriesToRemove = true;
					categoryIds.Add(item.Id);
					itemIds.Add(item.GroupId);

				}
				else
					groupsToRemove = true;
				groupIds.Add(item.Id);
			}
			// The else-if condition below is true whenever at least one group was dropped.
			if (categoriesToRemove && !groupsToRemove)
			{
				await CategoryManager.GetCategoryManager().MoveCategoriesAsync(categoryIds, itemIds, groupID, insertIndex);
			}
			else if ((!categoriesToRemove && groupsToRemove) || (categoriesToRemove && groupsToRemove))
			{
				await CategoryManager.GetCategoryManager().MoveGroupsAsync(groupIds, insertIndex);
			}
		}
		/// <summary>
		/// Opens the default-category wizard with an empty category id.
		/// </summary>
		internal void ShowDefaultCategory()
		{
			var categoryId = "";
			IndoorsModule.ShowDefaultCategoryWizard(categoryId);
		}
		RelayCommand _openDefaultCategoryCommand;
		public ICommand OpenDefaultCategoryCommand
		{
			get
			{
				return _openDefaultCategoryCommand;
			}
		}
		
		/// <summary>
		/// Passes a group name, not a Guid: first the open group's name, otherwise the name of a
		/// single selected group, otherwise CreateCategoryWizardRes.None.
		/// </summary>
		private void ShowCategoryWizard()
		{
			string groupId = CreateCategoryWizardRes.None;
			if (SelectedGroup != null)
			{
				groupId = SelectedGroup.Name;
			}
			else if (SelectedItems.Count == 1)
			{
				var item = SelectedItems[0];
				if (item != null && item.IsCategory == false)
				{
					groupId = item.Name;
				}
			}
			IndoorsModule.ShowCreateCategoryWizard(groupId);
		}

		/// <summary>
		/// Splits the selection into group and category Guids and counts groups that have children.
		/// If any such group is selected it asks for confirmation, using the singular warning for
		/// exactly one and the plural one otherwise, and No cancels. It then makes one
		/// CategoryManager call chosen by which lists are non-empty. An id that is not a Guid makes
		/// Guid.Parse throw, which is logged.
		/// </summary>
		internal async void OnRemoveCategoriesCmd()
		{
			try
			{
				var items = SelectedItems;
				if (items.Count > 0)
				{
					int nonEmptyGroups = 0;
					List<Guid> groupIds = new List<Guid>();
					List<Guid> categoryIds = new List<Guid>();
					for (var i = 0; i < items.Count; i++)
					{
						var item = items[i];

						if (item.IsCategory)
							categoryIds.Add(Guid.Parse(item.Id));
						else
						{
							groupIds.Add(Guid.Parse(item.Id));
							if (item.HasChildren)
							{
								++nonEmptyGroups;
							}
						}
					}

					if (nonEmptyGroups > 0)
					{
						var answer = await MapUtilities.ShowMessageBox(nonEmptyGroups == 1 ? ConfigureCategoriesRes.RemoveGroupWarning : ConfigureCategoriesRes.RemoveGroupsWarning, ConfigureCategoriesRes.RemoveWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
						if (answer == MessageBoxResult.No)
							return;
					}
					if (!groupIds.IsEmpty() && !categoryIds.IsEmpty())
						await CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesAsync(groupIds, categoryIds);
					else if (!categoryIds.IsEmpty())
						await CategoryManager.GetCategoryManager().RemoveCategoriesAsync(categoryIds);
					else if (!groupIds.IsEmpty())
						await CategoryManager.GetCategoryManager().RemoveGroupsAsync(groupIds);
				}
			}
			catch (COMException ex)
			{
				Logger.Error(ex);
			}
			catch (Exception excep)
			{
				Logger.Error(excep);
			}
		}
		/// <summary>
		/// Moves every selected item into the group carried by the clicked menu item, at its
		/// ChildCount. For example, a group with 3 children gets insert index 3, which places the
		/// items after the existing ones.
		/// </summary>
		private async Task OnMoveCategoryCommand(object t)
		{
			var group = t as ExploreCategoryViewModel;
			var itemIds = new List<string>();
			var groupIds = new List<string>();
			for (int i = 0; i < SelectedItems.Count; i++)
			{
				itemIds.Add(SelectedItems[i].Id);
				groupIds.Add(SelectedItems[i].GroupId);
			}

			await CategoryManager.GetCategoryManager().MoveCategoriesAsync(itemIds, groupIds, group.Id, group.ChildCount);
		}
		/// <summary>
		/// Opens the inline editor on the single selected item; the tick handler uses this to start
		/// renaming a new group.
		/// </summary>
		internal void OnRenameGroupCmd()
		{
			if (!CanRenameGroupCmd())
				return;
			SelectedItems[0].InEditMode = true;
		}
		internal bool CanRenameGroupCmd()
		{
			if (SelectedItems.Count != 1)
				return false;
			return true;
		}

		/// <summary>
		/// Resets all view state to the root level, then walks the root ids from the service in
		/// order. For each group it fetches its children to set HasChildren and ChildCount, adds
		/// them to the flat list and builds a move menu item. For each standalone category it
		/// fetches and parses its JSON.
		/// </summary>
		internal async Task LoadItems()
		{
			if (IndoorsExtension.IsAppClosing || _isAppClosing)
				return;
			try
			{
				IsReloading = true;
				IndoorsItems.Clear();
				ShowNavigation = false;
				GroupName = string.Empty;
				IsSubLevel = false;
				SelectedCategory = null;
				SelectedGroup = null;
				_categoriesFlatList.Clear();
				_allGroupNamesMenuItems.Clear();
				_filteredGroupNamesMenuItems.Clear();
				var groupNamesMenuItems = new ObservableCollection<MenuItem>();

				FeatureList.Clear();
				ShowExploreView = true;
				// The closing check repeats on every pass because each root item makes service
				// calls; returning early leaves a partial list, and finally still clears
				// IsReloading.
				var catArray = await ServiceMethods.GetRootCategoryIds();
				foreach (var rootId in catArray)
				{
					if (IndoorsExtension.IsAppClosing || _isAppClosing)
						return;
					var groupType = rootId.GetItemType();
					if (groupType == "group")
					{
						GroupId indoorGroup = new GroupId();
						indoorGroup.Id = new System.Guid(rootId.GetId());
						indoorGroup.Name = rootId.GetName();
						var facilityImage = rootId.GetImage();

						// Root items get Guid.Empty as their group id, which CanMakeStandaloneCmd
						// treats as already standalone.
						var itemViewModel = new ExploreCategoryViewModel(indoorGroup.Name, indoorGroup.Id.ToString(), facilityImage, this) { GroupId = Guid.Empty.ToString() };
						var theChildren = CategoryManager.ParseCategoriesJSON(await ServiceMethods.GetCategoriesJSON(indoorGroup.Id.ToString()));
						// Dictionary.Add throws on a duplicate id, which the catch below turns
						// into a partly built list.
						_categoriesFlatList.Add(indoorGroup.Id, indoorGroup.Name.ToUpper());
						if (theChildren.Count > 0)
						{
							itemViewModel.HasChildren = true;
							itemViewModel.ChildCount = theChildren.Count;
							for (int i = 0; i < theChildren.Count; i++)
							{
								var item = theChildren[i];
								_categoriesFlatList.Add(item.Id, item.Name.ToUpper());
							}
						}


						// _indoorsItems already instantiated in constructor
						var mI = new MenuItem();
						mI.Header = indoorGroup.Name;
						mI.Command = new RelayCommand(async (object t) => { await OnMoveCategoryCommand(t); }, () => { return true; }, true, true);
						mI.CommandParameter = itemViewModel;
						AutomationProperties.SetAutomationId(mI, indoorGroup.Name);
						groupNamesMenuItems.Add(mI);
						IndoorsItems.Add(itemViewModel);
					}
					else if (groupType == "category")
					{
						var objCategory = CategoryManager.ParseCategoyJSON(await ServiceMethods.GetCategoryJSON(rootId.GetId().ToString()));
						var itemViewModel = new ExploreCategoryViewModel(objCategory, Guid.Empty.ToString(), this);
						_categoriesFlatList.Add(objCategory.Id, objCategory.Name.ToUpper());
						IndoorsItems.Add(itemViewModel);
					}
				}
				// Sorted by header text. The filtered list starts as a full copy, because at the
				// root no group is excluded.
				AllGroupNamesMenuItems = groupNamesMenuItems.OrderBy(c => c.Header.ToString()).ToObservableCollection();
				FilteredGroupNamesMenuItems = AllGroupNamesMenuItems.Select(a => a).ToObservableCollection();
			}
			catch (COMException ex)
			{
				Trace.WriteLine(ex.ToString());
			}
			catch (Exception excep)
			{
				Trace.WriteLine(excep.ToString());
			}
			finally
			{
				IsReloading = false;
			}
		}
		/// <summary>
		/// Switches to the sub-level for one group and lists its categories from fresh JSON. The
		/// move menu is filtered to other groups, and CategoriesFlatList is left as LoadItems built
		/// it.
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
				var groupIdStr = SelectedGroup.Id;
				var groupName = SelectedGroup.Name;
				var categoriesArray = CategoryManager.ParseCategoriesJSON(await ServiceMethods.GetCategoriesJSON(groupIdStr));
				GroupName = groupName;
				FilteredGroupNamesMenuItems = AllGroupNamesMenuItems.Where(g => !g.Header.ToString().Equals(group.Name)).ToObservableCollection();
				if (categoriesArray.Count > 0)
				{
					for (int i = 0; i < categoriesArray.Count; i++)
					{
						var itemViewModel = new ExploreCategoryViewModel(categoriesArray[i], SelectedGroup.Id, this);
						IndoorsItems.Add(itemViewModel);
					}
				}
			}
			catch (COMException ex)
			{
				Trace.WriteLine(ex.ToString());
			}
			catch (Exception excep)
			{
				Trace.WriteLine(excep.ToString());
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
		/// From the tree, at the root or sub-level, it reloads the root. From the feature view,
		/// detected by the first row's IsFeature, it rebuilds the layer view and restores the saved
		/// extent. From the layer view it shows the tree again without reloading, because
		/// IndoorsItems still holds the level shown before the layer view.
		/// </summary>
		private async Task Back()
		{
			if (ShowExploreView)
			{
				await LoadItems();
				ShowNavigation = false;
			}
			else
			{
				var isFeature = false;
				if (FeatureList.Count > 0)
					isFeature = FeatureList[0].IsFeature;


				if (isFeature)
				{
					ShowNavigation = true;
					await ShowLayerView(SelectedCategory);

					if (_originalExtent != null)
					{
						// Cleared after restoring, so a later Back from a layer view does not move
						// the map.
						MapUtilities.ActiveMapViewInternal.Extent = _originalExtent; ;
						_originalExtent = null;
					}
				}
				else
				{
					ShowExploreView = true;
					GroupName = SelectedGroup?.Name;
					if (_isSubLevel)
						ShowNavigation = true;
					else
						ShowNavigation = false;
				}
			}
		}

		/// <summary>
		/// Owning pane view model; copying a category and creating a group go through its
		/// CategoriesGroupVM.
		/// </summary>
		public ConfigureCategoryDockPaneViewModel _parent { get; private set; }
		#region Drop Handler

		public ExploreViewDropHandler DropHandler
		{
			get => _dropHandler;
		}
		#endregion
		#region Indoors Events
		/// <summary>
		/// Only records that the application is closing; the completed task does not cancel the
		/// close.
		/// </summary>
		private Task OnAppClosing(CancelEventArgs arg)
		{
			_isAppClosing = true;
			return Task.CompletedTask;
		}

		/// <summary>
		/// After the category layers are reloaded for a new active map, the root level is rebuilt
		/// unless the application is closing.
		/// </summary>
		private async void OnCacheUpdatedForNewMap(EventArgs args)
		{
			try
			{
				if (IndoorsExtension.IsAppClosing || _isAppClosing)
					return;

				await LoadItems();
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		/// <summary>
		/// Disconnecting categories always returns the view to the root level, even from a
		/// sub-level.
		/// </summary>
		private void OnRanDisconnectCategories(EventArgs args)
		{
			Application.Current.Dispatcher.Invoke(async () =>
			await LoadItems());
		}
		#endregion
		#region Tree Commands & Methods
		/// <summary>
		/// Updates the flat-list name before calling the rename, so the list holds the new text
		/// even if the call throws. Categories and groups use separate CategoryManager calls.
		/// </summary>
		internal async Task RenameItem(string text, string itemID, string oldName, bool isCategory)
		{
			try
			{
				CategoriesFlatList[Guid.Parse(itemID)] = text.ToUpper();

				if (isCategory)
					await CategoryManager.GetCategoryManager().RenameCategoryAsync(Guid.Parse(itemID), text);
				else
					await CategoryManager.GetCategoryManager().RenameGroupAsync(Guid.Parse(itemID), text);
			}
			catch (COMException ex)
			{
				Trace.WriteLine(ex.ToString());
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.ToString());
			}
		}
		/// <summary>
		/// Moves every selected category out of its group to the root. It uses Guid.Empty as the
		/// target group, the same value LoadItems gives root items, and short.MaxValue as the
		/// insert index.
		/// </summary>
		private async Task OnMakeStandaloneCategoryCmd()
		{
			try
			{
				var itemIds = new List<string>();
				var groupIds = new List<string>();
				for (int i = 0; i < SelectedItems.Count; i++)
				{
					itemIds.Add(SelectedItems[i].Id);
					groupIds.Add(SelectedItems[i].GroupId);
				}
				await CategoryManager.GetCategoryManager().MoveCategoriesAsync(itemIds, groupIds, Guid.Empty.ToString(), short.MaxValue);
			}
			catch (COMException ex)
			{
				Trace.WriteLine(ex.ToString());
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.ToString());
			}
		}
		/// <summary>
		/// Enabled only when no group is selected and no selected category is already at the root.
		/// With an empty selection both Any checks are false, so it returns true.
		/// </summary>
		private bool CanMakeStandaloneCmd()
		{
			if (SelectedItems.Any(item => !item.IsCategory))
				return false;
			if (SelectedItems.Any(item => item.GroupId == Guid.Empty.ToString()))
				return false;
			return true;
		}
		/// <summary>
		/// Copies only the first selected item, even when several are selected.
		/// </summary>
		private async void OnCopyCategoryCmd()
		{
			if (SelectedItems.Count == 0)
				return;
			await _parent.CategoriesGroupVM.CopyCategory(SelectedItems[0].Id, SelectedItems[0].Name, SelectedItems[0].GroupId);
		}
		private async Task CreateNewCategoryGroup()
		{
			await _parent.CategoriesGroupVM.CreateNewCategoryGroup(true);
		}
		#endregion

		#region Commands
		/// <summary>
		/// Loads both context menus from the view's resource dictionary. A missing key yields null
		/// through the as cast; a load failure is logged and the menus stay null.
		/// </summary>
		private void CreateContextMenus()
		{
			try
			{
				var resources = new ResourceDictionary();
				resources.Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Indoors;component\\ConfigureCategories\\ExploreCategoryView.xaml", UriKind.RelativeOrAbsolute);
				_groupContextMenu = resources["ExploreGroupContextMenu"] as ContextMenu;
				_categoryContextMenu = resources["ExploreCategoryContextMenu"] as ContextMenu;
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		public ContextMenu GroupContextMenu
		{
			get => _groupContextMenu;
		}
		public ContextMenu CategoryContextMenu
		{
			get => _categoryContextMenu;
		}
		private ExploreViewDropHandler _dropHandler;
		private ContextMenu _groupContextMenu;
		private ContextMenu _categoryContextMenu;
		private RelayCommand _backCmd;
		public ICommand BackCmd
		{
			get { return _backCmd; }
		}

		private RelayCommand _openCategoryWizardCommand;
		public ICommand OpenCategoryWizardCommand
		{
			get => _openCategoryWizardCommand;
		}
		private RelayCommand _createGroupCommand;
		public ICommand CreateGroupCommand { get => _createGroupCommand; }
		private RelayCommand _removeCategoriesCmd;
		public ICommand RemoveCategoriesCommand { get => _removeCategoriesCmd; }
		private RelayCommand _renameGroupClauseCmd;
		public ICommand RenameGroupClauseCmd { get => _renameGroupClauseCmd; }
		private RelayCommand _makeStandaloneCategoryCmd;
		public ICommand MakeStandaloneCategoryCmd { get => _makeStandaloneCategoryCmd; }
		private RelayCommand _moveToGroupCmd;
		public ICommand MoveToGroupCmd { get => _moveToGroupCmd; }
		private RelayCommand _copyCategoryCmd;
		public ICommand CopyCategoryCmd { get => _copyCategoryCmd; }
		private RelayCommand _editCategoryExpressionCommand;
		public ICommand EditCategoryExpressionCommand { get => _editCategoryExpressionCommand; }
		private RelayCommand _editCategoryFieldMappingsCommand;
		public ICommand EditCategoryFieldMappingsCommand { get => _editCategoryFieldMappingsCommand; }
		private RelayCommand _editCategorySearchFieldsCommand;
		public ICommand EditCategorySearchFieldsCommand { get => _editCategorySearchFieldsCommand; }
		private RelayCommand _editCategorySuggestionTemplateCommand;
		public ICommand EditCategorySuggestionTemplateCommand { get => _editCategorySuggestionTemplateCommand; }
		private RelayCommand _editCategoryIconsCommand;
		public ICommand EditCategoryIconsCommand { get => _editCategoryIconsCommand; }
		#endregion
		private Envelope _originalExtent;
		/// <summary>
		/// ShowFeatureInfo and Back assign _originalExtent directly, so those changes raise no
		/// property notification for this property.
		/// </summary>
		public Envelope OriginalMapEnvelope
		{
			get => _originalExtent;
			set => SetProperty(ref _originalExtent, value, () => OriginalMapEnvelope);
		}
		/// <summary>
		/// Needs exactly one selected item. A group always qualifies; a category qualifies only
		/// while it is not disconnected.
		/// </summary>
		private bool CanEditIconsCmd()
		{
			return SelectedItems.Count == 1 && (!SelectedItems[0].IsCategory || (SelectedItems[0].IsCategory && !SelectedItems[0].IsDisconnected));
		}
		/// <summary>
		/// Needs at least one group to move into, no selected groups and at least one selected
		/// category. Null entries count as neither a group nor a category.
		/// </summary>
		private bool CanMoveToGroupCmd()
		{
			if (AllGroupNamesMenuItems.Count == 0)
				return false;
			if (SelectedItems.Any((item) => !item?.IsCategory ?? false))
				return false;
			return SelectedItems.Any((item) => item?.IsCategory ?? false);
		}
		/// <summary>
		/// Property editors need exactly one connected category selected.
		/// </summary>
		private bool CanEditCategoryPropertyCmd()
		{
			return SelectedItems.Count == 1 && SelectedItems[0].IsCategory && !SelectedItems[0].IsDisconnected;
		}
		/// <summary>
		/// A category is read with GetCategoryJSON into IndoorsCategory, and a group with
		/// GetCategoryBaseJSON into CategoryBase. The editor opens only if the JSON deserializes.
		/// </summary>
		internal async void ShowEditCategoryIconPane()
		{
			if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
				var category = new IndoorsCategory();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategoryIconsViewModel(category);
					IndoorsModule.ShowEditCategoryIconsView(ref editor);
				}
			}
			else if (SelectedItems.Count == 1 && !SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryBaseJSON(SelectedItems[0].Id);
				var category = new CategoryBase();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategoryIconsViewModel(category);
					IndoorsModule.ShowEditCategoryIconsView(ref editor);
				}
			}
		}
		/// <summary>
		/// Like the other property editors below, it fetches fresh category JSON instead of using
		/// the tree item's cached values, and opens the editor only when parsing succeeds.
		/// </summary>
		internal async void ShowEditCategoryExpressionPane()
		{
			if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
				var category = new IndoorsCategory();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategoryExpressionViewModel(category);
					IndoorsModule.ShowEditCategoryExpressionView(ref editor);
				}
			}
		}
		/// <summary>
		/// Same fetch-and-parse pattern as the expression editor, opening the field mappings
		/// editor.
		/// </summary>
		internal async void ShowEditCategoryFieldMappingsPane()
		{
			if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
				var category = new IndoorsCategory();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategoryFieldMappingsViewModel(category);
					IndoorsModule.ShowEditCategoryFieldMappingsView(ref editor);
				}
			}
		}
		/// <summary>
		/// Same pattern, opening the search fields editor.
		/// </summary>
		internal async void ShowEditCategorySearchFieldsPane()
		{
			if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
				var category = new IndoorsCategory();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategorySearchFieldsViewModel(category);
					IndoorsModule.ShowEditCategorySearchFieldsView(ref editor);
				}
			}
		}

		/// <summary>
		/// Same pattern, opening the suggestion template editor.
		/// </summary>
		internal async void ShowEditCategorySuggestionTemplatePane()
		{
			if (SelectedItems.Count == 1 && SelectedItems[0].IsCategory)
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(SelectedItems[0].Id);
				var category = new IndoorsCategory();
				if (category.DeserializeJSON(jsonArray))
				{
					var editor = new EditCategorySuggestionTemplateViewModel(category);
					IndoorsModule.ShowEditCategorySuggestionTemplateView(ref editor);
				}
			}
		}
		/// <summary>
		/// Patches the matching tree item in place instead of reloading the level. Only icon,
		/// expression and field mapping updates are handled; other updated properties are ignored.
		/// </summary>
		private async void OnUpdateCategoryProperty(IndoorsUpdateItemEventArgs args)
		{
			var id = args.Id.ToString();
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
			}
		}

		/// <summary>
		/// Copies the large and medium icons onto the item with the same id at the current level.
		/// It returns false when the JSON is empty or fails to parse, or when that item is not
		/// showing.
		/// </summary>
		private async Task<bool> OnUpdateIcons(string itemId)
		{
			bool updated = false;
			CategoryBase baseObject = new CategoryBase();
			try
			{
				string jsonArray = await ServiceMethods.GetCategoryBaseJSON(itemId);
				if (string.IsNullOrEmpty(jsonArray))
					return false;
				if (baseObject.DeserializeJSON(jsonArray))
				{
					if (IndoorsItems.Count > 0)
					{
						var cateory = IndoorsItems.FirstOrDefault(c => c.Id.Equals(itemId));
						if (cateory != null)
						{
							cateory.LargeIcon = baseObject.LargeIcon;
							cateory.MediumIcon = baseObject.MediumIcon;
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
		/// Refreshes the item's QueryFilter, so the next ShowLayerView for it queries with the new
		/// expression.
		/// </summary>
		private async Task<bool> OnUpdateCategoryExpression(string categoryId)
		{
			bool updated = false;
			IndoorsCategory updatedCategory = new IndoorsCategory();
			try
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(categoryId);
				if (string.IsNullOrEmpty(jsonArray))
					return false;
				if (updatedCategory.DeserializeJSON(jsonArray))
				{
					var category = IndoorsItems.FirstOrDefault(c => c.Id.Equals(categoryId));
					if (category != null)
					{
						category.QueryFilter = updatedCategory.FilterExpression;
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
		/// Refreshes the item's SubtitleFieldName, which ShowLayerView reads to fill each feature
		/// row's subtitle.
		/// </summary>
		private async Task<bool> OnUpdateCategoryFieldMappings(string categoryId)
		{
			bool updated = false;
			IndoorsCategory updatedCategory = new IndoorsCategory();
			try
			{
				string jsonArray = await ServiceMethods.GetCategoryJSON(categoryId);
				if (string.IsNullOrEmpty(jsonArray))
					return false;
				if (updatedCategory.DeserializeJSON(jsonArray))
				{
					var category = IndoorsItems.FirstOrDefault(c => c.Id.Equals(categoryId));
					if (category != null)
					{
						category.SubtitleFieldName = updatedCategory.SubtitleFieldName;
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
