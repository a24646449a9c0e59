/*
 * Loads one of the signed-on user's portal folders into the folder's children, a page at a time.
 * InternalFetch asks the browse service for the folder's content from the fetch helper's
 * PagingStart for PagingCount entries, reads the JSON, keeps only entries the browse filter
 * allows, and adds the items it can build. FetchMore moves PagingStart on by one page and appends.
 * The helper holds the paging position, the totals and the stale flag that these calls share.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A folder of the signed-on user's portal content; its children are the folder's items, a page
  /// at a time.
  /// </summary>
  internal class OnlineFolder : PortalFolder, IOnlineFetch
  {
    private readonly OnlineFetchHelper _fetchHelper;
    private bool _isLoading;

    public OnlineFolder(ItemInfoValue iiv) : base(iiv)
    {
      _fetchHelper = new OnlineFetchHelper(this);
    }

    protected internal override bool BlockFromCache => true;

    public bool IsLoading
    {
      get => _isLoading;
      set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    public Item Fetcher => this;

    protected internal override void Fetch(BrowseConcerns concerns) => _fetchHelper.Fetch(concerns);

    protected internal override void FetchMore()
    {
      // The next page starts one page further on. For example, with a start of 1 and a count of
      // 100, the next request starts at 101.
      _fetchHelper.PagingStart += _fetchHelper.PagingCount;
      InternalFetch(BrowseConcerns.Default, true, null);
    }

    public void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    {
      // A refresh is skipped while the children are current, but an append always runs.
      if (!_fetchHelper.IsStale && !isAppend)
        return;
      IsLoading = true;
      try
      {
        var service = GeoDatabaseModule.AGOBrowseService;
        string json = service.GetContentUsersFolder(FolderID, _fetchHelper.PagingStart, _fetchHelper.PagingCount);
        var response = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<OnlineResponse>(json);
        // Children are cleared before the response is checked, so a refresh that gets no answer
        // leaves the folder empty.
        if (!isAppend)
          ClearChildren();
        if (response == null)
          return;
        response.Validate();
        _fetchHelper.TotalCount = response.Total;
        _fetchHelper.NextStart = response.NextStart;
        string portalUrl = service.GetContentItemSourceUri();
        var items = new List<Item>();
        foreach (var entry in OnlineTypes.FilterOnlineTypes(response.Items, concerns))
        {
          try
          {
            items.Add(entry.CreateModel(OnlineItemType.ItemData, portalUrl, FolderID, "myContent"));
          }
          catch (Exception)
          {
            // An entry that cannot be made into an item is left out.
          }
        }
        // The folder is marked current only after a response was read, so an empty answer leaves
        // it stale and the next refresh tries again.
        _fetchHelper.IsStale = false;
        AddRangeToChildren(items, false);
      }
      finally
      {
        // The finally block resets IsLoading even when the request or Validate throws.
        IsLoading = false;
      }
    }
  }
}
