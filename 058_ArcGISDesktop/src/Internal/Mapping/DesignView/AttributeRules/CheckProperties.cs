using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>A rule's check parameters (the reviewer checks' settings), by key.</summary>
  internal class CheckProperties
  {
    public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

    /// <summary>Takes every key and value of the engine's property set (none when it is null).</summary>
    public void Load(INativePropertySet properties)
    {
      for (int i = 0; i < (properties?.Count() ?? 0); i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        Parameters[key] = value;
      }
    }
  }
}
