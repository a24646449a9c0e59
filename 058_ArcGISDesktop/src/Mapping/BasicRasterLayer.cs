using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a raster: a raster dataset or an image service.</summary>
  public abstract partial class BasicRasterLayer : Layer
  {
    internal BasicRasterLayer() { }

    /// <summary>The raster the layer draws, as the engine opened it; null when it has none.</summary>
    public Raster GetRaster()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.RasterLayerService.GetRasterHandle(ProjectID, Map?.URI, URI);
      return global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<Raster>(handle);
    }

    /// <summary>The colorizer of the layer's definition.</summary>
    public CIMRasterColorizer GetColorizer() => (GetDefinition() as CIMRasterLayer)?.Colorizer;
  }

  /// <summary>A layer that draws a raster dataset.</summary>
  public sealed class RasterLayer : BasicRasterLayer
  {
    internal RasterLayer() { }
  }

  /// <summary>A layer that draws an image service.</summary>
  public partial class ImageServiceLayer : BasicRasterLayer
  {
    internal ImageServiceLayer() { }
  }
}
