using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Search;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// What a browse asks of a container when it fetches its children: a refresh or the cached
  /// children, the view and detail, the filter and whether dates and sizes are read. Each of the
  /// named concerns is a new instance, so a caller may change it.
  /// </summary>
  public class BrowseConcerns
  {
    public static BrowseConcerns Default => new BrowseConcerns();

    public static BrowseConcerns Refresh => new BrowseConcerns { IsRefresh = true };

    /// <summary>A refresh that reads all of a container's items (no filter).</summary>
    public static BrowseConcerns All => new BrowseConcerns { IsRefresh = true };

    /// <summary>A refresh that also reads the details (dates, sizes) the details view shows.</summary>
    public static BrowseConcerns RefreshDetails => new BrowseConcerns { IsRefresh = true, ViewDetail = BrowseViewDetail.Details, RetrieveDate = true };

    /// <summary>A browse that lists the files of folders.</summary>
    public static BrowseConcerns BrowsingFilesMode => new BrowseConcerns { IsBrowsingFiles = true };

    public static BrowseConcerns Create(BrowseViewName viewName, BrowseViewDetail viewDetail, BrowseProjectFilter filter) =>
      new BrowseConcerns { ViewName = viewName, ViewDetail = viewDetail, BrowseFilter = filter };

    /// <summary>The concerns of a browse mode: a files browse lists the files of folders; the others browse objects.</summary>
    public static BrowseConcerns Create(BrowseViewMode mode) => new BrowseConcerns { IsBrowsingFiles = mode == BrowseViewMode.BrowsingFiles };

    public bool IsRefresh { get; private set; }

    public bool IsBrowsingFiles { get; private set; }

    public BrowseViewName ViewName { get; private set; } = BrowseViewName.Outline;

    public BrowseViewDetail ViewDetail { get; private set; } = BrowseViewDetail.Brief;

    /// <summary>The filter of the browse; a files browse reads its files mode from it.</summary>
    public BrowseProjectFilter BrowseFilter { get; set; }

    /// <summary>True when the modification dates and sizes of the items are read.</summary>
    public bool RetrieveDate { get; set; }

    /// <summary>The portal search of the pane, used by the online places.</summary>
    internal OnlineSearchHelper OnlineSearchHelper { get; set; }

    /// <summary>The same concerns as a refresh.</summary>
    public BrowseConcerns WithRefresh()
    {
      var copy = (BrowseConcerns)MemberwiseClone();
      copy.IsRefresh = true;
      return copy;
    }
  }
}
