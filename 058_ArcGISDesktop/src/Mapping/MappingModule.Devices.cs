using ArcGIS.Desktop.Internal.Mapping.M3D;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    private DeviceManager _deviceManager;

    /// <summary>The 3D mice and their button mappings, made on first use.</summary>
    internal DeviceManager DeviceManager => _deviceManager ??= new DeviceManager();
  }
}
