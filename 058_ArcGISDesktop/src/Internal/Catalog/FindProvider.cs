namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A source that finds places for the locate and find views (a locator, or layers searched by
  /// their fields). The mapping module's find views take and edit lists of them.
  /// </summary>
  public class FindProvider
  {
  }
}
