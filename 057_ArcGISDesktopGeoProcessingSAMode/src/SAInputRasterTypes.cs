namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability model's input raster types; SAModelsUtil's run on the portal imports it
  /// statically and reads none of its names yet.
  /// </summary>
  internal static class SAInputRasterTypes
  {
  }
}
