/*
 * Plain holder of two internal integers and an Item result array.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public class SearchResults
  {
    internal int NextStart;
    internal int TotalCount;
    internal ArcGIS.Desktop.Core.Item[] Results;
  }
}
