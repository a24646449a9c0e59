using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// A category of the raster functions gallery; system categories cannot be renamed.
  /// </summary>
  internal class RasterFunctionCategoryViewModel : PropertyChangedBase
  {
    public bool IsSystemCategory { get; set; }
  }
}
