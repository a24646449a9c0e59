/*
 * Lists the signed-on user's groups in one of two modes chosen by the search helper. With no
 * helper, or a helper whose UseGroups is true, InternalFetch pages through the groups themselves
 * using the user-access call. With a helper whose UseGroups is false, a first page reads all the
 * user's groups into AllGroups, and SearchMyGroups then lists the content shared to them through
 * one search filtered by group IDs. Staleness, paging, totals and IsLoading come from the base
 * model. Search keeps one OnlineSearch for appends and picks its context from the same helper
 * mode.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OnlineMyGroups : OnlineBaseModel, IOnlineItem2
  {
    #region Private Member Variables

    /// <summary>
    /// Replaced on every group-list fetch, and set to null before each request.
    /// </summary>
    private OnlineResponse _response = null;
    private OnlineSearch _onlineSearch;

    #endregion Private Member Variables

    #region Ctor

    public OnlineMyGroups() :
      base(ProvideItemInfo())
    {
      this.GroupSortOrder = 2000;
    }

    public OnlineMyGroups(ItemInfoValue iiv)
      : base(iiv)
    {
      this.GroupSortOrder = 2000;
    }



    #endregion Ctor

    protected internal override bool BlockFromCache
    {
      get { return true; }
    }

    private static ItemInfoValue ProvideItemInfo()
    {
      return new ItemInfoValue()
      {
        title = Properties.Resources.ProjectOnlineAllGroups,
        name = Properties.Resources.ProjectOnlineAllGroups,
        isContainer = true.ToString(),
        typeID = "esri_browsePlaces_Online_UserGroups"
      };
    }

    #region IOnlineItem2

    IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> IOnlineItem2.OnlineTags
    {
      get { return _tags; }
      set { _tags = value; }
    }

    #endregion IOnlineItem2

    public bool CanSearch => true;

    public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    {
      // NextStart -1 marks the last page, so an append past it does nothing.
      if (isAppend && this.NextStart == -1)
        return;

      // A refresh forces staleness so the non-append check below doesn't skip the request.
      if (concerns.IsRefresh)
        IsStale = true;

      if (!IsStale && !isAppend)
        return;

      try
      {
        OnlineSearchHelper helper = this.GetSearchHelper(concerns, isAppend);

        // Owner sort, alphabetical, is the default. The helper's sort is taken only in group mode,
        // and the category always stays empty.
        SortFieldOptions sortby = SortFieldOptions.owner;
        bool sortAlpha = true;
        string currentCategory = "";

        if (helper != null && helper.UseGroups)
        {
          sortby = helper.SortBy;
          sortAlpha = helper.SortAlphabetically;
        }

        // Set inside the try, so the early returns above leave IsLoading untouched, and the
        // finally clears it for everything after this line.
        IsLoading = true;

        string urlItemSourceUri = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

        if (!isAppend)
        {
          // AllGroups is reloaded only for a first page, so appends in content mode reuse the
          // group list read then.
          this.ClearChildren();

          if (helper != null && !helper.UseGroups)
            AllGroups = GetAllGroups(helper);
        }

        if (helper != null && !helper.UseGroups)
        {
          // Content mode hands off entirely. SearchMyGroups runs its own staleness check and its
          // own IsLoading handling.
          SearchMyGroups(concerns, helper, Progressor.Current as CancelableProgressor, isAppend);
          return;
        }

        var getUserAccess = GeoDatabaseModule.AGOBrowseService.GetUserAccess(currentCategory, sortby, sortAlpha, true, this.PagingStart, this.PagingCount);
        _response = null;
        if (getUserAccess != null)
        {
          _response = JsonConvert.DeserializeObject<OnlineResponse>(getUserAccess);
        }

        if (_response == null)
          return;

        _response.Validate();

        List<Item> retModels = new List<Item>();

        bool isGroup = false;
        List<OnlineItemDeserializeObject> results = _response.Results;
        // When Results is empty but Groups has entries, the groups are listed and isGroup switches
        // to the paging rule below.
        if (results.Count == 0 && _response.Groups.Count > 0)
        {
          isGroup = true;
          results = _response.Groups;
        }

        CancelableProgressor progressor = Progressor.Current as CancelableProgressor;
        foreach (OnlineItemDeserializeObject oiDeserObject in results)
        {
          if (progressor != null)
          {
            if (progressor.CancellationToken.IsCancellationRequested)
              return;
          }

          Item tmp = null;
          try
          {          
            tmp = oiDeserObject.CreateModel(OnlineItemType.Group, urlItemSourceUri, string.Empty, "groups");
          }
          catch (Exception)
          {
            continue;
          }

          retModels.Add(tmp);
        }

        // An empty page ends paging. In the group case the total is AllGroups.Count and the next
        // start is computed locally. For example, with 30 groups, 20 children and 10 new models,
        // 30 >= 30 gives -1. With 5 new models, 25 < 30 gives a next start of 26.
        if (results.Count == 0)
          NextStart = -1;
        else if (!isGroup)
        {
          TotalCount = _response.Total;
          NextStart = _response.NextStart;
        }
        else
        {
          TotalCount = this.AllGroups.Count; // all my group results are returned at once, so
          int numChildren = this.GetChildren().Count();  // how many are we trying to add to the tree
          if (numChildren + retModels.Count >= this.TotalCount)
            NextStart = -1;
          else
            NextStart = numChildren + retModels.Count + 1;
        }

        if (progressor != null)
        {
          if (progressor.CancellationToken.IsCancellationRequested)
            return;
        }

        // Marked fresh only past the cancellation checks, so a cancel leaves it stale.
        this.IsStale = false;
        // Models are added in one call only after the final cancel check, so a cancel adds nothing
        // from this page.
        AddRangeToChildren(retModels, false);
        return;
        }
        catch (Exception)
        {
          return;
        }
        finally
        {
          IsLoading = false;
        }
      }
    #region Group Searching

    /// <summary>
    /// We don't have a way to search the entire Org or the groups in "My AGO", but we can search MY content
    /// In the mean time we can get all the ids for "my AGO" and then use the search for myContent
    /// </summary>  
    private void SearchMyGroups(BrowseConcerns concerns, OnlineSearchHelper helper, CancelableProgressor progressor, bool isAppend)
    {
      // Same staleness rule as InternalFetch. A current, non-append fetch returns without a
      // request.
      if (!IsStale && !isAppend)
        return;

      try
      {
        IsLoading = true;

        string fq = "";
        string currentCategory = string.Empty;
        string urlItemSourceUri = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

        string groups = string.Empty;
        // Group IDs a, b and c give " group:(a OR b OR c)". With no groups, no request is made and
        // the container is marked current, with a total of 0 and no next page.
        foreach (OnlineItemDeserializeObject oiDeserObject in AllGroups)
        {
          if (string.IsNullOrEmpty(groups))
            groups = " group:(" + oiDeserObject.ID;
          else
            groups = groups + " OR " + oiDeserObject.ID;
        }
        if (string.IsNullOrEmpty(groups))
        {
          this.IsStale = false;
          TotalCount = 0;
          NextStart = -1;
          return;
        }
        groups += ")";

        fq = groups;
        // Passed to CreateModel for every content item built below.
        currentCategory = "myContent";

        SortFieldOptions sortBy = SortFieldOptions.title;
        // Defaults to title sort, not alphabetical, unlike the owner sort used for the group list.
        bool sortAphabetically = false;
        string bbox = string.Empty;
        bool fetchTags = false;

        if (helper != null)
        {
          // With no helper, tags are not requested.
          fetchTags = helper.FetchTags;
          string extraQuery = helper.GetExtraQuery();
          bbox = helper.GetBBox();

          fq = fq + extraQuery;

          sortBy = helper.SortBy;
          sortAphabetically = helper.SortAlphabetically;
        }

        // The group filter and the helper's extra query pass through the type check together.
        fq = OnlineTypes.EnsureWhitelistTypesOnly(fq);

        string retStr = string.Empty;
        if (fetchTags)
          retStr = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(fq, sortBy, bbox, sortAphabetically, true, this.PagingStart, this.PagingCount);
        else
          retStr = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(fq, sortBy, bbox, sortAphabetically, false, this.PagingStart, this.PagingCount);

        OnlineResponse response = JsonConvert.DeserializeObject<OnlineResponse>(retStr);

        // Clears again after the reply, so a non-append page ends empty if the reply is null.
        if (!isAppend)
        {
          this.ClearChildren();
        }

        if (response != null)
        {
          response.Validate();

          TotalCount = response.Total;
          NextStart = response.NextStart;

          // The aggregations are processed whenever present, whether or not tags were asked for.
          if (response.Aggregations != null)
          {
            ProcessTags(response.Aggregations);

            if (helper != null)
              helper.UpdateTags(this);
          }

          // Each model is added as soon as it is built. A cancel therefore has to clear the
          // children to drop the partial page, and on an append this also drops the earlier pages.
          foreach (OnlineItemDeserializeObject oitemDeserObject in response.Results)
          {
            if (progressor != null)
            {
              if (progressor.CancellationToken.IsCancellationRequested)
              {
                this.ClearChildren();
                return;
              }
            }

            Item tmp = null;
            try
            {
              tmp = oitemDeserObject.CreateModel(OnlineItemType.Item, urlItemSourceUri, string.Empty, currentCategory);
            }
            catch (Exception)
            {
              continue;
            }

            (this as IItemInternal).AddChild(tmp);
          }

          if (progressor != null)
          {
            if (progressor.CancellationToken.IsCancellationRequested)
            {
              this.ClearChildren();
              return;
            }
          }

          // Marked fresh only when the page was not cancelled, so a cancel leaves it stale.
          this.IsStale = false;
        }

        // A null reply leaves IsStale true, so the next fetch asks again.
        return;
      }
      catch (Exception)
      {
        return;
      }
      finally
      {
        IsLoading = false;
      }
    }

    #endregion Group Searching

    protected internal override SearchResults Search(string keyword, int nextStart, bool isAppend = false, bool inOrganization = false, BrowseProjectFilter filter = null)
    {
      OnlineSearch onSearch = null;
      if (isAppend && _onlineSearch != null)
      {
        onSearch = _onlineSearch;
        onSearch.NextStart = nextStart;
        onSearch.SearchText = keyword;
      }
      else
      {
        // The fallback to the module's helper applies only to choosing the context. The concerns
        // below still get this item's own _onlineHelper, which may be null.
        OnlineSearchHelper searchHelper = _onlineHelper;

        if (_onlineHelper == null)
          searchHelper = GeoDatabaseModule.Current.CurrentOnlineSearchHelper;

        // The search context follows the helper mode. It falls back to the module's current helper
        // when this item has none. In group mode Starred searches the user's own groups.
        if (searchHelper != null && searchHelper.UseGroups)
          onSearch = new OnlineSearch(OnlineSearchContext.Starred, keyword);
        else
          onSearch = new OnlineSearch(OnlineSearchContext.MyGroups, keyword);

        _onlineSearch = onSearch;
      }

      onSearch.IsOrgOnlySearch = inOrganization;
      onSearch.IsAppend = isAppend;

      BrowseConcerns concerns = BrowseConcerns.Create(BrowseViewName.PortalContainer, BrowseViewDetail.PortalContainer, filter);
      concerns.OnlineSearchHelper = _onlineHelper;

      // Fetch errors are swallowed. No children gives NextStart -1, a TotalCount of 0 and an empty
      // array.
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
  
    /// <summary>The user's groups, read once on a first page; the search of their content is made from them.</summary>
    private List<OnlineItemDeserializeObject> AllGroups { get; set; } = new List<OnlineItemDeserializeObject>();

    /// <summary>All the groups the signed-on user belongs to, in the helper's sort.</summary>
    private List<OnlineItemDeserializeObject> GetAllGroups(OnlineSearchHelper helper)
    {
      // One request with start 1 and count 100; no further pages are read. An empty or null reply
      // gives an empty list.
      string json = GeoDatabaseModule.AGOBrowseService.GetUserAccess(string.Empty, helper.SortBy, helper.SortAlphabetically, true, 1, 100);
      var response = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<OnlineResponse>(json);
      if (response == null)
        return new List<OnlineItemDeserializeObject>();
      response.Validate();
      // Results are preferred, and Groups are used when Results is empty.
      return response.Results.Count > 0 ? response.Results : response.Groups;
    }
  }
}
