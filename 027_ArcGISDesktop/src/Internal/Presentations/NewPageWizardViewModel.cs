/*
 * Backs the wizard for adding a page to the active presentation: the user picks a page type, then
 * an image or video file, a blank-page template, or an item from a map gallery, and Insert builds
 * and inserts the page. FillMapGallery reads the project's maps, the open map panes and each map's
 * bookmarks, and lays them out as a three-column grid of headings, views, bookmarks and
 * placeholders, plus a list of per-map filters. Project, map, bookmark and view events only mark
 * the gallery stale through IsInitialized, and schedule a delayed refill while it is visible. The
 * next Initialize call refills it if it is still stale. One shared instance is reached through
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class NewPageWizardViewModel : PropertyChangedBase
  {
    /// <summary>
    /// The chosen file paths for image and video pages; CanInsert reads them, and Reset clears both
    /// to empty strings.
    /// </summary>
    protected string _imageURI;
    protected string _videoURI;
    protected List<PageTypeOption> _pageTypeOptions;
    /// <summary>
    /// Which entry of _pageTypeOptions is current; SelectPageType and the constructor set it
    /// directly, so change notifications come from UpdatePageProperties.
    /// </summary>
    protected PageTypeOption _selectedPageType;

    /// <summary>
    /// Gallery rows in grid order, three per row; FillMapGallery replaces the whole contents on the
    /// UI thread.
    /// </summary>
    protected ObservableCollectionFast<PresentationMapItem> _mapItems = new ();
    protected PresentationMapItem _selectedMapItem;

    protected List<BlankPageTemplateOption> _blankPageTemplateOptions = new List<BlankPageTemplateOption>();
    protected BlankPageTemplateOption _selectedBlankTemplate;

    protected bool _isVisible;
    protected bool _isLoadingMaps;
    protected bool _isInitialized;
    protected bool _hasMaps;
    /// <summary>
    /// True while Insert is running; it blocks a second insert and makes CanInsert false.
    /// </summary>
    protected bool _isInserting;
    /// <summary>
    /// Starts true; BrowseFile sets it false only while a file dialog is open.
    /// </summary>
    protected bool _canClose = true;

    protected bool _onlyShowOpenView;

    /// <summary>
    /// Runs the queued gallery refill for DelayFillMapGallery, so a burst of events leads to one
    /// FillMapGallery call instead of one per event.
    /// </summary>
    protected DelayedInvoker FillMapGalleryDelayInvoker { get; set; } = new(500);
    protected static NewPageWizardViewModel _instance;

    /// <summary>
    /// The first entry is always the "all maps" filter; one entry per listed map follows.
    /// </summary>
    protected ObservableCollectionFast<PresentationMapFilter> _mapFilters = new();
    protected PresentationMapFilter _selectedMapFilter;
    /// <summary>
    /// Set while filters are being changed from code, so OnMapFilterChanged ignores the callbacks
    /// this raises.
    /// </summary>
    protected bool _isInternalMapFilterUpdate;

    /// <summary>
    /// Subscribes to the five project and map events whose handlers mark the gallery stale; the
    /// finalizer below removes the same five subscriptions.
    /// </summary>
    protected NewPageWizardViewModel()
    {
      ProjectItemsChangedEvent.Subscribe(OnProjectItemsChanged);
      BookmarksChangedEvents.Subscribe(OnBookmarksChanged);

      MapPropertyChangedEvent.Subscribe(MapPropertiesChanged);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
      MapClosedEvent.Subscribe(OnMapClosed);

      var pageTypes = new List<PageTypeOption>();
      PageTypeOption emptyProj = null;
      PageTypeOption blankProj = null;
      // Options are added in Enum.GetValues order, so Page and SelectPageType can index
      // PageTypeOptions by the enum's integer value.
      foreach (var type in Enum.GetValues(typeof(PresentationPageType)))
      {
        var item = new PageTypeOption((PresentationPageType)type)
        {
          SelectPageTypeCmd = this.SelectPageTypeCmd
        };
        pageTypes.Add(item);
        if ((int)type == 0)
          emptyProj = item;
        else if ((int)type == (int)PresentationPageType.Blank)
          blankProj = item;
      }

      // The option with enum value 0 is usable only when the project has maps; otherwise Blank is
      // preselected so the wizard starts on a page type that can be inserted.
      if (Project.Current?.GetMaps()?.Any() == true)
      {
        emptyProj.IsEnabled = true;
        emptyProj.IsSelected = true;
        _selectedPageType = emptyProj;
      }
      else
      {
        emptyProj.IsEnabled = false;
        blankProj.IsSelected = true;
        _selectedPageType = blankProj;
      }

      _pageTypeOptions = pageTypes;
      _blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.Blank));
      _blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.Title));
      _blankPageTemplateOptions.Add(new BlankPageTemplateOption(BlankPageTemplateType.TitleAndParagraph));
      // Goes through the property so the default template raises a change notification; the three
      // templates are fixed and listed in this order.
      SelectedBlankPageTemplate = _blankPageTemplateOptions.FirstOrDefault();

      // Starts the filter list with the "all maps" entry, selected, so MapFilters is never empty
      // before the first fill.
      _mapFilters.Add(new PresentationMapFilter(true, string.Empty, string.Empty, true, OnMapFilterChanged));
      _selectedMapFilter = _mapFilters.FirstOrDefault();
    }

    ~NewPageWizardViewModel()
    {
      ProjectItemsChangedEvent.Unsubscribe(OnProjectItemsChanged);
      BookmarksChangedEvents.Unsubscribe(OnBookmarksChanged);

      MapPropertyChangedEvent.Unsubscribe(MapPropertiesChanged);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      MapClosedEvent.Unsubscribe(OnMapClosed);
    }

    /// <summary>
    /// Only map items matter; any other project item leaves the gallery as it is.
    /// </summary>
    private void OnProjectItemsChanged(ProjectItemsChangedEventArgs e)
    {
      if (e.ProjectItem is not MapProjectItem)
        return;

      // Marking stale comes before the visibility check, so a hidden wizard still refills on its
      // next Initialize call.
      IsInitialized = false;

      // A running fill is not interrupted; because IsInitialized is now false, the next Initialize
      // call will fill again.
      if (IsLoadingMaps || !IsVisible)
        return;

      DelayFillMapGallery();
    }

    /// <summary>
    /// Only renames change what the gallery shows, because items are matched and headed by map
    /// name.
    /// </summary>
    private void MapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
    {
      if (!eventArgs.EventHints.Contains(MapEventHint.Rename))
        return;

      IsInitialized = false;

      if (IsLoadingMaps || !IsVisible)
        return;

      DelayFillMapGallery();
    }

    /// <summary>
    /// Bookmark additions and removals change the bookmark cells; other bookmark events are
    /// ignored.
    /// </summary>
    private void OnBookmarksChanged(BookmarkEventArgs obj)
    {
      if (obj.Event != BookmarkEvent.AddBookmark &&
          obj.Event != BookmarkEvent.RemoveBookmark)
        return;

      IsInitialized = false;

      if (IsLoadingMaps || !IsVisible)
        return;

      DelayFillMapGallery();
    }

    /// <summary>
    /// The active view decides what the gallery shows, so any change marks it stale.
    /// </summary>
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

    /// <summary>
    /// Raises change notifications for every page-type dependent property at once, because
    /// switching type or refilling the gallery can change all of them.
    /// </summary>
    protected void UpdatePageProperties()
    {
      NotifyPropertyChanged("SelectedPageType");
      NotifyPropertyChanged("Page");

      NotifyPropertyChanged("IsImagePage");
      NotifyPropertyChanged("IsVideoPage");
      NotifyPropertyChanged("IsMediaPage");
      NotifyPropertyChanged("IsBlankPage");
      NotifyPropertyChanged("IsMapPage");
      NotifyPropertyChanged("CanInsert");
      NotifyPropertyChanged("SelectedMapItem");
      NotifyPropertyChanged("PageType");
      NotifyPropertyChanged("MapItems");
    }

    /// <summary>
    /// Reacts only to a filter being turned on by the user; turning one off, or changes made from
    /// code, are ignored.
    /// </summary>
    private void OnMapFilterChanged(PresentationMapFilter filter)
    {
      if (_isInternalMapFilterUpdate || !filter.IsSelected)
        return;

      _isInternalMapFilterUpdate = true;

      // AutoClear resets the flag when the block ends, so the Unselect calls on the other filters
      // do not re-enter this handler.
      using (new AutoClear(() => { _isInternalMapFilterUpdate = false; }))
      {
        SelectedMapFilter = filter;

        foreach (var mf in _mapFilters)
        {
          if (mf != filter)
          {
            mf.Unselect();
          }
        }

        // The fill is started without awaiting it; FillMapGallery guards itself against
        // overlapping with a fill already running.
        Util.NonAwaitCall(() => FillMapGallery(SelectedMapFilter), nameof(OnMapFilterChanged));
      }
    }

    /// <summary>
    /// Initialize or update gallery content
    /// </summary>
    /// <returns></returns>
    public Task Initialize()
    {
      // The Map option is enabled again on every call, even when the gallery is current, so it
      // follows maps added or removed since the last fill.
      IEnumerable<PageTypeOption> maps = PageTypeOptions.Where(item => item.PageType == PresentationPageType.Map);
      if (maps.Any())
      {
        var map = maps.First();
        map.IsEnabled = Project.Current?.GetMaps()?.Any() == true;
      }

      // A gallery still current since its last fill is not rebuilt; callers then get an already
      // completed task.
      if (_isInitialized)
        return Task.CompletedTask;

      return FillMapGallery();
    }

    /// <summary>
    /// Rerverts to default it's own propeties.
    /// </summary>
    public void Reset()
    {
      // Clears each option's own state, the map selection and both file paths; the gallery
      // contents and IsInitialized are left as they are.
      foreach (PageTypeOption pgType in PageTypeOptions)
        pgType.Reset();

      _selectedMapItem = null;
      VideoURI = string.Empty;
      ImageURI = string.Empty;

      UpdatePageProperties();
    }

    public int PageTypeCount { get { return PageTypeOptions.Count; } }

    /// <summary>
    /// Created on first access and kept for the process; the constructor is protected, so code
    /// outside this class and its subclasses uses this property.
    /// </summary>
    public static NewPageWizardViewModel Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new NewPageWizardViewModel();
        }
        return _instance;
      }
    }

    /// <summary>
    /// Initialized when FillMapGallery has been most recently and we haven't marked dirty since.
    /// </summary>
    public bool IsLoadingMaps
    {
      get => _isLoadingMaps;
      set => SetProperty(ref _isLoadingMaps, value);
    }

    public bool IsInitialized
    {
      get => _isInitialized;
      set => SetProperty(ref _isInitialized, value);
    }

    public List<PageTypeOption> PageTypeOptions { get { return _pageTypeOptions; } }

    /// <summary>
    /// Looks up the option by the enum's integer value, falling back to Blank when nothing is
    /// selected; this relies on options being stored in enum order.
    /// </summary>
    public CIMPresentationPage Page { get => PageTypeOptions[(int)(_selectedPageType?.PageType ?? PresentationPageType.Blank)].Page;
    }

    public PageTypeOption SelectedPageType
    {
      get
      {
        // Falls back to the first option, so the Is…Page properties never see null.
        if (_selectedPageType == null)
          _selectedPageType = PageTypeOptions[0];

        return _selectedPageType;
      }
    }

    public ObservableCollectionFast<PresentationMapItem> MapItems => _mapItems;
    public PresentationMapItem SelectedMapItem
    {
      get => _selectedMapItem;
      set
      {
        // CanInsert depends on whether the selected row is content, so it is refreshed on each
        // real change.
        if (SetProperty(ref _selectedMapItem, value))
          NotifyPropertyChanged("CanInsert");
      }
    }

    /// <summary>
    /// Is the gallery visible.
    /// </summary>
    public bool IsVisible
    {
      get => _isVisible;
      set
      {
        _isVisible = value;
        NotifyPropertyChanged("IsVisible");
      }
    }

    /// <summary>
    /// Currently choosing a file, explicitly ask for user to respond
    /// </summary>
    public bool CanClose
    {
      get => _canClose;
      set
      {
        // Raises a notification even when the value did not change, so bindings are refreshed on
        // every assignment.
        if (!SetProperty(ref _canClose, value))
          NotifyPropertyChanged(nameof(CanClose));
      }
    }

    public string ImageURI
    {
      get => _imageURI;
      set
      {
        // Both file paths notify CanInsert because image and video pages need a non-empty path
        // before they can be inserted.
        SetProperty(ref _imageURI, value);
        NotifyPropertyChanged("CanInsert");
      }
    }

    public string VideoURI
    {
      get => _videoURI;
      set
      {
        SetProperty(ref _videoURI, value);
        NotifyPropertyChanged("CanInsert");
      }
    }

    public bool IsImagePage { get { return this.SelectedPageType.PageType == PresentationPageType.Image; } }

    public bool IsVideoPage { get { return this.SelectedPageType.PageType == PresentationPageType.Video; } }

    public bool IsMapPage { get { return this.SelectedPageType.PageType == PresentationPageType.Map; } }

    public bool IsBlankPage { get { return this.SelectedPageType.PageType == PresentationPageType.Blank; } }

    public bool IsMediaPage { get { return IsImagePage || IsVideoPage; } }

    public string PageType { get { return this.SelectedPageType.Name; } }

    public List<TransitionTypeOption> TransitionTypes { get { return TransitionTypeOption.Options; } }

    public List<BlankPageTemplateOption> BlankPageTemplateOptions
    {
      get
      {
        return _blankPageTemplateOptions;
      }
    }

    public BlankPageTemplateOption SelectedBlankPageTemplate
    {
      get
      {
        return _selectedBlankTemplate;
      }
      set
      {
        SetProperty(ref _selectedBlankTemplate, value);
      }
    }

    public bool OnlyShowOpenViews
    {
      get
      {
        return _onlyShowOpenView;
      }
      set
      {
        // A real change refills the gallery with the current filter, since the set of listed maps
        // depends on this flag.
        if (SetProperty(ref _onlyShowOpenView, value))
        {
          Util.NonAwaitCall(() => FillMapGallery(SelectedMapFilter), nameof(OnlyShowOpenViews));
        }
      }
    }

    public ObservableCollectionFast<PresentationMapFilter> MapFilters => _mapFilters;

    public PresentationMapFilter SelectedMapFilter
    {
      get
      {
        return _selectedMapFilter;
      }
      set
      {
        SetProperty(ref _selectedMapFilter, value);
      }
    }

    /// <summary>
    /// Marks the gallery to be shown.
    ///
    /// The ribbon should set it's 'checked' propety when this is called, but there are synchronization complications...
    /// </summary>
    public void Show()
    {
      IsVisible = true;
    }

    #region BrowseFileCmd

    private RelayCommand _browseFileCmd;

    /// <summary>
    /// Command to browse for image or video files.
    /// </summary>
    public ICommand BrowseFileCmd
    {
      get
      {
        // Created once on first access and then reused.
        return _browseFileCmd ?? (_browseFileCmd = new RelayCommand(() => { BrowseFile(); }, true));
      }
    }
    protected void BrowseFile()
    {
      try
      {
        // Kept false while the file dialog is open; the finally block sets it back to true even
        // when no file is chosen and the method returns early.
        CanClose = false;
        var url = string.Empty;
        if (SelectedPageType.PageType == PresentationPageType.Image)
          url = PresentationUtils.GetPictureURL();
        else if (SelectedPageType.PageType == PresentationPageType.Video)
          url = PresentationUtils.GetVideoURL();

        // A cancelled dialog gives an empty string, which leaves the current path as it is.
        if (string.IsNullOrEmpty(url))
          return;

        if (SelectedPageType.PageType == PresentationPageType.Image)
          ImageURI = url;
        else if (SelectedPageType.PageType == PresentationPageType.Video)
          VideoURI = url;
      }
      finally
      {
        CanClose = true;
      }
    }
    #endregion BrowseFileCmd

    #region SelectPageTypeCmd

    private RelayCommand _selectPageTypeCmd;
    /// <summary>
    /// Command to select a specific presentation type (empty, image, video, map).
    /// </summary>
    /// <remarks>
    ///  parameter can be null indicating select the default.
    /// </remarks>
    public ICommand SelectPageTypeCmd
    {
      get
      {
        if (_selectPageTypeCmd == null)
        {
          // The parameter is passed through as is; SelectPageType ignores anything that is not a
          // PresentationPageType, including null.
          _selectPageTypeCmd = new RelayCommand((object pageType) =>
          {
            SelectPageType(pageType);
          }, () => { return CanSelectPageType; }, true, true);
        }
        return _selectPageTypeCmd;
      }
    }
    #endregion SelectPageTypeCmd

    /// <summary>
    /// Used to delay the call until things settle down after a time.
    /// </summary>
    /// <param name="mapFilter"></param>
    protected void DelayFillMapGallery(PresentationMapFilter mapFilter = null)
      => FillMapGalleryDelayInvoker.Invoke(() => Util.NonAwaitCall(() =>
        {
          // The filter is captured when the refill is queued, not when it runs.
          return FillMapGallery(mapFilter);
        }, nameof(DelayFillMapGallery)));

    /// <summary>
    /// Fill out gallery content from the current project, given the type of gallery.
    /// </summary>
    /// <param name="mapFilter">map to restrict the gallery to</param>
    /// <remarks>
    ///  Normally should only need to be called once when two use (empty and map templates), except
    ///  that we also give the user the chance to browse for other image/movie files.
    /// </remarks>
    protected async Task FillMapGallery(PresentationMapFilter mapFilter = null)
    {
      // Returns at once if a fill is already running, so two fills never write to the gallery at
      // the same time.
      if (IsLoadingMaps)
        return;

      try
      {
        IsLoadingMaps = true;
        // Marked current as the fill starts, so an event that marks the gallery stale during the
        // fill keeps its mark. It stays set when the fill throws, so Initialize will not fill
        // again until an event marks the gallery stale.
        IsInitialized = true;

        var mapItems = new List<PresentationMapItem>();
        var mapFilters = new List<PresentationMapFilter>();

        // An "all maps" filter is reused as the first entry and then cleared, so every map is
        // listed.
        if (mapFilter?.IsAllFilter == true)
        {
          mapFilters.Add(mapFilter);
          mapFilter = null;
        }
        else
          mapFilters.Add(new PresentationMapFilter(true, string.Empty, string.Empty, true, OnMapFilterChanged));

        // Open map panes with a non-empty map URI; each gallery group later matches them to a
        // project map by path and name.
        var mapViews = new List<(MapViewInternal view, string name, string mapURI)>();
        foreach (var p in FrameworkApplication.Panes)
        {
          (MapViewInternal view, string name, string mapURI) item = Mapping.PresentationUtils.FromMapPane(p as IMapPane);
          if (!string.IsNullOrEmpty(item.view?.MapURI))
            mapViews.Add(item);
        }

        var mapContainer = Project.Current?.GetMaps()?.ToList();
        if (mapContainer?.Any() == true)
        {
          // With open-views-only on, a filter naming a map that has no open view would leave the
          // gallery empty, so the filter is dropped and all maps with open views are shown.
          if (mapFilter != null && !mapFilter.IsAllFilter)
          {
            for (int i = 0; i < mapContainer.Count; i++)
            {
              var projItem = mapContainer[i];
              var views = mapViews.Where(item => item.view.MapURI == projItem.Path && item.name == projItem.Name); //find matching open views in this map
              if (OnlyShowOpenViews && !views.Any())
              {
                //currently only showing open views and selected filter map doesn't have any
                //show everything
                if (mapFilter.MapPath == projItem.Path &&
                    mapFilter.Name == projItem.Name)
                {
                  mapFilter = null;
                  break;
                }
              }
            }
          }

          //sort maps naturally - "Map2" comes before "Map11"
          mapContainer = PresentationUtils.NaturalSort(mapContainer, mpi => mpi.Name);

          // Every group is padded to a multiple of this count. For example, a non-first map with
          // two views and one bookmark adds 3 separators, 3 subheadings, 1 heading and 3 content
          // cells, 10 in all, so 2 placeholders bring it to 12.
          int itemsPerRow = 3;
          bool isFirstMap = true;

          for (int i = 0; i < mapContainer?.Count; i++)
          {
            // Counted from before the separator, so padding accounts for every cell this map adds,
            // separators and headings included.
            var mapViewItemsOffset = mapItems.Count; //our starting point
            var projItem = mapContainer[i];
            var views = mapViews.Where(item => item.view.MapURI == projItem.Path && item.name == projItem.Name); //find matching open views in this map
            if (OnlyShowOpenViews && !views.Any())
              continue;//currently only showing open views and this map doesn't have any

            PresentationMapFilter filter = null;
            var isUnique = false;
            // isUnique is true when a specific map is filtered and this map is not it; such a map
            // still gets a filter entry, but adds no gallery cells.
            if (mapFilter != null && !mapFilter.IsAllFilter)
            {
              //we are looking for a specific map by MapPath and Name
              isUnique = mapFilter.MapPath != projItem.Path || mapFilter.Name != projItem.Name;
              if (!isUnique)
                filter = mapFilter;
            }

            // Maps that are not the filtered one get a new, unselected filter entry, so the user
            // can switch to them later.
            if (filter == null)
              filter = new PresentationMapFilter(false, projItem.Name, projItem.Path, false, OnMapFilterChanged);

            mapFilters.Add(filter);

            if (!isUnique)
            {
              //we group each map
              //  Heading - Name of map
              //  Columns - Active | Map Bookmarks | Views
              //  Content that may/maynot align to columns
              //  Separator after each group except the last

              if (!isFirstMap)
              {
                //separator
                for (int j = 0; j < itemsPerRow; j++)
                  mapItems.Add(new PresentationMapItem(projItem, PresentationMapItemType.Separator));
              }
              isFirstMap = false;

              //column headers "Active | Bookmark | Views"
              for (int j = 0; j < itemsPerRow; j++)
                mapItems.Add(new PresentationMapItem(projItem, j == 0 ? PresentationMapItemType.SubHeadingActiveView : PresentationMapItemType.SubHeadingBookmark));

              //heading for the group
              mapItems.Add(new PresentationMapItem(projItem, null, null));

              //content for group - 3 columns
              //map views go here
              foreach (var viewItem in views)
              {
                PresentationMapItem vitem = new PresentationMapItem(projItem, viewItem.view, viewItem.mapURI);
                mapItems.Add(vitem);
              }

              //map bookmarks go here
              foreach (var bm in await Mapping.PresentationUtils.GetBookmarks(projItem.Path))
              {
                var vitem = new PresentationMapItem(bm);
                mapItems.Add(vitem);
              }

              //Fill out the remaining columns with placeholders
              //Have to account for all content being added to the mapItems
              int rem = (mapItems.Count - mapViewItemsOffset);
              // With three columns, one heading plus a number of content cells that is one short
              // of a multiple of three needs no padding; any other count gets one or two
              // placeholders.
              while (rem % itemsPerRow != 0)
              {
                //there are other maps and we are not at the end of a row
                mapItems.Add(new PresentationMapItem(projItem, PresentationMapItemType.Placeholder));
                rem = (mapItems.Count - mapViewItemsOffset);
              }
            }
          }
        }
        else
          mapFilter = null;//no maps in project - disregard any filter

        // Gallery and filter collections are bound to the view, so they are replaced on the UI
        // thread after the lists are built.
        await Mapping.Utilities.StartOnUIThread(() =>
        {
          // The old selection may point at a row that is being removed, so it is cleared;
          // UpdatePageProperties then reports the change.
          _selectedMapItem = null;

          _mapItems.Clear();
          _mapItems.AddRange(mapItems);

          // Without maps no map page can be inserted, so the wizard switches to Blank, which also
          // raises the page-property notifications.
          if (Project.Current?.GetMaps()?.Any() != true)//no maps
            SelectPageType(PresentationPageType.Blank);
          else
            UpdatePageProperties();

          _isInternalMapFilterUpdate = true;
          using (new AutoClear(() => { _isInternalMapFilterUpdate = false; }))
          {
            _mapFilters.Clear();
            _mapFilters.AddRange(mapFilters);

            // The filter used for this fill stays selected only if it made it into the new list;
            // otherwise the "all maps" entry is selected.
            SelectedMapFilter = (mapFilter == null || !mapFilters.Contains(mapFilter))
              ? _mapFilters.First()
              : mapFilter;

            // The "all maps" entry was created selected, so it is turned off when another filter
            // is now the selected one.
            if (SelectedMapFilter != _mapFilters.First())
              _mapFilters.First().Unselect();
          }
        }, DispatcherPriority.Normal, true);
      }
      finally
      {
        // Runs even when the fill throws, so later fills are not blocked, and CanInsert is
        // refreshed against the new rows.
        IsLoadingMaps = false;
        NotifyPropertyChanged(nameof(CanInsert));
      }
    }

    /// <summary>
    /// Called when choosing a new page template, which will change content below.
    /// </summary>
    /// <param name="obj">Desired template</param>
    public void SelectPageType(object obj)
    {
      PresentationPageType pageType;
      // Anything other than a PresentationPageType, null included, is ignored and leaves the
      // selection unchanged.
      if (obj is PresentationPageType)
        pageType = (PresentationPageType)obj;
      else
        return;

      foreach (var type in Enum.GetValues(typeof(PresentationPageType)))
      {
        if ((PresentationPageType)type == pageType)
          _selectedPageType = PageTypeOptions[(int)type];
      }

      // Exactly one option ends up selected: the one for the requested type.
      this.PageTypeOptions.ForEach(item =>
      {
        item.IsSelected = item.PageType == pageType;
      });

      // A map page in a project with no maps starts a gallery refill, which then switches the page
      // type to Blank; in every other case only notifications are raised.
      if (IsMapPage && Project.Current?.GetMaps()?.Any() != true)
        Util.NonAwaitCall(() => FillMapGallery(), nameof(SelectPageType)); // fill out the list of maps which is suppressed
      else
        UpdatePageProperties();
    }

    protected bool CanSelectPageType
    {
      get { return true; }
    }

    /// <summary>
    /// Command to add a new page.
    /// </summary>
    public ICommand InsertCmd
    {
      get
      {
        if (_insertCmd == null)
        {
          _insertCmd = new RelayCommand(() =>
          {
            Insert();
          }, () => { return CanInsert; }, true, true);
        }
        return _insertCmd;
      }
    }
    #region Insert Command
    private RelayCommand _insertCmd;

    /// <summary>
    /// Is a page within the presentation currently being added.
    /// </summary>
    protected bool IsInserting
    {
      get => _isInserting;
      set
      {
        if (SetProperty(ref _isInserting, value))
          NotifyPropertyChanged(nameof(CanInsert));
      }

    }
    /// <summary>
    /// async void: the command does not await it, so every failure inside the queued work is caught
    /// and logged below rather than thrown to the caller.
    /// </summary>
    protected async void Insert()
    {
      // The check and the set both happen on the calling thread before any await, so a second
      // click while inserting does nothing.
      if (IsInserting)
        return;

      IsInserting = true;

      var activeVM = PresentationsModule.ActiveVM;
      var presentationURI = activeVM?.Presentation?.URI;
      var mapURI = activeVM?.PageGraphicsMap?.URI;

      // Needs an active presentation view model with an operation manager, a presentation URI and
      // a page graphics map URI; if any is missing, the call ends and IsInserting is cleared.
      if (activeVM?.OperationManager == null || string.IsNullOrEmpty(presentationURI) || string.IsNullOrEmpty(mapURI))
      {
        IsInserting = false;
        return;
      }

      // Take a snapshot of state while still on the UI thread
      var pageType = _selectedPageType.PageType;
      var mapItem = SelectedMapItem;
      if (pageType == PresentationPageType.Map)
      {
        // Headings, separators and placeholders are not content; a map page can only be built from
        // a content row.
        if (SelectedMapItem?.IsContent != true)
        {
          IsInserting = false;
          return;
        }
      }

      //Progress state setup
      ProgressorSource progSource = new ProgressorSource(PresentationRes.CreatingPage);
      var progressor = progSource.Progressor;

      // Snapshot user-chosen URIs while still on the UI thread
      var imageURI = ImageURI;
      var videoURI = VideoURI;

      // Action run after pages are inserted (e.g. setting text elements on blank pages)
      Action<string[]> onPagesInserted = null;
      // Only blank pages get a follow-up action; it is built from the chosen template and falls
      // back to the plain Blank template when none is chosen.
      if (pageType == PresentationPageType.Blank)
      {
        var templateType = BlankPageTemplateType.Blank;
        if (SelectedBlankPageTemplate != null)
          templateType = SelectedBlankPageTemplate.TemplateType;

        onPagesInserted = PresentationUtils.SetBlankPageTemplateAction(templateType);
      }

      try
      {
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
        {
          CIMPresentationPage page = null;
          // Enum value 0 is handled as the map page and built from the snapshotted map item.
          if (pageType == 0)
          {
            page = PresentationUtils.CreateMapPage(activeVM.Presentation, mapItem);
          }
          else if (pageType == PresentationPageType.Image)
          {
            // The page is made from a compressed copy; if compression gives no path or the file
            // does not exist, nothing is inserted.
            var (compressedURI, success) = await PresentationUtils.CompressImage(imageURI);
            if (string.IsNullOrEmpty(compressedURI) || !System.IO.File.Exists(compressedURI))
              return;

            // SourceURL keeps the user's original path, because initializers run in order; the
            // local is then reassigned to the compressed copy, which ImageURI points to.
            page = new CIMImagePresentationPage()
            {
              SourceURL = imageURI,
              ImageURI = imageURI = compressedURI
            };
          }
          else if (pageType == PresentationPageType.Video)
          {
            // The page is made to play the whole video: from 0 up to Double.MaxValue.
            page = new CIMVideoPresentationPage()
            {
              StartTime = 0,
              EndTime = Double.MaxValue,
              VideoSource = new CIMVideoDataConnection() { URI = videoURI }
            };
          }
          else if (pageType == PresentationPageType.Blank)
          {
            page = new CIMPresentationPage();
          }

          // Covers page types that have no branch above, so they insert nothing.
          if (page == null)
            return;

          PresentationsModule.Current.InsertPage(page, onPagesInserted);

          // imageURI now names the compressed copy, so only that temporary file is deleted after
          // the insert, never the user's original.
          if (pageType == PresentationPageType.Image &&
              System.IO.File.Exists(imageURI))
          {
            System.IO.File.Delete(imageURI);
          }
        }, progressor);
      }
      catch (Exception ex)
      {
        Mapping.Utilities.LogError($"Insert new presentation page failed: {ex}");
      }
      finally
      {
        // Clearing the flag also refreshes CanInsert through its setter, so the insert command
        // becomes available again.
        IsInserting = false;
      }
      // The progressor source is disposed after the queued work has finished, whether or not it
      // failed.
      progSource.Dispose();
    }

    public bool CanInsert
    {
      get
      {
        // Nothing can be inserted while an insert is running, whatever the page type.
        if (IsInserting)
          return false;

        if (IsBlankPage)
          return true;
        else if (IsImagePage)
          return !string.IsNullOrEmpty(ImageURI);
        else if (IsVideoPage)
          return !string.IsNullOrEmpty(VideoURI);
        else if (IsMapPage)
        {
          // A map page needs a gallery with rows and a selected row that is content; an empty
          // gallery gives false.
          if (_mapItems.Any())
            return SelectedMapItem?.IsContent == true;
          else
            return false; //should not get here as we select a blank page if we have no maps to select
        }
        return false;
      }
    }
    #endregion
  }
}
