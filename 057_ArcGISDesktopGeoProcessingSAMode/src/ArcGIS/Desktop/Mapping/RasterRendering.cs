namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The raster rendering helpers that SAModelsUtil's colorizer piece imports statically; it reads
  /// none of their names yet.
  /// </summary>
  internal static class RasterRendering
  {
  }
}
