/*
 * Runs a portal search and makes the page of results the node's children. InternalFetch chooses
 * the start position, takes sort order and extent from the search helper, and calls Query. Query
 * builds a scope clause and picks a browse-service call from the context. The JSON answer is read,
 * each entry becomes an item or a group model, and TotalCount and NextStart are kept so that an
 * appended fetch can carry on.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A search of a portal place: its children are the page of items (or groups) that the portal
  /// finds for the text in the place's scope (the context); an appended search goes on from
  /// NextStart.
  /// </summary>
  internal class OnlineSearch : OnlineBaseModel
  {
    private readonly OnlineSearchContext _context;
    private readonly string _tagsQuery;

    public OnlineSearch(OnlineSearchContext context, string searchText, OnlineBaseModel parent = null)
      : this(context, searchText, string.Empty, parent)
    {
    }

    public OnlineSearch(OnlineSearchContext context, string searchText, string tagsQuery, OnlineBaseModel parent)
      : base(new ItemInfoValue { title = searchText, name = searchText, isContainer = "true", typeID = "portal_search" })
    {
      _context = context;
      // A null tags query is stored as empty, so the Living Atlas call never gets null.
      _tagsQuery = tagsQuery ?? string.Empty;
      SearchText = searchText;
      // A search started from another node shares that node's _onlineHelper.
      if (parent != null)
        _onlineHelper = parent._onlineHelper;
    }

    public string SearchText { get; set; }
    public bool IsOrgOnlySearch { get; set; }
    public bool IsAppend { get; set; }
    public string CurrentGroupID { get; set; }
    public string FavoriteGroupID { get; set; }
    public bool IsFavoritesSearch { get; set; }

    protected internal override bool BlockFromCache => true;

    /// <summary>
    /// These contexts produce group models rather than item models.
    /// </summary>
    private bool IsGroupSearch =>
      _context == OnlineSearchContext.GROUPS || _context == OnlineSearchContext.FORGROUPSALL ||
      _context == OnlineSearchContext.FORGROUPSORG || _context == OnlineSearchContext.Starred;

    /// <summary>The portal's answer for the search text in the context's scope, a page from PagingStart.</summary>
    private string Query(IAGOBrowseService service, string text, SortFieldOptions sortBy, bool sortAlpha, string bbox)
    {
      string scope = string.Empty;
      // Only one scope is added, and favorites come first, then the user's own content, then the
      // organization. For example, "roads" in the UserContent context becomes "roads owner:"
      // followed by the user name.
      if (IsFavoritesSearch && !string.IsNullOrEmpty(FavoriteGroupID))
        scope = $" group:{FavoriteGroupID}";
      else if (_context == OnlineSearchContext.UserContent)
        scope = $" owner:{OnlineHelper.UserName}";
      else if (IsOrgOnlySearch || _context == OnlineSearchContext.OrganizationOnlyItems)
        scope = $" orgid:{OnlineHelper.GetUserOrgIDSync()}";
      // Trim drops the leading space when the search text is empty, leaving only the scope clause.
      string itemsQuery = OnlineTypes.EnsureWhitelistTypesOnly((text + scope).Trim());

      switch (_context)
      {
        // These group searches pass the raw text, so neither the scope clause nor the type
        // restriction reaches them.
        case OnlineSearchContext.GROUPS:
        case OnlineSearchContext.FORGROUPSALL:
          return service.GetCommunityGroups(text, PagingStart, PagingCount);
        case OnlineSearchContext.FORGROUPSORG:
        case OnlineSearchContext.Starred:
          // Starred differs from FORGROUPSORG only by passing true to the flag argument.
          return service.GetUserAccess(text, sortBy, sortAlpha, _context == OnlineSearchContext.Starred, PagingStart, PagingCount);
        case OnlineSearchContext.Groups:
          return service.GetContentGroup(CurrentGroupID, string.Empty, itemsQuery, sortBy, bbox, sortAlpha, false, PagingStart, PagingCount, out _);
        case OnlineSearchContext.LivingAtlas:
          var selfInfo = ((IInternalCoreModule)CoreModule.Current).GetLivingAtlasManager().PortalSelfInfo;
          // Without portal self info this returns null, which InternalFetch treats as no answer.
          return selfInfo == null ? null : service.GetContentLivingAtlas(selfInfo.livingAtlasGroupIDs, _tagsQuery, itemsQuery, sortBy, bbox, sortAlpha,
                                                                          false, PagingStart, PagingCount, out _);
        default:
          // Every other context, UserContent and OrganizationOnlyItems included, goes through the
          // general content search.
          return service.GetSearchContentUsers(itemsQuery, sortBy, bbox, sortAlpha, false, PagingStart, PagingCount);
      }
    }

    public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    {
      // Setting IsAppend makes every fetch an append, even when the caller asks for a refresh.
      isAppend |= IsAppend;
      // Paging starts at 1. An append resumes at NextStart, but when NextStart is 0 or less it
      // starts again at 1.
      PagingStart = isAppend && NextStart > 0 ? NextStart : 1;
      IsLoading = true;
      try
      {
        // The old results are cleared before the query, so a failed refresh shows nothing.
        if (!isAppend)
          ClearChildren();
        var service = GeoDatabaseModule.AGOBrowseService;
        // The helper may be null, and then the search uses relevance order, no alphabetical sort
        // and no extent.
        var helper = GetSearchHelper(concerns, isAppend);
        string json = Query(service, SearchText ?? string.Empty, helper?.SortBy ?? SortFieldOptions.relevance,
                            helper?.SortAlphabetically ?? false, helper?.GetBBox() ?? string.Empty);
        OnlineResponse response = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<OnlineResponse>(json);
        if (response == null)
          return;
        response.Validate();
        TotalCount = response.Total;
        NextStart = response.NextStart;
        string portalUrl = service.GetContentItemSourceUri();
        var found = new List<Item>();
        // Item results are used when there are any; otherwise the Groups list is read.
        foreach (OnlineItemDeserializeObject result in response.Results.Count > 0 ? response.Results : response.Groups)
        {
          try
          {
            found.Add(result.CreateModel(IsGroupSearch ? OnlineItemType.Group : OnlineItemType.ItemData, portalUrl, string.Empty, string.Empty));
          }
          catch (Exception)
          {
            // An entry that cannot be made into an item is left out.
          }
        }
        // IsStale is cleared only after a response was read.
        IsStale = false;
        AddRangeToChildren(found, false);
      }
      finally
      {
        IsLoading = false;
      }
    }
  }
}
