using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class DisplaySettings
  {
    /// <summary>The number of cache slices a simulation keeps by default, as the engine's display settings hold it (0 when the engine has none).</summary>
    public int SimulationCacheNumberOfSlices => ServiceManager.Find<IDisplaySettingsService>()?.SimulationCacheNumberOfSlices ?? 0;
  }
}
