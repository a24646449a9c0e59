using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>Whether the user's settings switch the debug keys on (read once by the mapping module).</summary>
    public static bool AreDebugKeysEnabled => MappingModule.Current?.DebugKeysEnabled ?? false;
  }
}
