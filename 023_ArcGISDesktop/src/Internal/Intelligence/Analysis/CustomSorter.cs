using System;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Analysis
{
  /// <seealso cref="ArcGIS.Desktop.Internal.Intelligence.Analysis.LinkChartAnalysisResultItemSorterBase{ArcGIS.Desktop.Intelligence.Models.LinkChartAnalysisNeighborhoodResultItem}" />
  internal sealed class NeighborhoodSorter : LinkChartAnalysisResultItemSorterBase<LinkChartAnalysisNeighborhoodResultItem>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NeighborhoodSorter" /> class.
    /// </summary>
    public NeighborhoodSorter() : base(LinkChartAnalysisNeighborhoodResultItem.CustomSortPropertyNamesSet, LinkChartAnalysisNeighborhoodResultItem.CustomSortFallbackPropertyName)
    {
      // Default column for neighborhood results; it must match a case below, otherwise all rows
      // compare equal.
      this.SortMemberPath = "Name";
    }

    /// <summary>
    /// Compares the specified <see cref="LinkChartAnalysisNeighborhoodResultItem" /> objects and returns a value indicating whether
    /// one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="a">The first <see cref="LinkChartAnalysisNeighborhoodResultItem" /> object to compare.</param>
    /// <param name="b">The second <see cref="LinkChartAnalysisNeighborhoodResultItem" /> object to compare.</param>
    /// <param name="sortMemberPath">The property name to sort.</param>
    /// <returns>
    /// Less than 0 if a less than b, 0 if equal, and greater than 0 if greater.
    /// </returns>
    protected override int CompareInternal(LinkChartAnalysisNeighborhoodResultItem a, LinkChartAnalysisNeighborhoodResultItem b, string sortMemberPath, bool isDescendingSortDirection)
    {
      int result = 0;
      // When the base check rejects the pair or column, 0 is returned before any property is read
      // and no direction is applied.
      if (!this.CanCompareInternal(a, b, sortMemberPath))
      {
        return result;
      }

      try
      {
        // Unlisted column names fall to the default case and compare equal rather than throwing.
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

      // Negating after the try block reverses every ordering, for example 1 becomes -1, while 0
      // stays 0 for equal, failed or unknown comparisons.
      if (isDescendingSortDirection)
      {
        result *= -1;
      }
      return result;
    }
  }

  /// <seealso cref="ArcGIS.Desktop.Internal.Intelligence.Analysis.LinkChartAnalysisResultItemSorterBase{ArcGIS.Desktop.Intelligence.Models.LinkChartAnalysisCompareNeighborhoodResultItem}" />
  internal sealed class CompareNeighborhoodSorter : LinkChartAnalysisResultItemSorterBase<LinkChartAnalysisCompareNeighborhoodResultItem>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CompareNeighborhoodSorter" /> class.
    /// </summary>
    public CompareNeighborhoodSorter() : base(LinkChartAnalysisCompareNeighborhoodResultItem.CustomSortPropertyNamesSet, LinkChartAnalysisCompareNeighborhoodResultItem.CustomSortFallbackPropertyName)
    {
      // Default column for comparison results; must name one of the cases handled in
      // CompareInternal.
      this.SortMemberPath = "Name";
    }

    /// <summary>
    /// Compares the specified <see cref="LinkChartAnalysisCompareNeighborhoodResultItem" /> objects and returns a value indicating whether
    /// one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="a">The first <see cref="LinkChartAnalysisCompareNeighborhoodResultItem" /> object to compare.</param>
    /// <param name="b">The second <see cref="LinkChartAnalysisCompareNeighborhoodResultItem" /> object to compare.</param>
    /// <param name="sortMemberPath">The property name to sort.</param>
    /// <returns>
    /// Less than 0 if a less than b, 0 if equal, and greater than 0 if greater.
    /// </returns>
    protected override int CompareInternal(LinkChartAnalysisCompareNeighborhoodResultItem a, LinkChartAnalysisCompareNeighborhoodResultItem b, string sortMemberPath, bool isDescendingSortDirection)
    {
      int result = 0;
      if (!this.CanCompareInternal(a, b, sortMemberPath))
      {
        return result;
      }

      try
      {
        // Same columns as the neighborhood sorter plus TargetNode; any other name compares equal.
        switch (sortMemberPath)
        {
          case "Name":
            result = StringsComparer.Compare(a.Name, b.Name);
            break;
          case "SourceNode":
            result = StringsComparer.Compare(a.SourceNode, b.SourceNode);
            break;
          case "TargetNode":
            result = StringsComparer.Compare(a.TargetNode, b.TargetNode);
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

      // Descending order is obtained by flipping the sign, so ties and failures remain 0.
      if (isDescendingSortDirection)
      {
        result *= -1;
      }

      return result;
    }
  }

  /// <seealso cref="ArcGIS.Desktop.Internal.Intelligence.Analysis.LinkChartAnalysisResultItemSorterBase{ArcGIS.Desktop.Intelligence.Models.LinkChartPathResultItem}" />
  internal sealed class PathSorter : LinkChartAnalysisResultItemSorterBase<LinkChartPathResultItem>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PathSorter" /> class.
    /// </summary>
    public PathSorter() : base(LinkChartPathResultItem.CustomSortPropertyNamesSet, LinkChartPathResultItem.CustomSortFallbackPropertyName)
    {
      // Paths are sorted by node count until the user picks another column.
      this.SortMemberPath = "TotalNodes";
    }

    /// <summary>
    /// Compares the specified <see cref="LinkChartPathResultItem" /> objects and returns a value indicating whether
    /// one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="a">The first <see cref="LinkChartPathResultItem" /> object to compare.</param>
    /// <param name="b">The second <see cref="LinkChartPathResultItem" /> object to compare.</param>
    /// <param name="sortMemberPath">The property name to sort.</param>
    /// <returns>
    /// Less than 0 if a less than b, 0 if equal, and greater than 0 if greater.
    /// </returns>
    protected override int CompareInternal(LinkChartPathResultItem a, LinkChartPathResultItem b, string sortMemberPath, bool isDescendingSortDirection)
    {
      int result = 0;
      if (!this.CanCompareInternal(a, b, sortMemberPath))
      {
        return result;
      }

      try
      {
        // Numeric columns use CompareTo and text columns use StringsComparer; names not listed
        // here compare equal.
        switch (sortMemberPath)
        {
          case "PathId":
            result = a.PathId.CompareTo(b.PathId);
            break;
          case "Name":
            result = StringsComparer.Compare(a.Name, b.Name);
            break;
          case "SourceNode":
            result = StringsComparer.Compare(a.SourceNode, b.SourceNode);
            break;
          case "TargetNode":
            result = StringsComparer.Compare(a.TargetNode, b.TargetNode);
            break;
          case "TotalNodes":
            result = a.TotalNodes.CompareTo(b.TotalNodes);
            break;
          case "TotalEdges":
            result = a.TotalEdges.CompareTo(b.TotalEdges);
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

      // Sign inversion applies the descending direction; a 0 result is unaffected.
      if (isDescendingSortDirection)
      {
        result *= -1;
      }
      return result;
    }
  }
}
