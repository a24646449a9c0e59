/*
 * An integer range filter with minimum and maximum, mergeable with another.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IRangeFilter : IFilter
  {
    int MinValue { get; }
    int MaxValue { get; }
    IRangeFilter Merge(IRangeFilter other);
  }
}
