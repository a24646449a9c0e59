namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The names of an item's properties as a catalog item's view shows them; the change detection page looks a raster up by its URI.</summary>
  internal static class ItemVisualProps
  {
    public const string URI = "URI";
  }
}
