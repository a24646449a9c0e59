using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>A layer or table of a service, as the service's JSON lists it.</summary>
  internal class OnlineItemDeserializeSubLayerItem
  {
    public string ID { get; set; }
    public string Name { get; set; }
    public List<int> SubLayerIDs { get; set; }
  }

  /// <summary>A dataset or child service of a service catalog, as its JSON lists it.</summary>
  internal class OnlineItemDeserializeCatalogServiceItem
  {
    public string Name { get; set; }
    public string Type { get; set; }
    public string Url { get; set; }
  }
}
