using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    private IPointCloudLayerService _pointCloudLayerService;

    /// <summary>The engine's service for point cloud layers (their renderers, filters, statistics and labels).</summary>
    internal IPointCloudLayerService PointCloudLayerService => FindService(ref _pointCloudLayerService);
  }
}
