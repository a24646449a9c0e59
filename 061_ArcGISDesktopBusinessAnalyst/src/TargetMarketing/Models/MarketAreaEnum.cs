namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
  /// <summary>
  /// How the market area of a target marketing analysis is given: the map's current extent, a
  /// polygon layer or standard geographies (the choices the market area page offers).
  /// </summary>
  public enum MarketAreaEnum
  {
    CurrentExtent,
    PolygonalLayer,
    StandardGeography
  }
}
