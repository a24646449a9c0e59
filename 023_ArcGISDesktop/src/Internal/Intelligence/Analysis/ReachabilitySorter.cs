using System;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Analysis
{
  /// <summary>
  /// Sorts the specified <see cref="LinkChartAnalysisReachabilityResultItem" /> objects.
  /// </summary>
  internal sealed class ReachabilitySorter : LinkChartAnalysisResultItemSorterBase<LinkChartAnalysisReachabilityResultItem>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReachabilitySorter" /> class.
    /// </summary>
    public ReachabilitySorter() : base(LinkChartAnalysisReachabilityResultItem.CustomSortPropertyNamesSet, LinkChartAnalysisReachabilityResultItem.CustomSortFallbackPropertyName)
    {
      // Column used for sorting until another is chosen; it must match one of the cases in
      // CompareInternal, or every pair compares equal.
      this.SortMemberPath = "Distance";
    }

    /// <summary>
    /// Compares the specified <see cref="LinkChartAnalysisReachabilityResultItem" /> objects and returns a value indicating whether
    /// one is less than, equal to, or greater than the other.
    /// </summary>
    protected override int CompareInternal(LinkChartAnalysisReachabilityResultItem a, LinkChartAnalysisReachabilityResultItem b, string sortMemberPath, bool isDescendingSortDirection)
    {
      int result = 0;
      if (!this.CanCompareInternal(a, b, sortMemberPath))
      {
        return result;
      }

      try
      {
        // Only the column names listed here are ordered; any other name yields 0, so rows keep
        // whatever order the sort gives equal items.
        switch (sortMemberPath)
        {
          case "Name":
            result = StringsComparer.Compare(a.Name, b.Name);
            break;
          case "SourceNode":
            result = StringsComparer.Compare(a.SourceNode, b.SourceNode);
            break;
          case "Distance":
            result = a.Distance.CompareTo(b.Distance);
            break;
          default:
            result = 0;
            break;
        }
      }
      catch (Exception ex)
      {
        result = 0;
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }

      // Direction is applied by negating the result after the comparison, so an error or unknown
      // column still yields 0 either way.
      if (isDescendingSortDirection)
      {
        result *= -1;
      }
      return result;
    }
  }
}
