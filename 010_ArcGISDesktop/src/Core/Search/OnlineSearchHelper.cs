/*
 * Holds the search-filter state for an ArcGIS Online or Portal source and turns it into query text
 * for portal searches. Each Current...Filter setter swaps that filter's entry in FilterTags and,
 * when given a non-null value, starts a search on the owning window. GetExtraQuery,
 * GetLivingAtlasQuery and GetCurrentType later read those current filters to build search clauses
 * and URL parameters. Filter lists come from named XML resources via LoadXML, custom categories
 * from an online category schema, and Living Atlas categories and regions from the Living Atlas
 * manager, each filled once. Sort, folder and group settings are also kept here for the searches
 * to read.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Windows.Data;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.IO;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Core.Search
{
	/// <summary>
	/// OnlineSearchHelper is used when in AGOL/Portal
	/// </summary>
	internal class OnlineSearchHelper : SearchHelperBase
  {
    private ObservableCollection<FilterItem> _livingAtlasItems = new ObservableCollection<FilterItem>();
    private ObservableCollection<FilterItem> _customCategories = new ObservableCollection<FilterItem>();
    private ObservableCollection<FilterItem> _regions = new ObservableCollection<FilterItem>();
    private ObservableCollection<FilterItem> _portalTypesFilterItems = new ObservableCollection<FilterItem>();
		private FilterItem _currentSharingFilter;
    private FilterItem _currentStatusFilter;
    private FilterItem _currentRegionFilter;
    private FilterItem _currentLivingAtlasFilter;
    private FilterItem _currentCustomCategoryFilter;
    /// <summary>
    /// Lock for _customCategories, registered with WPF so bound views can read the collection while
    /// other threads write it, provided every writer takes this same lock.
    /// </summary>
    private object _customCategoriesLock = new object();

		public OnlineSearchHelper(IProjectWindowInternal window) : base(window)
		{
			// With synchronization enabled, WPF takes _customCategoriesLock before it reads the
			// collection, so changes made off the UI thread do not break bound views.
			BindingOperations.EnableCollectionSynchronization(_customCategories, _customCategoriesLock);
		}		

		/// <summary>
		/// The filters to use for filtering by content type/from portal or AGOL
		/// This seems to have type information and translated descriptions.
		/// </summary>
		public ObservableCollection<FilterItem> PortalTypesFilterItems
    {
      get { return _portalTypesFilterItems; }
			// SetProperty raises change notification under the given name, so a whole new list
			// assigned by LoadFilters or RefreshTypeFilter reaches the bindings.
			set { SetProperty(ref _portalTypesFilterItems, value, "PortalTypesFilterItems"); }
		}

		/// <summary>
		/// These auto-properties raise no change notification of their own; LoadFilters assigns
		/// them after it reloads the resources.
		/// </summary>
		public ObservableCollection<FilterItem> SharingFilterItems { get; set; }
    public ObservableCollection<FilterItem> StatusFilterItems { get; set; }
    public ObservableCollection<FilterItem> LivingAtlasCategories => _livingAtlasItems;
    public ObservableCollection<FilterItem> CustomCategories => _customCategories;
    public ObservableCollection<FilterItem> Regions => _regions;

    /// <summary>
    /// Label strings paired with each chosen filter in FilterTags; the Living Atlas and custom
    /// category tags use the same resource string.
    /// </summary>
    public string SharingTagName => Resources.TagsShared;
    public string StatusTagName => Resources.TagsStatus;
    public string LivingAtlasTagName => Resources.TagsCategory;
    public string CustomCategoryTagName => Resources.TagsCategory;

    #region time

    /// <summary>
    /// Builds a range clause on the modified field from two millisecond values; for example 1000
    /// and 2000 give " modified:[1000 TO 2000]". The leading space lets the clause be appended
    /// straight after other query fragments.
    /// </summary>
    protected override string GetFormattedModifiedDateString(long time1Unix, long time2Unix)
    {
      return String.Format(" modified:[{0} TO {1}]", time1Unix.ToString(), time2Unix.ToString());

    }
    /// <summary>
    /// The cast applies to TotalSeconds before the multiplication, so the result is whole seconds
    /// times 1000; a time 1.5 seconds after the Unix epoch gives 1000. The DateTime Kind is not
    /// taken into account.
    /// </summary>
    protected override long UnixTime(DateTime time)
    {
      return (long)(time - new DateTime(1970, 1, 1)).TotalSeconds * 1000;
    }

    #endregion

    #region filters

		/// <summary>
		/// Setter pattern shared by all the Current...Filter properties: remove the old value's
		/// tag, store the new value, then add a tag and search only when the new value is non-null.
		/// Assigning null clears the tag without starting a search, and ClearFilters relies on
		/// this.
		/// </summary>
		public FilterItem CurrentSharingFilter
    {
      get { return _currentSharingFilter; }
      set
      {
        if (_currentSharingFilter != null)
        {
          // The tag is found by comparing Item1 with ==; if no tag matches, FirstOrDefault yields
          // null and that null goes to RemoveTag.
          var tag = FilterTags.FirstOrDefault(x => x.Item1 == _currentSharingFilter);
          RemoveTag(tag);
        }
        SetProperty(ref _currentSharingFilter, value, () => CurrentSharingFilter);
        if (value != null)
        {
          AddTag(new Tuple<FilterItem, string>(value, SharingTagName));
          // A search starts on every non-null assignment, so setting several filters one after
          // another runs one search per filter.
          _window.Search();
        }
      }
    }

		/// <summary>
		/// Same tag-swap-then-search pattern as CurrentSharingFilter; GetStatusFilter turns the
		/// stored value into a contentstatus clause.
		/// </summary>
		public FilterItem CurrentStatusFilter
    {
      get { return _currentStatusFilter; }
      set
      {
        if (_currentStatusFilter != null)
        {
          var tag = FilterTags.FirstOrDefault(x => x.Item1 == _currentStatusFilter);
          RemoveTag(tag);
        }
        SetProperty(ref _currentStatusFilter, value, () => CurrentStatusFilter);
        if (value != null)
        {
          AddTag(new Tuple<FilterItem, string>(value, StatusTagName));
          _window.Search();
        }
			}
		}

		/// <summary>
		/// Selected category of content
		/// </summary>
		public string CurrentCategory
    {
			get
			{
				// The selected custom category path is wrapped as a one-element JSON array; a
				// FullName of "/Topics/Water" becomes ["/Topics/Water"]. A null or empty path is
				// returned as it is, without serialization.
				string category = CurrentCategoryFilter?.FullName;
				if (!string.IsNullOrEmpty(category))
				{
					category = System.Text.Json.JsonSerializer.Serialize<string[]>(new string[] { category });
				}
				return category;
			}
		}

		/// <summary>
		/// Same pattern, labelled with RegionTagName; the chosen item's Model is read by
		/// GetLivingAtlasQuery.
		/// </summary>
		public FilterItem CurrentRegionFilter
    {
      get { return _currentRegionFilter; }
      set
      {
        if (_currentRegionFilter != null)
        {
          var tag = FilterTags.FirstOrDefault(x => x.Item1 == _currentRegionFilter);
          RemoveTag(tag);
        }
        SetProperty(ref _currentRegionFilter, value, () => CurrentRegionFilter);
        if (value != null)
        {
          AddTag(new Tuple<FilterItem, string>(value, RegionTagName));
          _window.Search();
        }
      }
    }

		/// <summary>
		/// Same pattern; the item's LivingAtlasCategory supplies the TagsQuery that
		/// GetLivingAtlasQuery appends.
		/// </summary>
		public FilterItem CurrentLivingAtlasFilter
    {
      get { return _currentLivingAtlasFilter; }
      set
      {
        if (_currentLivingAtlasFilter != null)
        {
          var tag = FilterTags.FirstOrDefault(x => x.Item1 == _currentLivingAtlasFilter);
          RemoveTag(tag);
        }
        SetProperty(ref _currentLivingAtlasFilter, value, () => CurrentLivingAtlasFilter);
        if (value != null)
        {
          AddTag(new Tuple<FilterItem, string>(value, LivingAtlasTagName));
          _window.Search();
        }
      }
    }

		/// <summary>
		/// Only the IsChecked flags are cleared here; the Current...Filter properties are not
		/// assigned, and base.ClearAllFilters runs after the UI-thread work is handed to
		/// StartOnUIThread.
		/// </summary>
		public override void ClearAllFilters()
		{
			// We need to do this without triggering searches
			CoreModule.StartOnUIThread(() =>
			{
				// SkipUpdate stays true only while the flags are cleared and is reset at the end
				// of the same block.
				SkipUpdate = true;
				if (CurrentSharingFilter != null)
				{
					CurrentSharingFilter.IsChecked = false;
				}
				if (CurrentCategoryFilter != null)
				{
					CurrentCategoryFilter.IsChecked = false;
				}
				if (CurrentLivingAtlasFilter != null)
				{
					CurrentLivingAtlasFilter.IsChecked = false;
				}
				if (CurrentSharingFilter != null)
				{
					CurrentSharingFilter.IsChecked = false;
				}
				if (CurrentStatusFilter != null)
				{
					CurrentStatusFilter.IsChecked = false;
				}
				if (CurrentRegionFilter != null)
				{
					CurrentRegionFilter.IsChecked = false;
				}
				SkipUpdate = false;
			});
			base.ClearAllFilters();
		}

		/// <summary>
		/// Backs the custom category selection; its FullName is what CurrentCategory serializes.
		/// </summary>
		public FilterItem CurrentCategoryFilter
    {
      get { return _currentCustomCategoryFilter; }
      set
      {
        if (_currentCustomCategoryFilter != null)
        {
          var tag = FilterTags.FirstOrDefault(x => x.Item1 == _currentCustomCategoryFilter);
          RemoveTag(tag);
        }
        SetProperty(ref _currentCustomCategoryFilter, value, () => CurrentCategoryFilter);
        if (value != null)
        {
          AddTag(new Tuple<FilterItem, string>(value, CustomCategoryTagName));
          _window.Search();
        }
      }
    }
    #endregion

    /// <summary>
    /// The base filters load first; the type list then depends on the active portal (see
    /// LoadTypes), while sharing and status come from fixed resource names.
    /// </summary>
    protected override void LoadFilters()
    {
      base.LoadFilters();
      PortalTypesFilterItems = LoadTypes();
      SharingFilterItems = LoadSharing();
			StatusFilterItems = LoadStatus();
    }

    /// <summary>
    /// Assigning null through the setters removes each filter's tag and, because the setters search
    /// only on non-null values, starts no searches.
    /// </summary>
    public override void ClearFilters()
    {
      CurrentCategoryFilter = null;
      CurrentLivingAtlasFilter = null;
			CurrentSharingFilter = null;
			CurrentStatusFilter = null;

			base.ClearFilters();
    }

    /// <summary>
    /// True when the base reports filters or any one of these four current filters is set.
    /// </summary>
    public override bool HasFilters
    {
      get
      {
        bool hasFilters = base.HasFilters;
        hasFilters |= CurrentCategoryFilter != null;
        hasFilters |= CurrentLivingAtlasFilter != null;
        hasFilters |= CurrentSharingFilter != null;
        hasFilters |= CurrentStatusFilter != null;
        return hasFilters;
      }
    }

    /// <summary>
    /// Depth-first walk of a schema category. A top-level category's own title only prefixes the
    /// path and is never added as an item. For example, top-level "Topics" with child "Water" and
    /// grandchild "Rivers" adds "Water" to the collection with FullName "/Topics/Water", and adds
    /// "Rivers" to Water's Children with FullName "/Topics/Water/Rivers". A null Categories list
    /// ends the recursion.
    /// </summary>
    private void AddCategory(ObservableCollection<FilterItem> collection, CoreModule.OnlineCategory category, FilterItem parentFilterItem)
    {
      if (category.Categories == null)
      {
        return;
      }
      foreach (var child in category.Categories)
      {
        var filter = new FilterItem(child.Title);
        string fullname = String.Empty;
        if (parentFilterItem != null)
        {
          fullname = parentFilterItem.FullName + "/" + child.Title;
        }
        else
        {
          fullname = "/" + category.Title + "/" + child.Title;
        }
        filter.FullName = fullname;
        if (parentFilterItem == null)
        {
          collection.Add(filter);
        }
        else
        {
          parentFilterItem.Children.Add(filter);
        }
        this.AddCategory(collection, child, filter);
      }
    }

    /// <summary>
    /// The new tree is built in a local collection and only swapped in under the lock, so no reader
    /// sees it half built. Null categories or a null schema give an empty collection and
    /// HasCategories false.
    /// </summary>
    internal void LoadCategories(CoreModule.OnlineCategories categories)
    {
      var customCategories = new ObservableCollection<FilterItem>();
      if (categories != null && categories.CategorySchema != null)
      {
        foreach (var category in categories.CategorySchema)
        {
          this.AddCategory(customCategories, category, null);
        }
      }
      // The field is replaced rather than cleared and refilled, which is why CustomCategories
      // notification is raised afterwards so bindings read the new instance.
      lock (_customCategoriesLock)
      {
        _customCategories = customCategories;
      }
      if (_customCategories.Count > 0)
      {
        HasCategories = true;
      }
      else
      {
        HasCategories = false;
      }
      NotifyPropertyChanged(() => HasCategories);
			NotifyPropertyChanged(() => CustomCategories);
		}

    /// <summary>
    /// Raises no notification itself; LoadCategories raises it after setting the value.
    /// </summary>
    public bool HasCategories { get; set; }

    /// <summary>
    /// Clears the check state of the sharing, date-created and date-modified filters; the
    /// Current... properties themselves are not assigned here.
    /// </summary>
    internal void SwitchToLivingAtlas()
    {
      if (CurrentSharingFilter != null)
      {
        CurrentSharingFilter.IsChecked = false;
      }
      if (CurrentDateCreatedFilter != null)
      {
        CurrentDateCreatedFilter.IsChecked = false;
      }
      if (CurrentDateModifiedFilter != null)
      {
        CurrentDateModifiedFilter.IsChecked = false;
      }
    }

    /// <summary>
    /// Only the Living Atlas filter's check state is cleared; the region filter is left as it is.
    /// </summary>
    internal void SwitchAwayFromLivingAtlas()
    {
      if (CurrentLivingAtlasFilter != null)
      {
        CurrentLivingAtlasFilter.IsChecked = false;
      }
    }

		#region Types		

		/// <summary>
		/// Picks the resource by the active portal item: an Enterprise portal gets
		/// "portalTypesFilterEnterprise", any other active item gets the AGOL list, and no
		/// PortalManager or no active item gets "portalTypesFilter".
		/// </summary>
		protected override ObservableCollection<FilterItem> LoadTypes()
    {
      if (PortalManager.Current?.ActivePortalItem != null)
      {
        if (PortalManager.Current.ActivePortalItem.IsPortal)
        {
          return LoadXML("portalTypesFilterEnterprise");
        }
        else
        {
          return LoadXML("portalTypesFilterAGOL");
        }
      }
      return LoadXML("portalTypesFilter");
		}

		/// <summary>
		/// Sharing and status lists come from fixed resource names, whatever the active portal.
		/// </summary>
		private ObservableCollection<FilterItem> LoadSharing()
		{
			return LoadXML("portalSharingFilter");
		}

		private ObservableCollection<FilterItem> LoadStatus()
    {
			return LoadXML("portalStatusFilter");
		}
		#endregion

		/// <summary>
		/// Set by FillLivingAtlasTypes after its first fill; later calls return early while it is
		/// true.
		/// </summary>
		internal bool IsLivingAtlasFilled { get; set; }

    /// <summary>
    /// Living Atlas have categories which are hard coded.  Retrieve them once, so we can show them to the user.
    /// </summary>
    internal void FillLivingAtlasTypes()
    {
      if (IsLivingAtlasFilled)
      {
        return;
      }

      // Only two levels are built, each category and its direct children; deeper descendants are
      // not walked. Each item keeps its category object for query building.
      foreach (var category in CoreModule.InternalCoreModule.GetLivingAtlasManager().LivingAtlasCategoryList)
      {
        var filter = new FilterItem(category.Label);
        filter.LivingAtlasCategory = category;
        foreach (var subcategory in category.Children)
        {
          var subFilter = new FilterItem(subcategory.Label);
          subFilter.LivingAtlasCategory = subcategory;
          filter.Children.Add(subFilter);
        }
        _livingAtlasItems.Add(filter);
      }

      // The flag is set only after the loop has completed.
      IsLivingAtlasFilled = true;
    }

    /// <summary>
    /// Living Atlas have regions, which are hard coded.  Retrieve them once.
    /// </summary>
    internal void FillLivingAtlasRegions()
    {
      // The guard is the item count, not a flag, so if the manager returns null or no regions,
      // later calls try again.
      if (_regions.Count > 0)
      {
        return;
      }
      var regions = CoreModule.InternalCoreModule.GetLivingAtlasManager().Regions;
      if (regions != null)
      {
        foreach (var region in regions)
        {
          FilterItem filter = new FilterItem(region.LocalizedName);
          // Model keeps the region object; GetLivingAtlasQuery reads its Region value when
          // building the URL parameter.
          filter.Model = region;
          _regions.Add(filter);
        }
      }
    }

    internal bool UseGroups { get; set; } = false;

    /// <summary>The field and direction the portal's results are sorted by (read by the portal places' searches).</summary>
    internal SortFieldOptions SortBy { get; set; } = SortFieldOptions.relevance;
    /// <summary>
    /// Defaults to alphabetical sorting until it is changed.
    /// </summary>
    internal bool SortAlphabetically { get; set; } = true;

    /// <summary>Set once the user first chose a sort.</summary>
    internal bool IsInitialized { get; set; }

    // This is atypical - most online properties are not mutable
    private bool _useFolders = true;
    /// <summary>
    /// Every assignment starts a search, even when the value does not change.
    /// </summary>
    internal bool UseFolders
    {
      get
      {
        return _useFolders;
      }
      set
      {
        _useFolders = value;
        _window.Search();
      }
    }

    /// <summary>
    /// Joins the fragments in a fixed order: type, created date, modified date, sharing, status,
    /// tags. Each fragment is empty or starts with a space, so they join as space-separated terms;
    /// for example type "pdf" with sharing "public" yields the PDF type clause followed by "
    /// (access:public)". As a side effect ItemType is updated to the current type clause.
    /// </summary>
    internal string GetExtraQuery()
    {
      string result = string.Empty;

      ItemType = GetCurrentType();
      if (!string.IsNullOrEmpty(ItemType))
      {
        result += ItemType;
      }
      result += DateCreatedQuery;
      result += DateModifiedQuery;

      string type = GetSharingType();
      result += type;

      string status = GetStatusFilter();
      result += status;

      string tags = GetTags();
      result += tags;

      return result;
    }

    /// <summary>
    /// Always asks the base overload for the bounding box with its flag set to true.
    /// </summary>
    internal string GetBBox()
    {
      return GetBBox(true);
    }

    /// <summary>
    /// Produces URL parameter text rather than search terms: the category's TagsQuery followed, if
    /// a region is chosen, by "&amp;categories=/Region/" plus its Region value, e.g. Region "World"
    /// gives "&amp;categories=/Region/World". The region part is added only when Model is a
    /// LivingAtlasRegion.
    /// </summary>
    internal string GetLivingAtlasQuery()
    {
      string query = "";
      if (CurrentLivingAtlasFilter != null)
      {
        var livingAtlas = CurrentLivingAtlasFilter.LivingAtlasCategory;
        query += livingAtlas.TagsQuery;
      }
      if (CurrentRegionFilter != null)
      {
        if (CurrentRegionFilter.Model is CoreModule.LivingAtlasRegion region)
        {
          query += "&categories=/Region/" + region.Region;
        }
      }
      return query;
    }

    private string GetStatusFilter()
    {
      if (CurrentStatusFilter == null)
      {
        return String.Empty;
      }

      // Works out whether the active portal is an Enterprise portal, because the authoritative
      // clause differs between the two.
      SignOn signon = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
      string portal = SignOn.GetActivePortal();
      bool isPortal = false;
      if (signon.IsPortal(portal))
      {
        isPortal = true;
      }


      // Status types other than "authoritative" and "deprecated" give an empty string.
      switch (CurrentStatusFilter.Type as string)
      {
        case "authoritative":
          if (isPortal) // AGOL doesn't support this, but does support deprecated
          {
						return " contentstatus:org_authoritative";
					}
          try
          {
            // Reads the signed-in user's organization id from the portals/self response so
            // authoritative content from the user's own organization can be included alongside
            // public authoritative content. If the id is null or empty, only the public clause is
            // used.
            string orgid = JsonConvert.DeserializeObject<CoreModule.OnlinePortalResponse>(CoreModule.AGOBrowseService.GetPortalsSelf())?.User?.OrgID;
            if (String.IsNullOrEmpty(orgid))
            {
              return $"(contentstatus:public_authoritative)";
            }
						return $" ((contentstatus:org_authoritative orgid:{orgid}) OR contentstatus:public_authoritative)";
					}
					catch
					{
						// Without the org id only public_authoritative can be searched.
						return " (contentstatus:public_authoritative)";
					}
          // Any failure in the portal lookup falls back to public_authoritative, so the status
          // filter is not dropped.
          break;
        case "deprecated":
          return " contentstatus:deprecated";
			}
      return String.Empty;
    }

    /// <summary>
    /// Maps the chosen sharing type to an access clause; an unrecognized type adds nothing to the
    /// query.
    /// </summary>
    private string GetSharingType()
    {
      if (CurrentSharingFilter == null)
      {
        return String.Empty;
      }
      switch (CurrentSharingFilter.Type as string)
      {
        case "owner": // My Content
          return " (access:private OR access:shared)";
        case "sharedgroups": // Shared with my groups (includes everyone)
          return " (access:shared)";
        case "notsharedgroups": // Everyone except my groups
          return " (access:private)";
        case "organization": // Organization
          return " (access:org) ";
        case "public": // Public
          return " (access:public)";
      }
      return String.Empty;
    }

    private string GetTags()
    {
      // Each selected tag adds one term; selected "roads" and "rivers" give " tags:roads
      // tags:rivers". With nothing selected the result is an empty string.
      return SelectedTagFilterItems.Aggregate(string.Empty, (result, vmb) => result += " tags:" + vmb.Name);
    }

    #region Detail panel tags filter
    /// <summary>
    /// If FetchTags is true, the currently selected item get its tags refreshed (that's all in the EditTags dialog).
    /// </summary>
    internal bool FetchTags { get; set; }

    /// <summary>
    /// Refreshes only an online item whose tags have not been loaded yet. FetchTags is true only
    /// for the duration of the awaited refresh, so the refresh code can tell that tags are wanted.
    /// </summary>
    internal async Task GetTags(ItemBaseVM currentRoot)
    {
      if (currentRoot?.GraphItem?.CacheItem is IOnlineItem2 && (currentRoot.GraphItem.CacheItem as IOnlineItem2).OnlineTags == null) // If we clicked on a portal item, refresh it to get its tags
      {
        FetchTags = true;
        await currentRoot.RefreshAsync();
        FetchTags = false;
      }
    }

    /// <summary>
    /// Runs under the tag list lock so readers never see the list between the clear and the refill.
    /// A null item or null tag set leaves the list empty.
    /// </summary>
    internal void UpdateTags(IOnlineItem2 item)
    {
      lock (_tagFilterItemsLock)
      {
        TagFilterItems.Clear();

        // Update the checkable taggable items.  Vm will refresh itself.
        if (item == null || item.OnlineTags == null)
        {
          return;
        }
        foreach (var tag in item.OnlineTags)
        {
          FilterItem filter = new FilterItem(tag.Value);
          TagFilterItems.Add(filter);
        }
      }
    }

    /// <summary>
    /// False for old portals and for view models without a graph item. A search result item defers
    /// to its parent, and the recursion ends in false when the parent is not an ItemBaseVM. Online
    /// items and portal folders, including empty ones, show tags.
    /// </summary>
    internal bool AreTagsVisible(ItemBaseVM currentRootVM)
    {
      bool result = false;
      if (!CoreModule.IsPortalOld() && currentRootVM != null && currentRootVM.GraphItem != null) // does this item select any server tags
      {
        if (currentRootVM is SearchResultItemVM) // e.g. we've just selected a portal group, but we've conducted a search, so obscure the tags list.
        {
          return AreTagsVisible(currentRootVM.Parent as ItemBaseVM);
        }
        if (currentRootVM.GraphItem.CacheItem is IOnlineItem2 || currentRootVM.ItemTypeID == "portal_folder") // empty folder here
        {
          result = true;
        }
      }
      return result;
    }
    #endregion

    /// <summary>
    /// Maps the current type key to a search clause that lists the item types to include and, in
    /// most cases, exclusion terms for code attachments, map areas and map area packages. No type
    /// filter or an unknown key gives an empty string. Every clause starts with a space so it can
    /// be joined by GetExtraQuery.
    /// </summary>
    public override string GetCurrentType()
    {
      if (CurrentTypeFilter == null)
      {
        return string.Empty;
      }
      switch (CurrentTypeFilter.Type as string)
      {
        case "maps":
          return " (type:(\"Project Package\" OR \"Windows Mobile Package\" OR \"Map Package\" OR \"Basemap Package\" OR \"Mobile Basemap Package\" OR \"Mobile Map Package\" OR \"Pro Map\" OR \"Project Package\" OR \"Web Map\" OR \"CityEngine Web Scene\" OR \"Map Document\" OR \"Globe Document\" OR \"Scene Document\" OR \"Published Map\" OR \"Explorer Map\" OR \"ArcPad Package\" OR \"Map Template\") -type:(\"Web Mapping Application\" OR \"Layer Package\")) -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\"";
        case "webmaps":
          return " (type:(\"Web Map\" OR \"CityEngine Web Scene\") -type:\"Web Mapping Application\")  -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\" -typekeywords:\"MapAreaPackage\"";
        case "mapfiles":
          return " (type:(\"Map Document\" OR \"Windows Mobile Package\" OR \"Globe Document\" OR \"Scene Document\" OR \"Published Map\" OR \"Explorer Map\" OR \"ArcPad Package\" OR \"Map Package\" OR \"Basemap Package\" OR \"Mobile Basemap Package\" OR \"Mobile Map Package\" OR \"Pro Map\" OR \"Project Package\" OR \"Map Template\"))  -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\" -typekeywords:\"MapAreaPackage\"";
        case "layers":
          return " ((type:\"Scene Service\" OR type:\"Feature Collection\" OR type:\"Route Layer\" OR type:\"Layer\" OR type:\"Explorer Layer\" OR type:\"Tile Package\" OR type:\"Compact Tile Package\" OR type:\"Vector Tile Package\" OR type:\"Scene Package\" OR type:\"Layer Package\" OR type:\"Feature Service\" OR type:\"Stream Service\" OR type:\"Feed\" OR type:\"Map Service\" OR type:\"Vector Tile Service\" OR type:\"Image Service\" OR type:\"WMS\" OR type:\"WFS\" OR type:\"OGCFeatureServer\" OR type:\"WMTS\" OR type:\"KML\" OR typekeywords:\"OGC\" OR typekeywords:\"Geodata Service\" OR type:\"Globe Service\" OR type:\"CSV\" OR type:\"Shapefile\" OR type:\"GeoJson\" OR type:\"Service Definition\" OR type:\"File Geodatabase\" OR type:\"CAD Drawing\" OR type:\"Relational Database Connection\") -type:(\"Web Mapping Application\" OR \"Geodata Service\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "featurelayers":
          return " (type:(\"Feature Collection\" OR \"Feature Service\" OR \"Stream Service\") -typekeywords:\"Table\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "ogclayers":
          return " (type:(\"WMS\" OR \"WMTS\" OR \"WFS\" OR \"WCS\" OR \"OGCFeatureServer\") -typekeywords:\"Table\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "tilelayers":
          return " (type:(\"WMTS\" OR \"Map Service\" OR \"Vector Tile Service\") typekeywords:(\"Hosted\" OR \"Tiled\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "mapimagelayers":
          return " (type:(\"Map Service\") -typekeywords:(\"Hosted\" OR \"Tiled\") -type:(\"Web Map\" OR \"Web Mapping Application\" OR \"Shapefile\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "imagerylayers":
          return " (type:\"Image Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\" OR \"Tiled Imagery\") -type:(\"Map Area\")";
        case "tiledimagerylayers":
          return " (type:(\"Image Service\") typekeywords:(\"Tiled Imagery\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "scenelayers":
          return " (type:\"Scene Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "grouplayers":
          return " (type:(\"Group Layer\"))";
        case "tables":
          return " (typekeywords:Table) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "layerfiles":
          return " (type:(\"Layer\" OR \"Explorer Layer\" OR \"Tile Package\" OR \"Compact Tile Package\" OR \"Vector Tile Package\" OR \"Scene Package\" OR \"Layer Package\" OR \"CSV\" OR \"Shapefile\" OR \"GeoJson\" OR \"Service Definition\" OR \"File Geodatabase\" OR \"CAD Drawing\" OR \"Microsoft Excel\") -type:(\"Explorer Maps\" OR \"Map Documents\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "scenes":
          return " (-type:\"CityEngine Web Scene\" type:\"Web Scene\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "apps":
          return " (type:(\"Code Sample\" OR \"Web Mapping Application\" OR \"Mobile Application\" OR \"Application\" OR \"Desktop Application Template\" OR \"Desktop Application\" OR \"Operation View\" OR \"Dashboard\" OR \"Operations Dashboard Extension\" OR \"Workforce Project\" OR \"Insights Workbook\" OR \"Insights Page\" OR \"Insights Model\" OR \"Hub Page\" OR \"Hub Initiative\" OR \"Hub Site Application\" OR \"StoryMap\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "webapps":
          return " (type:(\"Web Mapping Application\") NOT (typekeywords:\"Web AppBuilder\" OR \"WABTemplateFromAGOL\" OR \"WABTemplateFromXT\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "dashboards":
          return " (type:(\"Dashboard\") typekeywords:(\"Dashboard\" NOT \"ArcGIS Operation View\" NOT \"Add In\" NOT \"Extension\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "sites":
          return " (typekeywords:\"hubSite\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "storymaps":
          return " (type:(\"StoryMap\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "webbuilderapps":
          return " (typekeywords:\"Web AppBuilder\" OR \"WABTemplateFromAGOL\" OR \"WABTemplateFromXT\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "mobileapps":
          return " (type:\"Mobile Application\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "desktopapps":
          return " (type:\"Desktop Application\" -type:\"Desktop Application Template\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "tools":
          return " ((typekeywords:\"tool\" OR type:\"Raster function template\" OR type:\"Geodata Service\" OR type:\"Workflow Manager Package\" OR type:\"Rule Package\" OR type:\"Operations Dashboard Add In\" OR type:\"Workflow Manager Service\" OR type:\"ArcGIS Pro Configuration\") -type:\"KML\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "locators":
          return " (type:(\"Geocoding Service\" OR \"Locator Package\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "geodatabaseaccess":
          return " (type:\"Geodata Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "geometricoperations":
          return " (type:\"Geometry Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "geoprocessingtasks":
          return " (type:(\"Geoprocessing Service\" OR \"Geoprocessing Package\" OR \"Geoprocessing Sample\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "networkanalysis":
          return " (type:\"Network Analysis Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "files":
          return " ((typekeywords:\"Document\" OR type:\"Image\" OR type:\"Layout\" OR type:\"Desktop Style\" OR type:\"Project Template\" OR type:\"Report Template\" OR type:\"Pro Report\" OR type:\"Statistical Data Collection\" OR type:\"360 VR Experience\" OR type:\"netCDF\") -type:(\"Image Service\" OR \"Explorer Document\" OR \"Explorer Map\" OR \"Globe Document\" OR \"Scene Document\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "documents":
          return " (typekeywords:\"Document\" -type:\"PDF\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "images":
          return " (type:(\"Image\" OR \"360 VR Experience\") -type:\"Image Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "pdf":
          return " (type:\"PDF\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
        case "notebooks":
          return " (type:(\"Notebook\") OR typekeywords:(\"Notebook\" OR \"Jupyter Notebook\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\" OR \"Indoors Map Configuration\") ";
        case "styles":
          return " (type:(\"Style\" OR \"Desktop Style\"))";
        case "webstyles":
          return " (type:(\"Style\"))";
        case "desktopstyles":
          return " (type:(\"Desktop Style\"))";
        case "elevationlayers":
          return " (typekeywords:(\"Elevation 3D Layer\"))";
        case "videolayers":
          return " (type:(\"Video Service\"))";
        case "knowledgegraphs":
          return " (type:(\"Knowledge Graph\"))";
      }
      return String.Empty;
    }

    /// <summary>
    /// BeginInvoke queues the reload on the UI dispatcher and returns at once, so the list is
    /// replaced later. The replacement goes through the property setter so bindings are notified.
    /// </summary>
    internal void RefreshTypeFilter()
    {
      System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
      {
        PortalTypesFilterItems = LoadTypes();
      }));
    }
  }

}
