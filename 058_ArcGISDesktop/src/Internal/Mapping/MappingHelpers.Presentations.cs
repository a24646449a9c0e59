using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class MappingHelpers
  {
    /// <summary>Whether color management is on in the display options (the engine's display settings; off when the service is not there).</summary>
    internal static bool GetIsColorManagementEnabled() => ServiceManager.Find<IDisplaySettingsService>()?.EnableColorManagement ?? false;
  }
}
