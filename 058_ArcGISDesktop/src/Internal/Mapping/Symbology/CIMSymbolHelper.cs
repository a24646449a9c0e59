using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The CIM definitions behind a layer's symbology.</summary>
  public static class CIMSymbolHelper
  {
    /// <summary>The layer's definition as a basic feature layer; null for none or another kind.</summary>
    public static ArcGIS.Core.CIM.CIMBasicFeatureLayer GetCIMBasicFeatureLayer(Layer layer) => layer?.GetDefinition() as ArcGIS.Core.CIM.CIMBasicFeatureLayer;
  }
}
