using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    private IAnalyst3DLayerService _analyst3DLayerService;

    /// <summary>The engine's service for surface layers (their TIN, terrain and LAS datasets).</summary>
    internal IAnalyst3DLayerService Analyst3DLayerService => FindService(ref _analyst3DLayerService);
  }
}
