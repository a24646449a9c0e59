using System;
using ArcGIS.Core.Data.Analyst3D;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws the points of a LAS dataset.</summary>
  public class LasDatasetLayer : SurfaceLayer
  {
    internal LasDatasetLayer() { }

    /// <summary>The LAS dataset the layer draws, as the engine opens it; null when it has none (worker thread).</summary>
    public LasDataset GetLasDataset()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.Analyst3DLayerService.GetLasDataset(ProjectID, URI);
      return global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<LasDataset>(handle);
    }
  }

  /// <summary>
  /// The class the mapping module makes for a CIMLASDatasetLayer (it finds a layer's class by its CIM type
  /// without the CIM prefix).
  /// </summary>
  internal sealed class LASDatasetLayer : LasDatasetLayer
  {
    private LASDatasetLayer() { }
  }
}
