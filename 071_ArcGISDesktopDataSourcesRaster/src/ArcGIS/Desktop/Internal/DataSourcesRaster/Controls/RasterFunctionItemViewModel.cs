using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// A raster function entry of the raster functions gallery, the data context of its list items.
  /// </summary>
  public class RasterFunctionItemViewModel : PropertyChangedBase
  {
    /// <summary>The entry's raster function (a system function or a template).</summary>
    internal RasterFunctionItem RasterFunction { get; set; }

    /// <summary>The function's ID in the raster functions registry.</summary>
    internal string FunctionID => RasterFunction?.FunctionID;

    /// <summary>The gallery that lists the entry.</summary>
    public RasterFunctionsGalleryViewModel MainGalleryVM { get; set; }
  }
}
