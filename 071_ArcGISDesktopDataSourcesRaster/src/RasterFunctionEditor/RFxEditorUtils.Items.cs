using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>The raster function item of a function's template (its path or URI); null for none.</summary>
    internal static RasterFunctionItem CreateRasterFunctionItem(string uri) =>
      string.IsNullOrEmpty(uri) ? null : new RasterFunctionItem(uri);
  }
}
