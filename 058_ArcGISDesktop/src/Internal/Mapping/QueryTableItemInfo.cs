using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>An item that adds a query layer: the item, the workspace factory of its connection and whether the item is a query layer's XML.</summary>
  internal sealed class QueryTableItemInfo
  {
    internal QueryTableItemInfo(ItemInfoValue itemInfoValue, string workspaceFactoryProgID, bool isXmlQueryTableInfo)
    {
      ItemInfoValue = itemInfoValue;
      WorkspaceFactoryProgID = workspaceFactoryProgID;
      IsXmlQueryTableInfo = isXmlQueryTableInfo;
    }

    internal ItemInfoValue ItemInfoValue { get; }

    internal string WorkspaceFactoryProgID { get; }

    internal bool IsXmlQueryTableInfo { get; }
  }
}
