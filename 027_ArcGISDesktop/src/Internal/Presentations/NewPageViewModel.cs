/*
 * Backs a dialog that adds pages to the active presentation. The user picks a page type (blank,
 * map, image or video) and then a blank template, one or more map gallery items, or media files;
 * Insert builds the matching CIM page definitions and hands them to the presentations module on a
 * queued task. FillMapGallery builds the gallery from the project's maps, the open map panes and
 * their bookmarks, laid out in rows of three, and rebuilds the map filter list in the same pass.
 * Project, map, bookmark and view events subscribed in the constructor mark the gallery stale and,
 * while the dialog is visible and no load is running, schedule a rebuild. Gallery selection is
 * kept in pick order in a list backed by a hash set, and CanInsert gates the insert command for
 * each page type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using BookmarkEvent = ArcGIS.Desktop.Mapping.BookmarkEvent;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class NewPageViewModel : ViewModelBase
	{
		/// <summary>
		/// Gallery contents, replaced wholesale on the UI thread by FillMapGallery, which also
		/// moves the PropertyChanged subscription from the old items to the new ones.
		/// </summary>
		protected ObservableCollectionFast<PresentationMapItem> _mapItems = new ObservableCollectionFast<PresentationMapItem>();

		/// <summary>
		/// One option per PresentationPageType value, in enum order. Page, SelectedPageType and
		/// SelectPageType index it by the enum's integer value, so the values must run 0, 1, 2 and
		/// so on without gaps.
		/// </summary>
		protected List<PageTypeOption> _pageTypeOptions;

		protected PageTypeOption _selectedPageType;

		protected PresentationMapItem _selectedMapItem;

		protected object _selectedMapItemLock = new object();

		/// <summary>
		/// Selected gallery items in the order they were picked. That order sets each item's
		/// SelectionIndex and the order in which Insert creates map pages.
		/// </summary>
		protected List<PresentationMapItem> _selectedMapItems = new List<PresentationMapItem>();

		/// <summary>
		/// Mirrors _selectedMapItems for fast duplicate checks; the add, remove and clear paths
		/// change both together.
		/// </summary>
		protected HashSet<PresentationMapItem> _selectedMapItemsLookup = new HashSet<PresentationMapItem>();

		protected List<BlankPageTemplateOption> _blankPageTemplateOptions = new List<BlankPageTemplateOption>();

		protected BlankPageTemplateOption _selectedBlankTemplate;

		protected bool _isVisible;

		protected bool _canClose = true;

		protected bool _isLoadingMaps;

		/// <summary>
		/// Cleared whenever a subscribed event reports a change and set after each FillMapGallery
		/// run; Initialize skips the rebuild while it is true.
		/// </summary>
		protected bool _isInitialized;

		protected bool _hasMaps;

		private bool? _dialogResult;

		protected bool _isInserting;

		protected bool _onlyShowOpenView;

		protected PresentationMapFilter _selectedMapFilter;

		protected ObservableCollectionFast<PresentationMapFilter> _mapFilters = new ObservableCollectionFast<PresentationMapFilter>();

		/// <summary>
		/// Set while filters are changed by code, so that OnMapFilterChanged ignores the selection
		/// callbacks that follow.
		/// </summary>
		protected bool _isInternalMapFilterUpdate;

		protected MediaFileSelectionCtrlViewModel _imageFileSelectionViewModel = new MediaFileSelectionCtrlViewModel();

		protected MediaFileSelectionCtrlViewModel _videoFileSelectionViewModel = new MediaFileSelectionCtrlViewModel();


		/// <summary>
		/// Event-driven rebuilds go through this invoker instead of running at once; see
		/// DelayFillMapGallery.
		/// </summary>
		protected DelayedInvoker FillMapGalleryDelayInvoker { get; set; } = new DelayedInvoker(500);


		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public int PageTypeCount => PageTypeOptions.Count;

		public bool IsLoadingMaps
		{
			get { return _isLoadingMaps; }
			set { SetProperty(ref _isLoadingMaps, value, nameof(IsLoadingMaps)); }
		}

		public bool IsInitialized
		{
			get { return _isInitialized; }
			set { SetProperty(ref _isInitialized, value, nameof(IsInitialized)); }
		}

		public MediaFileSelectionCtrlViewModel ImageFileSelectionViewModel => _imageFileSelectionViewModel;

		public MediaFileSelectionCtrlViewModel VideoFileSelectionViewModel => _videoFileSelectionViewModel;

		public List<PageTypeOption> PageTypeOptions => _pageTypeOptions;

		public CIMPresentationPage Page
		{
			get
			{
				// Falls back to Blank when no type is chosen, then looks up the option at the
				// enum's integer position.
				int index = (int)(_selectedPageType?.PageType ?? PresentationPageType.Blank);
				return PageTypeOptions[index].Page;
			}
		}

		public PageTypeOption SelectedPageType
		{
			get
			{
				// Lazily defaults to the first option, although the constructor already sets a
				// type.
				if (_selectedPageType == null)
					_selectedPageType = PageTypeOptions[0];
				return _selectedPageType;
			}
		}

		public ObservableCollectionFast<PresentationMapItem> MapItems => _mapItems;

		public PresentationMapItem SelectedMapItem
		{
			get { return _selectedMapItem; }
			set
			{
				if (SetProperty(ref _selectedMapItem, value, nameof(SelectedMapItem)))
					NotifyPropertyChanged(nameof(CanInsert));
			}
		}

		public IReadOnlyList<PresentationMapItem> SelectedMapItems => _selectedMapItems;

		public string PageSelectedLabel
		{
			get
			{
				// Counts only content items, so separators, placeholders and map header entries
				// never add to the label.
				var selectedContentCount = MapItems.Where(item => item.IsContent && item.IsSelected).Count();
				return string.Format(PresentationRes.PagesSelectedFmt, selectedContentCount);
			}
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				NotifyPropertyChanged(() => IsVisible);
			}
		}

		public bool CanClose

		{
			get { return _canClose; }
			set
			{
				if (!SetProperty(ref _canClose, value, nameof(CanClose)))
					NotifyPropertyChanged(() => CanClose);
			}
		}

		public bool IsImagePage => SelectedPageType.PageType == PresentationPageType.Image;

		public bool IsVideoPage => SelectedPageType.PageType == PresentationPageType.Video;

		public bool IsMapPage => SelectedPageType.PageType == PresentationPageType.Map;

		public bool IsBlankPage => SelectedPageType.PageType == PresentationPageType.Blank;

		public bool IsMediaPage => IsImagePage || IsVideoPage;

		public string PageType => SelectedPageType.Name;

		public List<BlankPageTemplateOption> BlankPageTemplateOptions => _blankPageTemplateOptions;

		public BlankPageTemplateOption SelectedBlankPageTemplate
		{
			get
			{
				return _selectedBlankTemplate;
			}
			set
			{
				if (SetProperty(ref _selectedBlankTemplate, value, nameof(SelectedBlankPageTemplate)))
					NotifyPropertyChanged(nameof(CanInsert));
			}
		}

		public bool OnlyShowOpenViews
		{
			get
			{
				// The active presentation's setting takes precedence; the local field is used only
				// when no presentation is active.
				var presentation = PresentationsModule.ActiveVM;
				if (presentation?.Presentation != null)
					return presentation.Presentation.OnlyShowOpenViews;

				return _onlyShowOpenView;
			}
			set
			{
				// Change detection runs on the local field, which the constructor syncs from the
				// presentation. On a change the value is written through and the gallery is
				// rebuilt with the current filter, so maps without open views appear or vanish.
				if (SetProperty(ref _onlyShowOpenView, value, nameof(OnlyShowOpenViews)))
				{
					var presentation = PresentationsModule.ActiveVM;
					if (presentation?.Presentation != null)
						presentation.Presentation.OnlyShowOpenViews = value;

					Util.NonAwaitCall(() => FillMapGallery(SelectedMapFilter));
				}
			}
		}

		public ObservableCollectionFast<PresentationMapFilter> MapFilters => _mapFilters;

		public PresentationMapFilter SelectedMapFilter
		{
			get { return _selectedMapFilter; }
			set { SetProperty(ref _selectedMapFilter, value, nameof(SelectedMapFilter)); }
		}


		protected NewPageViewModel()
		{
			// Each of these handlers clears IsInitialized and schedules a gallery rebuild when the
			// dialog is visible and idle; the finalizer removes the same five subscriptions.
			ProjectItemsChangedEvent.Subscribe(OnProjectItemsChanged);
			BookmarksChangedEvents.Subscribe(OnBookmarksChanged);
			MapPropertyChangedEvent.Subscribe(MapPropertiesChanged);
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
			MapClosedEvent.Subscribe(OnMapClosed);

			var list = new List<PageTypeOption>();
			PageTypeOption mapOption = null;
			PageTypeOption defaultOption = null;
			// Enum.GetValues returns the values in order, so list positions line up with enum
			// values. The map and blank options are remembered for the choice below.
			foreach (var presentationPageType in Enum.GetValues(typeof(PresentationPageType)))
			{
				var item = new PageTypeOption((PresentationPageType)presentationPageType)
				{
					SelectPageTypeCmd = SelectPageTypeCmd
				};
				list.Add(item);

				if ((int)presentationPageType == (int)PresentationPageType.Map)
					mapOption = item;
				else if ((PresentationPageType)presentationPageType == PresentationPageType.Blank)
					defaultOption = item;
			}

			// With no maps, the map option is disabled and Blank becomes the starting type. Both
			// options must exist in the enum for this to work.
			var hasMaps = Project.Current?.GetMaps()?.Any() ?? false;
			if (hasMaps)
			{
				mapOption.IsEnabled = true;
				mapOption.IsSelected = true;
				_selectedPageType = mapOption;
			}
			else
			{
				mapOption.IsEnabled = false;
				defaultOption.IsSelected = true;
				_selectedPageType = defaultOption;
			}

			_pageTypeOptions = list;
			_blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.Blank));
			_blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.Title));
			_blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.TitleAndParagraph));
			// No template is chosen at the start, so CanInsert stays false for a blank page until
			// the user picks one.
			SelectedBlankPageTemplate = null;

			// Starts with a single entry; FillMapGallery replaces the list with an all-maps filter
			// followed by one filter per map.
			_mapFilters.Add(new PresentationMapFilter(true, string.Empty, string.Empty, true, OnMapFilterChanged));
			_selectedMapFilter = _mapFilters.FirstOrDefault();

			_imageFileSelectionViewModel.IsVideoFile = false;
			_videoFileSelectionViewModel.IsVideoFile = true;
			// Both media view models report FilePath changes here so that the insert command
			// re-evaluates.
			_imageFileSelectionViewModel.PropertyChanged += MediaFileSelectionViewModel_PropertyChanged;
			_videoFileSelectionViewModel.PropertyChanged += MediaFileSelectionViewModel_PropertyChanged;

			var presentation = PresentationsModule.ActiveVM;
			if (presentation?.Presentation != null)
				_onlyShowOpenView = presentation.Presentation.OnlyShowOpenViews;
		}

		~NewPageViewModel()
		{
			ProjectItemsChangedEvent.Unsubscribe(OnProjectItemsChanged);
			BookmarksChangedEvents.Unsubscribe(OnBookmarksChanged);
			MapPropertyChangedEvent.Unsubscribe(MapPropertiesChanged);
			ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
			MapClosedEvent.Unsubscribe(OnMapClosed);
		}

		private void OnProjectItemsChanged(ProjectItemsChangedEventArgs e)
		{
			// Only map items matter; other project items leave the gallery as it is.
			if (!(e.ProjectItem is MapProjectItem))
				return;

			// Marked stale even when the dialog is hidden or loading, so the next Initialize
			// rebuilds. When visible and idle, the rebuild is scheduled right away.
			IsInitialized = false;
			if (IsLoadingMaps || !IsVisible)
				return;

			DelayFillMapGallery();
		}

		private void MapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
		{
			// Only renames affect the gallery, since maps are sorted and matched by name.
			if (!eventArgs.EventHints.Contains(MapEventHint.Name))
				return;

			IsInitialized = false;
			if (IsLoadingMaps || !IsVisible)
				return;

			DelayFillMapGallery();
		}

		private void OnBookmarksChanged(BookmarkEventArgs obj)
		{
			// Only additions and removals change which bookmark items exist.
			if (obj.Event != BookmarkEvent.Remove && obj.Event != BookmarkEvent.Add)
				return;

			IsInitialized = false;
			if (IsLoadingMaps || !IsVisible)
				return;

			DelayFillMapGallery();
		}

		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
		{
			IsInitialized = false;
			if (IsLoadingMaps || !IsVisible)
				return;

			DelayFillMapGallery();
		}

		private void OnMapClosed(MapClosedEventArgs obj)
		{
			IsInitialized = false;
			if (IsLoadingMaps || !IsVisible)
				return;

			DelayFillMapGallery();
		}

		private void MediaFileSelectionViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(MediaFilePath.FilePath))
				NotifyPropertyChanged(nameof(CanInsert));
		}

		protected void UpdatePageProperties()
		{
			NotifyPropertyChanged(nameof(SelectedPageType));
			NotifyPropertyChanged(nameof(Page));
			NotifyPropertyChanged(nameof(IsImagePage));
			NotifyPropertyChanged(nameof(IsVideoPage));
			NotifyPropertyChanged(nameof(IsMediaPage));
			NotifyPropertyChanged(nameof(IsBlankPage));
			NotifyPropertyChanged(nameof(IsMapPage));
			NotifyPropertyChanged(nameof(CanInsert));
			NotifyPropertyChanged(nameof(SelectedMapItem));
			NotifyPropertyChanged(nameof(PageType));
			NotifyPropertyChanged(nameof(MapItems));
		}

		private void OnMapFilterChanged(PresentationMapFilter filter)
		{
			// Ignores callbacks raised during internal updates and those for a filter becoming
			// unselected, so only a user choosing a filter triggers work.
			if (_isInternalMapFilterUpdate || !filter.IsSelected)
				return;

			// The flag stays set while the other filters are unselected, so their callbacks return
			// at once. The using block hands the reset of the flag to AutoClear.
			_isInternalMapFilterUpdate = true;
			using (new AutoClear(() => { _isInternalMapFilterUpdate = false; }))
			{
				SelectedMapFilter = filter;
				foreach (var f in _mapFilters)
				{
					if (f != filter)
						f.Unselect();
				}

				Util.NonAwaitCall(() => FillMapGallery(SelectedMapFilter));
			}
		}

		private void MapItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Keeps the ordered selection in step with each item's IsSelected state and refreshes
			// the count label.
			if (e.PropertyName == "IsSelected")
			{
				var mi = sender as PresentationMapItem;
				if (mi != null)
				{
					if (mi.IsSelected)
						AddToSelectedMapItems(mi);
					else
						RemoveFromSelectedMapItems(mi);
				}

				NotifyPropertyChanged(nameof(PageSelectedLabel));
			}
		}

		private void AddToSelectedMapItems(PresentationMapItem item)
		{
			// The lookup stops an item from being listed twice when its IsSelected change is
			// raised again.
			if (!_selectedMapItemsLookup.Contains(item))
			{
				_selectedMapItemsLookup.Add(item);
				_selectedMapItems.Add(item);
			}

			// Renumbers from 1 in pick order and reasserts selection on every listed item. Setting
			// IsSelected here can raise the event again, which only repeats the renumbering.
			int index = 0;
			foreach (var mi in _selectedMapItems)
			{
				++index;
				if (!mi.IsSelected)
					mi.IsSelected = true;

				mi.SelectionIndex = index;
			}
		}

		/// <summary>
		/// Example: with A, B and C picked as 1, 2 and 3, deselecting B leaves A as 1 and C as 2.
		/// </summary>
		private void RemoveFromSelectedMapItems(PresentationMapItem item)
		{
			if (_selectedMapItemsLookup.Contains(item))
			{
				if (item.IsSelected)
					item.IsSelected = false;

				_selectedMapItemsLookup.Remove(item);
				_selectedMapItems.Remove(item);
			}

			int index = 0;
			foreach (var mi in _selectedMapItems)
			{
				++index;
				if (!mi.IsSelected)
					mi.IsSelected = true;

				mi.SelectionIndex = index;
			}
		}

		public void OnOK()
		{
			DialogResult = true;
		}

		public Task Initialize()
		{
			//If maps have been added since the initial app launch, need to re-enable the Map page
			var mapPageOption = PageTypeOptions.Where(item => item.PageType == PresentationPageType.Map);
			if (mapPageOption.Any())
			{
				var option = mapPageOption.First();
				var hasMaps = Project.Current?.GetMaps()?.Any() ?? false;
				option.IsEnabled = hasMaps;
			}

			// A gallery that is already built and has not been marked stale by an event is reused.
			return _isInitialized ? Task.CompletedTask : FillMapGallery();
		}

		/// <summary>
		/// Returns the dialog to a clean state for the current page type. Options, gallery
		/// selection, media files and template are cleared, and then every bound page property is
		/// re-raised.
		/// </summary>
		public void Reset()
		{
			foreach (var option in PageTypeOptions)
			{
				option.Reset();
			}

			ClearSelectedMapItems();

			ImageFileSelectionViewModel.Reset();
			VideoFileSelectionViewModel.Reset();

			SelectedBlankPageTemplate = null;

			UpdatePageProperties();
		}

		public static async Task<bool?> ShowDialog()
		{
			var vm = new NewPageViewModel();
			// Initialize is awaited first so the gallery is filled before the dialog appears.
			await vm.Initialize();

			DialogManager.ShowDialog(vm);

			if (vm.DialogResult.HasValue)
			{
				// Insert is async void, so this call returns at its first await, and the result is
				// returned before the pages exist.
				if (vm.DialogResult.Value)
					vm.InsertCmd.Execute(null);
			}

			return vm.DialogResult;
		}

		public void ClearSelectedMapItems()
		{
			lock (_selectedMapItemLock)
			{
				// Iterates a copy because clearing IsSelected raises MapItem_PropertyChanged,
				// which removes the item from _selectedMapItems during the loop.
				foreach (var item in _selectedMapItems.ToList())
				{
					if (item.IsSelected)
						item.IsSelected = false;
				}

				_selectedMapItems.Clear();
				_selectedMapItemsLookup.Clear();

				NotifyPropertyChanged(nameof(PageSelectedLabel));
			}
		}

		public void Show()
		{
			IsVisible = true;
		}

		/// <summary>
		/// The command parameter is passed straight to SelectPageType, which ignores anything that
		/// is not a PresentationPageType.
		/// </summary>
		public ICommand SelectPageTypeCmd => _selectPageTypeCmd ?? (_selectPageTypeCmd = new RelayCommand(pageType => SelectPageType(pageType), () => CanSelectPageType));
		private RelayCommand _selectPageTypeCmd;

		protected void DelayFillMapGallery(PresentationMapFilter mapFilter = null)
		{
			// The rebuild passes through FillMapGalleryDelayInvoker and then runs without being
			// awaited.
			FillMapGalleryDelayInvoker.Invoke(() =>
			{
				Util.NonAwaitCall(() => FillMapGallery(mapFilter));
			});
		}

		protected async Task FillMapGallery(PresentationMapFilter mapFilter = null)
		{
			// One load at a time: a call made while a load is running returns at once and is not
			// queued.
			if (IsLoadingMaps)
				return;

			try
			{
				IsLoadingMaps = true;

				var selectedMapPath = SelectedMapItem?.MapPath;
				var mapItems = new List<PresentationMapItem>();
				var mapFilters = new List<PresentationMapFilter>();

				//do we keep All filter?
				if (mapFilter?.IsAllFilter ?? false)
				{
					// A passed all-maps filter is kept as the first entry and then cleared so that
					// every map is shown; otherwise a fresh all-maps filter leads the list.
					mapFilters.Add(mapFilter);
					mapFilter = null;
				}
				else
					mapFilters.Add(new PresentationMapFilter(true, string.Empty, string.Empty, true, OnMapFilterChanged));

				//Find the mapview panes...
				var mapViews = new List<(MapViewInternal View, string MapName, string ViewName)>();
				foreach (var pane in FrameworkApplication.Panes)
				{
					// Only panes whose view has a map URI are kept, as (view, map name, view name)
					// tuples for matching against project maps.
					var mvi = ArcGIS.Desktop.Internal.Mapping.PresentationUtils.FromMapPane(pane as IMapPane);
					if (!string.IsNullOrEmpty(mvi.View?.MapURI))
						mapViews.Add(mvi);
				}

				//Enumerate all the project maps
				var mapContainer = Project.Current?.GetMaps()?.ToList();
				if (mapContainer?.Any() ?? false)
				{
					//Determine if we need to clear the requested map  filter because we are no longer showing open maps OR
					//the map no longer exists as a project item.
					if (mapFilter != null && !mapFilter.IsAllFilter)
					{
						for (int i = 0; i < mapContainer.Count; i++)
						{
							var projItem = mapContainer[i];
							var filtered = mapViews.Where(item => (item.View.MapURI == projItem.Path) && (item.MapName == projItem.Name));
							// When only open views are shown, a filter on a map that has no open
							// view is dropped, so every eligible map is listed instead.
							if (OnlyShowOpenViews && !filtered.Any())
							{
								if ((mapFilter.MapPath == projItem.Path) && (mapFilter.Name == projItem.Name))
								{
									mapFilter = null; //Not currently opened (when given option) and not what was currently filtered..reset flag..
									break;
								}
							}
						}
					}

					//Sort the maps by name
					mapContainer = PresentationUtils.NaturalSort(mapContainer, mpi => mpi.Name);

					// Layout example for a map after the first, with one open view and two
					// bookmarks: 3 separators, 3 header slots, the default item, 1 view and 2
					// bookmarks make 10 items. Since 10 % 3 is 1, two placeholders pad the section
					// to 12.
					const int itemsPerRow = 3;
					var isFirstMap = true;
					for (int i = 0; i < mapContainer.Count; i++)
					{
						var mapViewItemsOffset = mapItems.Count;

						var projItem = mapContainer[i];
						//Enumerate the map views and add entries
						var visibleMapViews = mapViews.Where(item => (item.View.MapURI == projItem.Path) && (item.MapName == projItem.Name));
						// When only open views are shown, maps without an open pane get neither
						// gallery items nor a filter entry.
						if (OnlyShowOpenViews && !visibleMapViews.Any())
							continue;

						var filterChanged = false;
						PresentationMapFilter fi = null;
						if (mapFilter != null && !mapFilter.IsAllFilter)
						{
							// When a single map is filtered, every other map still gets a filter
							// entry but no gallery items. The matching map reuses the passed
							// filter object so it can be reselected below.
							filterChanged = (mapFilter.MapPath != projItem.Path) || (mapFilter.Name != projItem.Name);
							if (!filterChanged)
								fi = mapFilter;
						}

						if (fi == null)
							fi = new PresentationMapFilter(false, projItem.Name, projItem.Path, false, OnMapFilterChanged);
						mapFilters.Add(fi);
						if (!filterChanged)
						{
							//Insert separater items between maps
							var addSeparators = !isFirstMap;
							isFirstMap = false;
							if (addSeparators)
							{
								for (int j = 0; j < itemsPerRow; j++)
									mapItems.Add(new PresentationMapItem(projItem, PresentationMapItemType.Separator));
							}

							//Insert preceeding placeholder for map item section
							for (int j = 0; j < itemsPerRow; j++)
							{
								mapItems.Add(new PresentationMapItem(projItem, (j == 0) ? PresentationMapItemType.Map : PresentationMapItemType.Placeholder));
							}

							//Insert the default map item (first one in the row) -- this one is no longer considered a content item
							mapItems.Add(new PresentationMapItem(projItem, null, null));

							//Insert all the opened map views
							foreach (var mapView in visibleMapViews)
							{
								var mi = new PresentationMapItem(projItem, mapView.View, mapView.ViewName);
								mapItems.Add(mi);
							}

							//Handle bookmarks
							var bookmarks = await ArcGIS.Desktop.Internal.Mapping.PresentationUtils.GetBookmarks(projItem.Path);
							foreach (var bookmark in bookmarks)
							{
								var mi = new PresentationMapItem(bookmark);
								mapItems.Add(mi);
							}

							//insert following placeholders to keep things aligned
							int currMapItemCount = mapItems.Count - mapViewItemsOffset;
							// Counting from mapViewItemsOffset includes the separators, which form
							// a full row and do not change the remainder.
							for (int j = currMapItemCount; (j % itemsPerRow) != 0; j++)
							{
								mapItems.Add(new PresentationMapItem(projItem, PresentationMapItemType.Placeholder));
							}
						}
					}
				}
				else
				{
					mapFilter = null;
				}

				//Say last we are done...
				await Utilities.StartOnUIThread(() =>
				{
					// The gallery swap, selection reset and filter rebuild run on the UI thread
					// because they change bound collections.
					SelectedMapItem = null;

					foreach (var mi in MapItems)
					{
						// Old items are unhooked before removal so they no longer touch the
						// selection list.
						mi.PropertyChanged -= MapItem_PropertyChanged;
					}

					MapItems.Clear();
					MapItems.AddRange(mapItems);

					foreach (var mi in MapItems)
					{
						mi.PropertyChanged += MapItem_PropertyChanged;
					}

					ClearSelectedMapItems();

					// Picks the map type when maps exist and Blank otherwise. SelectPageType
					// returns early if that type is already chosen and otherwise calls Reset.
					if (Project.Current?.GetMaps()?.Any() ?? false)
						SelectPageType(PresentationPageType.Map);
					else
						SelectPageType(PresentationPageType.Blank);

					UpdatePageProperties();

					// The flag suppresses OnMapFilterChanged while the list is replaced and the
					// selection is set, so no second rebuild starts.
					_isInternalMapFilterUpdate = true;
					using (new AutoClear(() => { _isInternalMapFilterUpdate = false; }))
					{
						MapFilters.Clear();
						MapFilters.AddRange(mapFilters);
						// The requested filter is kept only if it is in the new list; otherwise
						// the all-maps entry is used. When a map filter stays selected, the
						// all-maps entry is explicitly unselected.
						SelectedMapFilter = (mapFilter != null) && (mapFilters.Contains(mapFilter)) ? mapFilter : MapFilters.First();
						if (SelectedMapFilter != MapFilters.First())
							MapFilters.First().Unselect();
					}
				}, System.Windows.Threading.DispatcherPriority.Normal);

				// Runs after the UI work; items that are not a MapItem become null in this list.
				var itemsForTimeRangeAwareness = MapItems.Select(item => item as ArcGIS.Desktop.Internal.Mapping.Ribbon.MapItem).ToList();
				PresentationUtils.UpdateMapTimeRangeAwareness(itemsForTimeRangeAwareness);
			}
			finally
			{
				// Runs even when the build throws, so the loading flag is cleared and CanInsert is
				// refreshed.
				IsInitialized = true;
				IsLoadingMaps = false;

				NotifyPropertyChanged(nameof(CanInsert));
			}
		}

		/// <summary>
		/// Takes object because it is the target of the page type command.
		/// </summary>
		public void SelectPageType(object obj)
		{
			PresentationPageType pageType;
			if (obj is PresentationPageType)
				pageType = (PresentationPageType)obj;
			else
				return;

			// Choosing the current type again does nothing, so selections and media choices
			// survive.
			var currentItem = PageTypeOptions.Where(item => item.IsSelected).FirstOrDefault();
			if ((currentItem != null) && (currentItem.PageType == pageType))
				return;

			foreach (PresentationPageType ppt in Enum.GetValues(typeof(PresentationPageType)))
			{
				// Picks the option at the enum's integer position.
				if (ppt == pageType)
					_selectedPageType = PageTypeOptions[(int)ppt];
			}

			PageTypeOptions.ForEach(item => item.IsSelected = (item.PageType == pageType));

			// Choosing Map with no project maps starts a rebuild; the IsLoadingMaps check in
			// FillMapGallery stops a second load while one is running.
			if (IsMapPage && !(Project.Current?.GetMaps()?.Any() ?? false))
				Util.NonAwaitCall(() => FillMapGallery());

			Reset();
		}

		protected bool CanSelectPageType => true;

		public ICommand InsertCmd => _insertCmd ?? (_insertCmd = new RelayCommand(() => Insert(), () => CanInsert));
		private RelayCommand _insertCmd;

		protected bool IsInserting
		{
			get { return _isInserting; }
			set
			{
				if (SetProperty(ref _isInserting, value, nameof(IsInserting)))
					NotifyPropertyChanged(nameof(CanInsert));
			}
		}

		protected async void Insert()
		{
			// IsInserting blocks a second run and, through CanInsert, disables the command until
			// this one finishes.
			if (IsInserting)
				return;

			IsInserting = true;

			var activeVM = PresentationsModule.ActiveVM;
			var presentationURI = activeVM?.Presentation?.URI;
			var pageMapURI = activeVM?.PageGraphicsMap?.URI;
			// Nothing is inserted without an active presentation that has a URI, a page graphics
			// map URI and an operation manager.
			if ((activeVM?.OperationManager == null) || string.IsNullOrEmpty(presentationURI) ||
				string.IsNullOrEmpty(pageMapURI))
			{
				IsInserting = false;
				return;
			}

			var pageType = _selectedPageType.PageType;
			var selectedMapItem = SelectedMapItem;
			// The single SelectedMapItem must be a content item, while the pages themselves come
			// from the ordered multi-selection.
			if (pageType == PresentationPageType.Map && (selectedMapItem == null || !selectedMapItem.IsContent))
			{
				IsInserting = false;
				return;
			}

			var operationManager = activeVM.OperationManager;
			int index = 0x7FFFFFFE;
			if ((activeVM.ActivePage != null) && (activeVM.Presentation != null))
				index = activeVM.Presentation.GetPageIndex(activeVM.ActivePage);
			++index;

			var opName = string.Format(PresentationRes.InsertPageFmt, _selectedPageType.Name);
			using var progSource = new ProgressorSource((PresentationRes.CreatingPage));
			var prog = progSource.Progressor;

			// Paths are copied here, on the calling thread, before the queued task runs.
			var imageURIs = ImageFileSelectionViewModel.FilePathList.Select(item => item?.FilePath).ToList();
			var videoURIs = VideoFileSelectionViewModel.FilePathList.Select(item => item?.FilePath).ToList();

			Action<Presentation, string[]> onPagesInserted = null;
			var tempImageURIs = new List<string>();
			// The template action is built before the queued task and passed to InsertPage along
			// with an empty page definition.
			if (pageType == PresentationPageType.Blank)
			{
				var templateType = BlankPageTemplateType.Blank;
				if (SelectedBlankPageTemplate != null)
					templateType = SelectedBlankPageTemplate.TemplateType;

				onPagesInserted = PresentationUtils.SetBlankPageTemplateAction(templateType);
			}

			try
			{
				// A snapshot of the selection, so that gallery changes during the queued task do
				// not alter which pages are made.
				var selectedMapItems = _selectedMapItems.ToList();
				await QueuedTask.Run(async () =>
				{
					if (pageType == PresentationPageType.Blank)
					{
						await PresentationsModule.Current.InsertPage(new CIMPresentationPage(), onPagesInserted);
					}
					else
					{
						var pageDefs = new List<CIMPresentationPage>();

						if (pageType == PresentationPageType.Map)
						{
							foreach (var selMapItem in selectedMapItems)
							{
								var mpg = PresentationUtils.CreateMapPage(activeVM.Presentation, selMapItem);
								pageDefs.Add(mpg);
							}
						}
						else if (pageType == PresentationPageType.Image)
						{
							foreach (var imageURI in imageURIs)
							{
								if (string.IsNullOrEmpty(imageURI))
									continue;

								// Each image is compressed to a temporary file. The page keeps the
								// original path as SourceURL and the temporary copy as ImageURI,
								// and images whose copy is missing are skipped.
								var (tempImageURI, success) = await PresentationUtils.CompressImage(imageURI);
								if (!string.IsNullOrEmpty(tempImageURI) && File.Exists(tempImageURI))
								{
									var ipg = new CIMImagePresentationPage();
									ipg.SourceURL = imageURI;
									ipg.ImageURI = tempImageURI;
									tempImageURIs.Add(tempImageURI);
									pageDefs.Add(ipg);
								}
							}
						}
						else if (pageType == PresentationPageType.Video)
						{
							foreach (var videoURI in videoURIs)
							{
								if (string.IsNullOrEmpty(videoURI))
									continue;

								var vpg = new CIMVideoPresentationPage();
								// Each video page spans from 0 to double.MaxValue.
								vpg.StartTime = 0.0;
								vpg.EndTime = double.MaxValue;
								vpg.VideoSource = new CIMVideoDataConnection() { URI = videoURI };
								pageDefs.Add(vpg);
							}
						}

						await PresentationsModule.Current.InsertPages(pageDefs.ToArray());

						// Temporary images are deleted only after InsertPages has finished, and a
						// failed delete is ignored so it cannot abort the insert.
						if (pageType == PresentationPageType.Image)
						{
							foreach (var tempImgURI in tempImageURIs)
							{
								try
								{
									if (File.Exists(tempImgURI))
										File.Delete(tempImgURI);
								}
								catch
								{
									// ignored
								}
							}
						}
					}
				}, prog);
			}
			catch (Exception exc)
			{
				// Failures are logged and not rethrown; the async void method has no caller to
				// receive them.
				Utilities.LogError($"Insert new presentation page failed: {exc}", false);
			}
			finally
			{
				IsInserting = false;
			}
		}

		/// <summary>
		/// Example: an image page becomes insertable once the first file slot has a path; Insert
		/// skips any later empty slots.
		/// </summary>
		public bool CanInsert
		{
			get
			{
				if (IsInserting)
					return false;

				if (IsBlankPage)
					return (SelectedBlankPageTemplate != null);
				else if (IsImagePage)
					return !string.IsNullOrEmpty(ImageFileSelectionViewModel.FilePathList.FirstOrDefault()?.FilePath);
				else if (IsVideoPage)
					return !string.IsNullOrEmpty(VideoFileSelectionViewModel.FilePathList.FirstOrDefault()?.FilePath);
				else if (IsMapPage)
				{
					// An empty gallery, as during loading or with no maps, keeps map insertion
					// off.
					if (_mapItems.Any())
						return (SelectedMapItem?.IsContent) ?? false; //Make sure that an actual map is selected...

					return false;
				}

				return false;
			}
		}
	}
}
