/*
 * Represents a portal group as a browsable container whose children are the group's content items,
 * loaded page by page from the AGO browse service. Fetch hands off to a fetch helper, and
 * FetchMore moves the paging start forward and calls InternalFetch in append mode. InternalFetch
 * builds the request from the search helper's extra query, sort, category and bounding box,
 * deserializes the JSON reply and adds one model per item. Tag aggregations are asked for on each
 * fetch while _tags is still null, and ProcessTags caches them. Search keeps one OnlineSearch
 * across append calls so that later pages continue the same search.
 */
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OnlineGroup : ArcGIS.Desktop.Core.Portal.PortalGroup, IOnlineFetch, IOnlineItem2
  {
    #region Private Members

    /// <summary>
    /// Holds the paging start and count, the staleness flag and the totals from the last reply.
    /// InternalFetch reads and updates all of these.
    /// </summary>
    private OnlineFetchHelper _fetchHelper = null;

    /// <summary>
    /// Writing this field directly skips the SetProperty call in the IsLoading setter.
    /// </summary>
    public bool _isLoading = false;

    /// <summary>
    /// Null means no tag list has been cached yet. While it is null, InternalFetch asks for tags
    /// and processes the reply's aggregations.
    /// </summary>
    internal IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> _tags = null;

    /// <summary>
    /// The last search made here. An append call to Search reuses it so that paging continues from
    /// where it stopped.
    /// </summary>
    private OnlineSearch _onlineSearch;

    #endregion Private Members

    #region Ctor

    public OnlineGroup(ItemInfoValue iiv)
      : base(iiv)
    {
      _fetchHelper = new OnlineFetchHelper(this);
      this.SortOrder = ProjectItemSortOrder.Name;
    }

    #endregion Ctor

    IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> IOnlineItem2.OnlineTags
    {
      get { return _tags; }
      set { _tags = value; }
    }

    protected internal override bool BlockFromCache
    {
      get { return true; }
    }

    public bool IsLoading
    {
      get
      {
        return _isLoading;
      }
      set
      {
        SetProperty(ref _isLoading, value, () => IsLoading);
      }
    }

    public Item Fetcher
    {
      get
      {
        return this;
      }
    }

    protected internal override void Fetch(BrowseConcerns concerns)
    {
      _fetchHelper.Fetch(concerns);
    }

    protected internal override void FetchMore()
    {
      // Advances the start by 99 before appending, so a start of 1 becomes 100. The reply's
      // NextStart is not used for this step.
      _fetchHelper.PagingStart += 99;
      InternalFetch(BrowseConcerns.Default, true, null);
    }


    public void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    { 
      // A non-append fetch returns early while the helper's data is current. Appends always go to
      // the service.
      if (!_fetchHelper.IsStale && !isAppend)
        return;

      // Set before the try so that the finally clears it on every exit, including the early
      // returns and swallowed exceptions below.
      IsLoading = true;

      try
      {
        string query = string.Empty;

        // The helper may be null. In that case the defaults below are used: title sort,
        // alphabetical order, and an empty query, category and bbox.
        OnlineSearchHelper helper = this.GetSearchHelper(concerns, isAppend);

        SortFieldOptions sortBy = SortFieldOptions.title;
        bool sortAphabetically = true;
        string extraQuery = string.Empty;
        string currentCategory = string.Empty;

        string bbox = string.Empty;
        if (helper != null)
        {
          extraQuery = helper.GetExtraQuery();

          query += extraQuery;

          sortBy = helper.SortBy;
          sortAphabetically = helper.SortAlphabetically;
          currentCategory = helper.CurrentCategory;
          bbox = helper.GetBBox();

          // The "categories=" prefix is added only to a non-empty category, so no category sends
          // an empty string.
          if (!string.IsNullOrEmpty(currentCategory))
            currentCategory = "categories=" + currentCategory;
        }

        query = OnlineTypes.EnsureWhitelistTypesOnly(query);

        string retStr = string.Empty;
        string nextSrt;
        bool fetchTags = false;
        // The two calls differ only in the seventh argument, which is true only while _tags is
        // null. fetchTags records that choice so the aggregations are processed only for that
        // request.
        if (_tags == null)
        {
          retStr = GeoDatabaseModule.AGOBrowseService.GetContentGroup(ID, currentCategory, query, sortBy, bbox, sortAphabetically, true, _fetchHelper.PagingStart, _fetchHelper.PagingCount, out nextSrt);
          fetchTags = true;
        }
        else
          retStr = GeoDatabaseModule.AGOBrowseService.GetContentGroup(ID, currentCategory, query, sortBy, bbox, sortAphabetically, false, _fetchHelper.PagingStart, _fetchHelper.PagingCount, out nextSrt);

        OnlineResponse response = JsonConvert.DeserializeObject<OnlineResponse>(retStr);

        // This was moved from below so that we are not appending results to null
        // leading to exceptions.  Since we are doing an Append to no results it will
        // produce no results
        if (!isAppend)
        {
          // Children are cleared before the null check. A non-append fetch whose reply is null
          // therefore ends with no children, and the helper stays stale.
          ClearChildren();
        }

        if (response == null)
          return;

        response.Validate();

        _fetchHelper.TotalCount = response.Total;
        _fetchHelper.NextStart = response.NextStart;

        if (fetchTags && response.Aggregations != null)
        {
          // UpdateTags runs after ProcessTags so the helper sees the newly cached _tags.
          ProcessTags(response.Aggregations);

          if (helper != null)
            helper.UpdateTags(this);
        }

        List<Item> groups = new List<Item>();

        IEnumerable<OnlineItemDeserializeObject> items = response.Results;
        // Only when Results is empty and the portal counts as old are the entries read from
        // response.Items instead.
        if (response.Results.Count == 0)
        {
          if (CoreModule.IsPortalOld())
            items = response.Items;      
        }

        // The progressor is null outside a cancelable task. A cancel, checked in the loop or after
        // it, returns before AddRangeToChildren, so no model from this page is added.
        CancelableProgressor progressor = Progressor.Current as CancelableProgressor;

        if (items != null)
        {         
          foreach (OnlineItemDeserializeObject item in items)
          {
            if (progressor != null)
            {
              if (progressor.CancellationToken.IsCancellationRequested)
                return;
            }

            Item model = null;

            try
            {
              // An entry whose model can't be built is skipped rather than failing the whole page.
              model = item.CreateModel(OnlineItemType.ItemData, BaseUrlInternal, string.Empty, "groups");
            }
            catch (Exception)
            {
              continue;
            }         

            groups.Add(model);
          }

          if (progressor != null)
          {
            if (progressor.CancellationToken.IsCancellationRequested)
              return;
          }

          // Marked current only after the cancellation check, so a cancelled fetch stays stale
          // and is refetched by a normal Fetch.
          _fetchHelper.IsStale = false;

          AddRangeToChildren(groups, false);
        }
        return;
      }
      catch (Exception)
      {
        // Any failure ends the fetch quietly and leaves the children as they were when it failed.
        return;
      }
      finally
      {
        IsLoading = false;
      }
    }

    /// <summary>
    /// Uses only the first count whose FieldName is "tags". Its values are trimmed, sorted and
    /// deduplicated by trimmed value, so " roads" and "roads" become one "roads" entry, the first
    /// after sorting. With no such count, _tags stays as it was and the next fetch asks for tags
    /// again.
    /// </summary>
    internal void ProcessTags(OnlineTags tags)
    {
      if (tags == null)
        return;

      Dictionary<string, ArcGIS.Desktop.Core.CoreModule.OnlineTags> retTags = new Dictionary<string, ArcGIS.Desktop.Core.CoreModule.OnlineTags>();

      foreach (OnlineCount onlineTag in tags.Counts)
      {
        if (onlineTag.FieldName != "tags")
          continue;

        foreach (ArcGIS.Desktop.Core.CoreModule.OnlineTags tag in onlineTag.FieldValues)
        {
          tag.Value = tag.Value.Trim();
        }

        onlineTag.FieldValues.Sort();

        foreach (ArcGIS.Desktop.Core.CoreModule.OnlineTags tag in onlineTag.FieldValues)
        {
          if (!retTags.ContainsKey(tag.Value))
            retTags.Add(tag.Value, tag);
        }

        this._tags = retTags.Values;

        break;
      }
    }

    internal override ArcGIS.Desktop.Core.CoreModule.OnlineCategories GetCategories()
    {
      ArcGIS.Desktop.Core.CoreModule.OnlineCategories categories = null;

      // An empty or null schema gives a null result instead of an empty category set.
      string categorySchema = CoreModule.AGOBrowseService.GetGroupCategorySchema(ID);

      if(!string.IsNullOrEmpty(categorySchema))
        categories = JsonConvert.DeserializeObject<ArcGIS.Desktop.Core.CoreModule.OnlineCategories>(categorySchema);

      return categories;
    }

    protected internal override SearchResults Search(string keyword, int nextStart, bool isAppend = false, bool inOrganization = false, BrowseProjectFilter filter = null)
    {
      OnlineSearch onSearch = null;
      // An append call reuses the stored search and only updates its start and text. Any other
      // call starts a Groups-context search scoped to this group and stores it for later appends.
      if (isAppend && _onlineSearch != null)
      {
        onSearch = _onlineSearch;
        onSearch.NextStart = nextStart;
        onSearch.SearchText = keyword;
      }
      else
      {
        onSearch = new OnlineSearch(OnlineSearchContext.Groups, keyword);

        //getting children of me so id is me
        onSearch.CurrentGroupID = this.ID;

        _onlineSearch = onSearch;
      }

      onSearch.IsOrgOnlySearch = inOrganization;
      onSearch.IsAppend = isAppend;

      BrowseConcerns concerns = BrowseConcerns.Create(BrowseViewName.PortalContainer, BrowseViewDetail.PortalContainer, filter);
      concerns.OnlineSearchHelper = _onlineHelper;

      // Fetch errors are swallowed. A search that produced no children reports NextStart -1, a
      // TotalCount of 0 and an empty array.
      try
      {
        (onSearch as IItemInternal).Fetch(concerns);
      }
      catch { }

      SearchResults results = new SearchResults();
      if (onSearch.HasChildren)
      {
        results.NextStart = onSearch.NextStart;
        results.TotalCount = onSearch.TotalCount;
        results.Results = onSearch.GetChildren();
      }
      else
      {
        results.NextStart = -1;
        results.TotalCount = 0;
        results.Results = new ArcGIS.Desktop.Core.Item[0] { };
      }
      
      return results;
    }
  }
}
