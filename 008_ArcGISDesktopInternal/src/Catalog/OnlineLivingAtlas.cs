/*
 * Presents the Living Atlas as an online container in the catalog that can be browsed and
 * searched. InternalFetch builds a query from the browse filter and any search helper, and asks
 * the AGO browse service for one page of the Living Atlas groups' content. It deserializes the
 * reply into an OnlineResponse and turns each result into a child item. Search runs an
 * OnlineSearch object through a fetch and copies that object's children into SearchResults. It
 * keeps the last search so that append calls continue its paging. The held tags are read and
 * written through IOnlineItem2.OnlineTags.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Represents the catalog category Living Atlas Layers in the catalog tree
  /// </summary>
  [CatalogCategoryItem("BrowseLadybugOnlinePlaces", Category = CoreContainerCategory.Online, Order = 80)]
  internal class OnlineLivingAtlas : OnlineBaseModel, ILivingAtlasCategory, IOnlineItem2
  {
    /// <summary>
    /// This is the last search started by Search. It is reused only when a later call appends, so
    /// paging continues with the same query and tag scope.
    /// </summary>
    private OnlineSearch _onlineSearch;
    /// <summary>
    /// Used for the catalog category: it builds its own item info and sets CanBrowseMore, which the
    /// other constructor does not.
    /// </summary>
    public OnlineLivingAtlas()
      : base(ProvideItemInfo())
    {
      CanBrowseMore = true;
    }

    public OnlineLivingAtlas(ItemInfoValue iiv)
      : base(iiv)
    {
    }

    protected internal override bool BlockFromCache
    {
      get { return true; }
    }

    /// <summary>
    /// Title and name both come from the same resource string, and isContainer is stored as the
    /// text form of true.
    /// </summary>
    private static ItemInfoValue ProvideItemInfo()
    {
      return new ItemInfoValue()
      {
        title = Properties.Resources.ProjectOnlineLivingAtlas,
        name = Properties.Resources.ProjectOnlineLivingAtlas,
        isContainer = true.ToString(),
        typeID = OnlinePlaces.esri_browsePlaces_Online_LivingAtlas
      };
    }

    public LivingAtlasCategory LivingAtlasCategory
    {
      get;
      set;
    }

    public bool CanSearch
    {
      get { return true; }
    }

    /// <summary>
    /// A refresh marks the folder stale. A call that is neither stale nor an append returns at
    /// once, so repeated browses don't re-query. A missing self info, a null reply, an error reply,
    /// a cancel or any exception ends the fetch without raising, and finally resets IsLoading in
    /// every case.
    /// </summary>
    public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    {
      if (concerns.IsRefresh)
        IsStale = true;

      if (!IsStale && !isAppend)
        return;

      IsLoading = true;
      try
      {
        // build a query string that will be appended to any search text
        string extraQuery = string.Empty;

        // add the filter if any in a modular form.
        if (concerns.BrowseFilter != null && ((IInternalBrowseFilter)concerns.BrowseFilter).AllowSet.Count > 0)
        {
          // The filter is added only when it allows at least one type; an empty allow set adds
          // nothing.
          extraQuery += OnlineTypes.GetFilterQueryString(concerns.BrowseFilter);
        }

        // this is a special void case, if we do not have org id we can not go forward.
        PortalSelfInfo livingAtlasSelfInfo = ((IInternalCoreModule)CoreModule.Current).GetLivingAtlasManager().PortalSelfInfo;
        // Without self info there are no Living Atlas group IDs to query, so the existing children
        // are kept untouched.
        if (livingAtlasSelfInfo == null)
          return;

        // If we have a handler get additional properties from that.
        OnlineSearchHelper osh = GetSearchHelper(concerns, isAppend);
        string livingAtlasQuery = "";
        string concernsQuery = "";
        SortFieldOptions sortOption = SortFieldOptions.relevance;
        bool sortAsc = true;

        // With no helper the defaults stay: no Living Atlas query, no bounding box, relevance
        // sort, ascending.
        if (osh != null)
        {
          livingAtlasQuery = osh.GetLivingAtlasQuery();
          sortOption = osh.SortBy;
          concernsQuery = osh.GetBBox();
          sortAsc = osh.SortAlphabetically;

          extraQuery += osh.GetExtraQuery();
        }

        // core query
        extraQuery = OnlineTypes.EnsureWhitelistTypesOnly(extraQuery);

        string cacheToken;
        string json = string.Empty;
        bool checkTags = false;
        // The two calls differ only in the boolean argument. The first is made only while no tags
        // are held, and only its aggregations are processed, so later fetches keep the first tag
        // set.
        if (_tags == null)
        {
          json = GeoDatabaseModule.AGOBrowseService.GetContentLivingAtlas(livingAtlasSelfInfo.livingAtlasGroupIDs,
                                                                          livingAtlasQuery, extraQuery, sortOption, concernsQuery, sortAsc,
                                                                          true, PagingStart, PagingCount, out cacheToken);
          checkTags = true;
        }
        else
        {
          json = GeoDatabaseModule.AGOBrowseService.GetContentLivingAtlas(livingAtlasSelfInfo.livingAtlasGroupIDs,
                                                                          livingAtlasQuery, extraQuery, sortOption, concernsQuery, sortAsc,
                                                                          false, PagingStart, PagingCount, out cacheToken);
        }

        // read the response
        OnlineResponse result = JsonConvert.DeserializeObject<OnlineResponse>(json);

        // Children are cleared before the null check, so a non-append fetch whose JSON
        // deserializes to null leaves the folder empty.
        if (!isAppend)
          ClearChildren();

        if (result == null)
          return;

        // An error reply throws here, and the outer catch swallows it after a non-append fetch has
        // already cleared the children.
        result.Validate();
        TotalCount = result.Total;
        NextStart = result.NextStart;
        if (checkTags && result.Aggregations != null)
        {
          ProcessTags(result.Aggregations);
          if (osh != null)
            osh.UpdateTags(this);
        }

        List<Item> resultItems = new List<Item>();
        CancelableProgressor mycp = Progressor.Current as CancelableProgressor;
        foreach (OnlineItemDeserializeObject item in result.Results)
        {
          // A cancel here returns before any collected item is added, and IsStale stays true.
          if (mycp != null && mycp.CancellationToken.IsCancellationRequested)
          {
            return;
          }
          Item olItem;
          try
          {
            // Determine type of item & construct accordingly.
            olItem = item.CreateModel(OnlineItemType.ItemData, cacheToken, result.CurrentFolder.ID, "");
          }
          catch (Exception ex1)
          {
            // If we fail to create an item, don't let it stop us from generating the rest
            continue;
          }
          // Results whose CreateModel throws are skipped, so TotalCount, taken from the reply, can
          // exceed the children added.
          resultItems.Add(olItem);
        }
        if (mycp != null && mycp.CancellationToken.IsCancellationRequested)
        {
          return;
        }
        // Set after the final cancellation check, so a cancel leaves the folder stale.
        IsStale = false;

        // Add all the items to the children list, we're done!
        AddRangeToChildren(resultItems, false);
        return;
      }
      catch (Exception ex)
      {
        return;
      }
      finally
      {
        IsLoading = false;
      }
    }

    /// <summary>
    /// When appending with an existing search, this updates that search's start and text. Otherwise
    /// it starts a new search scoped by the category's tag query, or by "" when no category is set.
    /// Fetch errors are swallowed, and a search with no children reports NextStart -1, TotalCount 0
    /// and an empty array.
    /// </summary>
    protected internal override SearchResults Search(string keyword, int nextStart, bool isAppend = false, bool inOrganization = false, BrowseProjectFilter filter = null)
    {
      OnlineSearch os = null;
      if (isAppend && _onlineSearch != null)
      {
        os = _onlineSearch;
        os.NextStart = nextStart;
        os.SearchText = keyword;
      }
      else
      {
        os = new OnlineSearch(OnlineSearchContext.LivingAtlas, keyword, LivingAtlasCategory == null ? "" : LivingAtlasCategory.TagsQuery, this);
        _onlineSearch = os;
      }

      os.IsOrgOnlySearch = inOrganization;
      os.IsAppend = isAppend;

      BrowseConcerns bc = BrowseConcerns.Create(BrowseViewName.Catalog, BrowseViewDetail.Min, filter);
      bc.OnlineSearchHelper = _onlineHelper;

      try
      {
        ((IItemInternal)os).Fetch(bc);
      }
      catch
      {

      }
      SearchResults results = new SearchResults();
      if (os.HasChildren)
      {
        results.NextStart = os.NextStart;
        results.TotalCount = os.TotalCount;
        results.Results = os.GetChildren();
      }
      else
      {
        results.NextStart = -1;
        results.TotalCount = 0;
        results.Results = new Item[0];
      }

      return results;
    }

    #region IOnlineItem2 Members

    /// <summary>
    /// Whether _tags is null decides if InternalFetch requests and processes tag aggregations.
    /// </summary>
    IEnumerable<CoreModule.OnlineTags> IOnlineItem2.OnlineTags
    {
      get { return _tags; }
      set { _tags = value; }
    }

    #endregion
  }
}
