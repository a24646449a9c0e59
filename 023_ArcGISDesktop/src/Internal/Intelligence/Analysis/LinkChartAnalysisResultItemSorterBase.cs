using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Intelligence.Analysis
{
  /// <summary>
  /// Base comparer for the rows of a link chart analysis results list: compares two result items by the
  /// chosen column, and by the fallback column on a tie. Subclasses compare one column and apply the direction.
  /// </summary>
  internal abstract class LinkChartAnalysisResultItemSorterBase<T> : IComparer where T : class
  {
    protected LinkChartAnalysisResultItemSorterBase(IEnumerable<string> supportedSortMemberPaths, string sortFallbackPropertyName = null)
    {
      this.SupportedSortMemberPathsSet = new HashSet<string>(supportedSortMemberPaths?.Where(p => !string.IsNullOrWhiteSpace(p)) ?? new string[0]);
      this.SortFallbackPropertyName = CanSortInternal(sortFallbackPropertyName) ? sortFallbackPropertyName : null;
      this.StringsComparer = StringComparer.CurrentCultureIgnoreCase;
    }

    public ListSortDirection SortDirection { get; set; }
    public string SortMemberPath { get; set; }
    public bool CanSort => CanSortInternal(this.SortMemberPath);
    protected HashSet<string> SupportedSortMemberPathsSet { get; }
    protected string SortFallbackPropertyName { get; }
    protected IComparer<string> StringsComparer { get; }

    protected bool CanSortInternal(string sortMemberPath) =>
      !string.IsNullOrWhiteSpace(sortMemberPath) && this.SupportedSortMemberPathsSet.Contains(sortMemberPath);

    protected bool CanCompareInternal(T a, T b, string sortMemberPath) =>
      CanSortInternal(sortMemberPath) && a != null && b != null;

    public int Compare(object a, object b)
    {
      if (!CanSort)
      {
        return 0;
      }
      var typedA = a as T;
      var typedB = b as T;
      // Items that are not result items sort after the result items.
      if (typedA == null || typedB == null)
      {
        return typedA == null ? (typedB == null ? 0 : 1) : -1;
      }
      var isDescendingSortDirection = this.SortDirection == ListSortDirection.Descending;
      var result = CompareInternal(typedA, typedB, this.SortMemberPath, isDescendingSortDirection);
      if (result == 0 && this.SortFallbackPropertyName != null &&
          !string.Equals(this.SortMemberPath, this.SortFallbackPropertyName, StringComparison.OrdinalIgnoreCase))
      {
        result = CompareInternal(typedA, typedB, this.SortFallbackPropertyName, isDescendingSortDirection);
      }
      return result;
    }

    protected abstract int CompareInternal(T a, T b, string sortMemberPath, bool isDescendingSortDirection);
  }
}
