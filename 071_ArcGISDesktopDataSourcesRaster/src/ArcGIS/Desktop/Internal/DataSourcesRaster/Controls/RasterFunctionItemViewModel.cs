using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// A raster function entry of the raster functions gallery, the data context of its list items.
  /// </summary>
  public class RasterFunctionItemViewModel : PropertyChangedBase
  {
  }
}
