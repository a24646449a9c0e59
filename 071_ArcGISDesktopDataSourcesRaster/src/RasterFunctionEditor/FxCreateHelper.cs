namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The raster function creation helper the threshold page names (as CreateRasterHelper); its calls
  /// come with the page's use of them.
  /// </summary>
  internal static class FxCreateHelper
  {
  }
}
