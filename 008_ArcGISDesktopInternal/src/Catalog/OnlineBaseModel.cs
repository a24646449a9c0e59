using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A place of the active portal in the catalog (my content, my groups, my organization, living
  /// atlas, a search ...): its children are fetched from the portal a page at a time by
  /// <see cref="InternalFetch"/>.
  /// </summary>
  public class OnlineBaseModel : OnlineItemInternal, IOnlineFetch
  {
    private readonly OnlineFetchHelper _fetchHelper;
    private bool _isLoading;

    /// <summary>The tags of the portal's answer, offered as filters.</summary>
    internal IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> _tags;

    internal OnlineBaseModel(ItemInfoValue iiv) : base(iiv)
    {
      _fetchHelper = new OnlineFetchHelper(this);
    }

    public bool IsLoading
    {
      get => _isLoading;
      set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    public Item Fetcher => this;

    internal bool IsStale { get => _fetchHelper.IsStale; set => _fetchHelper.IsStale = value; }
    internal int PagingStart { get => _fetchHelper.PagingStart; set => _fetchHelper.PagingStart = value; }
    internal int PagingCount { get => _fetchHelper.PagingCount; set => _fetchHelper.PagingCount = value; }
    internal int TotalCount { get => _fetchHelper.TotalCount; set => _fetchHelper.TotalCount = value; }

    /// <summary>More pages can be asked for (<see cref="FetchMore"/>).</summary>
    internal bool CanBrowseMore { get; set; }

    /// <summary>Fetches a page of children from the portal; the places override it.</summary>
    public virtual void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
    {
    }

    protected internal override void Fetch(BrowseConcerns concerns) => _fetchHelper.Fetch(concerns);

    protected internal override void FetchMore()
    {
      PagingStart += PagingCount;
      InternalFetch(BrowseConcerns.Default, true, null);
    }

    /// <summary>Keeps the "tags" counts of the answer's aggregations, trimmed, sorted and without repeats.</summary>
    internal void ProcessTags(OnlineTags tags)
    {
      var counts = tags?.Counts?.FirstOrDefault(c => c.FieldName == "tags");
      if (counts == null)
        return;
      foreach (var tag in counts.FieldValues)
        tag.Value = tag.Value.Trim();
      counts.FieldValues.Sort();
      _tags = counts.FieldValues.GroupBy(t => t.Value).Select(g => g.First()).ToList();
    }
  }
}
