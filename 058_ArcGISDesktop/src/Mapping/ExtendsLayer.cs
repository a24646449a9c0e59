using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What a layer's data connection tells about it.</summary>
  public static class ExtendsLayer
  {
    /// <summary>True when the layer's data comes from a feature service.</summary>
    public static bool IsFeatureServiceLayer(this FeatureLayer layer)
    {
      return layer?.GetDataConnection() is CIMStandardDataConnection connection && connection.WorkspaceFactory == WorkspaceFactory.FeatureService;
    }
  }
}
