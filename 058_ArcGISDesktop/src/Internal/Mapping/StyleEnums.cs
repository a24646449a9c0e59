/*
 * Numbered style browsing options: content filters, grouping, sorting, and the kinds a style can
 * be.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum StyleContentFilterType
  {
    NoFilter = 0,
    Model = 1,
    Picture = 2,
    Shape = 3,
    ColorRamp = 4,
    Mesh = 5
  }

  public enum StyleGroupOption
  {
    NoGrouping = 0,
    GroupByStyle = 1,
    GroupByCategory = 2
  }

  public enum StyleSortingOption
  {
    SortByID = 0,
    SortByName = 1
  }

  public enum StyleType
  {
    /// <summary>
    /// Invalid is -1, so default(StyleType) is Personal (0), not Invalid.
    /// </summary>
    Invalid = -1,
    Personal = 0,
    User = 1,
    Core = 2,
    Mobile = 3,
    Web = 4
  }
}
