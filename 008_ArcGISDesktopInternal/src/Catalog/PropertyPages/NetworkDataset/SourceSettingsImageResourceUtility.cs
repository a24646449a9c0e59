using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public static class SourceSettingsImageResourceUtility
  {
    /// <summary>The image resource key of a network element type, e.g. "NetworkElementTypeEdge16"; none for an unknown type.</summary>
    public static string NetworkElementTypeEnumValueToImageResourceKey(esriNetworkElementType elementType) => elementType switch
    {
      esriNetworkElementType.esriNETJunction => "NetworkElementTypeJunction16",
      esriNetworkElementType.esriNETEdge => "NetworkElementTypeEdge16",
      esriNetworkElementType.esriNETTurn => "NetworkElementTypeTurn16",
      _ => null,
    };
  }
}
