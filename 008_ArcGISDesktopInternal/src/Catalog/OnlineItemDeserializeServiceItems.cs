using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>A layer or table of a service, as the service's JSON lists it.</summary>
  internal class OnlineItemDeserializeSubLayerItem
  {
    public string ID { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
    public string GeometryType { get; set; }
    public List<int> SubLayerIDs { get; set; }

    /// <summary>
    /// The layer (a group when it has sub layers, or a table) as an item under its service's item:
    /// its address is the service's followed by its id, and its type id follows the service's kind,
    /// the controller dataset it belongs to and the layer's own kind.
    /// </summary>
    public Item CreateModel(string serviceUrl, string serviceTypeID, string serviceID, string propertyNames, string propertyValues,
      bool isTable, bool isGroup, string parentLayerID, ConfigurationKeywordType containerType = ConfigurationKeywordType.ConfigurationKeywordGeneral)
    {
      string url = (serviceUrl ?? string.Empty).TrimEnd('/') + "/" + ID;
      var iiv = new ItemInfoValue
      {
        guid = serviceID + "_" + ID,
        name = Name,
        title = Name,
        url = url,
        catalogPath = url,
        type = Type ?? string.Empty,
        isContainer = isGroup ? "true" : "false",
        propertyNames = propertyNames,
        propertyValues = propertyValues,
        typeID = GetTypeID(serviceTypeID ?? string.Empty, isTable, isGroup, parentLayerID, containerType)
      };
      if (isGroup)
        return new OnlineSubGroupLayerItem(iiv, ID, SubLayerIDs, parentLayerID, containerType);
      return new OnlineSubLayerItem(iiv, ID, parentLayerID, containerType);
    }

    private string GetTypeID(string serviceTypeID, bool isTable, bool isGroup, string parentLayerID, ConfigurationKeywordType containerType)
    {
      string hosted = serviceTypeID.Contains("_hosted") ? "_hosted" : string.Empty;
      string controller = containerType switch
      {
        ConfigurationKeywordType.ConfigurationKeywordUtilityNetwork => "utilitynetwork",
        ConfigurationKeywordType.ConfigurationKeywordParcelDataset => "parceldataset",
        ConfigurationKeywordType.ConfigurationKeywordTopology => "topology",
        _ => null
      };
      if (isTable)
        return "portal_sub_table";
      if (isGroup)
        return controller == null ? "portal_sublayer_group" : $"portal_sublayer_group_{controller}{hosted}";
      // The controller dataset's own layer (it stands as its own container).
      if (controller != null && parentLayerID == ID)
        return $"portal_sublayer_{controller}{hosted}";
      if (serviceTypeID.StartsWith("portal_url_mapimage"))
        return "portal_sublayer_mapimage";
      if (serviceTypeID.StartsWith("portal_url_mapservice"))
        return "portal_sublayer_map" + hosted;
      if (serviceTypeID.StartsWith("portal_url_sceneservice"))
        return "portal_sublayer_scene";
      if (serviceTypeID.StartsWith("portal_url_imageservice"))
        return "portal_sublayer_image";
      string kind = Type switch
      {
        "Annotation Layer" => "_anno",
        "Dimension Layer" => "_dimension",
        "Catalog Layer" => "_catalog_dataset",
        "Trace Network Layer" => "_trace_network",
        _ => GeometryType switch
        {
          "esriGeometryPoint" or "esriGeometryMultipoint" => "_point",
          "esriGeometryPolyline" => "_line",
          "esriGeometryPolygon" => "_polygon",
          "esriGeometryMultiPatch" => "_multipatch",
          _ => string.Empty
        }
      };
      return "portal_sublayer_feature" + hosted + kind;
    }
  }

  /// <summary>A dataset or child service of a service catalog, as its JSON lists it.</summary>
  internal class OnlineItemDeserializeCatalogServiceItem
  {
    public string Name { get; set; }
    public string Type { get; set; }
    public string Url { get; set; }
  }
}
