using ArcGIS.Desktop.DataSourcesRaster.RasterEditing;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    // Taken out of the module's main piece (still out), with its lines unchanged.
    internal static PixelEditor PixelEditor
    {
      get { return PixelEditor.Instance; }
    }
  }
}
