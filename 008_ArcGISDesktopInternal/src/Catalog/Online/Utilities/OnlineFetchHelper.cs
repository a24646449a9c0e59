using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Online.Utilities
{
  /// <summary>
  /// The paging state of a portal container (<see cref="IOnlineFetch"/>): it is fetched a page
  /// (start, count) at a time, and again only when stale (first browse, refresh).
  /// </summary>
  internal class OnlineFetchHelper
  {
    private readonly IOnlineFetch _owner;

    public OnlineFetchHelper(IOnlineFetch owner)
    {
      _owner = owner;
    }

    public bool IsStale { get; set; } = true;

    /// <summary>The portal's first record is 1; a next page moves on by the page size.</summary>
    public int PagingStart { get; set; } = 1;

    public int PagingCount { get; set; } = 99;

    public int NextStart { get; set; }

    public int TotalCount { get; set; }

    /// <summary>A refresh starts again from the first page; the owner fetches it.</summary>
    public void Fetch(BrowseConcerns concerns)
    {
      concerns ??= BrowseConcerns.Default;
      if (concerns.IsRefresh)
      {
        IsStale = true;
        PagingStart = 1;
      }
      _owner.InternalFetch(concerns, false, null);
    }
  }
}
