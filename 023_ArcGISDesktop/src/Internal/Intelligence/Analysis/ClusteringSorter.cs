/*
 * Orders clustering result rows for the base comparer. The base's Compare calls CompareInternal
 * with the chosen column, and calls it again with its fallback column on a tie. This override
 * compares just that one column and flips the sign for descending order.
 */
using System;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Analysis
{
  /// <summary>
  /// Sorts the specified <see cref="LinkChartAnalysisClusteringResultItem" /> objects by cluster id or cluster size.
  /// </summary>
  internal sealed class ClusteringSorter : LinkChartAnalysisResultItemSorterBase<LinkChartAnalysisClusteringResultItem>
  {
    public ClusteringSorter() : base(LinkChartAnalysisClusteringResultItem.CustomSortPropertyNamesSet, LinkChartAnalysisClusteringResultItem.CustomSortFallbackPropertyName)
    {
      this.SortMemberPath = "ClusterID";
    }

    protected override int CompareInternal(LinkChartAnalysisClusteringResultItem a, LinkChartAnalysisClusteringResultItem b, string sortMemberPath, bool isDescendingSortDirection)
    {
      if (!this.CanCompareInternal(a, b, sortMemberPath))
      {
        return 0;
      }
      int result;
      switch (sortMemberPath)
      {
        case "ClusterID":
          result = a.ClusterID.CompareTo(b.ClusterID);
          break;
        case "ClusterCount":
          result = a.ClusterCount.CompareTo(b.ClusterCount);
          break;
        default:
          result = 0;
          break;
      }
      // The sign is flipped here so the fallback pass, which gets the same direction flag, sorts
      // the same way: descending ids 3 and 5 give -(-1) = 1, so 5 comes first.
      return isDescendingSortDirection ? -result : result;
    }
  }
}
