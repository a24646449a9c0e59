/*
 * Defines where a search looks, from the project to all locations, and which target it runs
 * against.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum SearchContainer
  {
    CurrentProject,
    CurrentContainer,
    AbsolutePath,
    None,
    All
  }

  public enum SearchTargetType
  {
    Local,
    Online,
    Enterprise,
    All,
    Catalog,
    Ready
  }
}
