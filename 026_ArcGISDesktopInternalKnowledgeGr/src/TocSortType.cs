/*
 * Four sort orders, Alpha or Count, each ascending or descending.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum TocSortType
  {
    AlphaAscending,
    AlphaDescending,
    CountAscending,
    CountDescending,
  }
}
