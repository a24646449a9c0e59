using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The display options that the chart and map pages read from the engine's display settings.</summary>
  public static class DisplaySettingsInternal
  {
    /// <summary>Whether rolling the mouse wheel forward zooms in (the engine's setting; true when the service is not there).</summary>
    public static bool MouseWheelZoomsIn => ServiceManager.Find<IDisplaySettingsService>()?.MouseWheelZoomsIn ?? true;
  }
}
