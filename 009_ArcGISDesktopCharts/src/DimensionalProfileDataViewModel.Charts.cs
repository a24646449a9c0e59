using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.Charts
{
  internal partial class DimensionalProfileDataViewModel
  {
    /// <summary>The raster data sources module, read here by the name the module gives it.</summary>
    private static IInternalDataSourcesRasterModule DataSourceRasterInternal => ChartsModule.DataSourceRasterInternal;
  }
}
