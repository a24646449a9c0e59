namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryUtils
  {
    // The raster type names the wizard compares; a tiled imagery layer source is read as a raster dataset.
    internal const string RTNameRasterDataset = "Raster Dataset";
    internal const string RTNameTiledImageryLayer = "Tiled Imagery Layer";
  }
}
