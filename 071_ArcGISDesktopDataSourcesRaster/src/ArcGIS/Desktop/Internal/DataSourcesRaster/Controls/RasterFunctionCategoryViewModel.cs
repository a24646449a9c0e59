using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// A category of the raster functions gallery; system categories cannot be renamed.
  /// </summary>
  internal class RasterFunctionCategoryViewModel : PropertyChangedBase
  {
    public bool IsSystemCategory { get; set; }

    /// <summary>The category shown.</summary>
    public RasterFunctionCategory Category { get; set; }

    public string Name => Category?.Name;

    /// <summary>The category's functions, in the registry's order.</summary>
    public ObservableCollection<RasterFunctionItemViewModel> FunctionItems { get; } = new ObservableCollection<RasterFunctionItemViewModel>();
  }
}
