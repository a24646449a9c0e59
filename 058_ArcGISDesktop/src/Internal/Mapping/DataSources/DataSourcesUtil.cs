using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  /// <summary>What the data source pages and the contents ask of data source items.</summary>
  internal static partial class DataSourcesUtil
  {
    /// <summary>Whether the item is a table of a feature service (hosted or not, spatiotemporal or not).</summary>
    internal static bool IsItemInfoTypeIDFeatureServiceTable(ItemInfoValue itemInfoValue)
    {
      string typeID = itemInfoValue.typeID;
      return typeID != null && typeID.StartsWith("portal_url_featureservice") && typeID.EndsWith("_table");
    }
  }
}
