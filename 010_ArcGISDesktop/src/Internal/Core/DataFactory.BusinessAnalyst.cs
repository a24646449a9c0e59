using System;

using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public static partial class DataFactory
  {
    /// <summary>
    /// Whether <see cref="GetDataset"/> opens a dataset for the item: a feature dataset, feature
    /// class, relationship class or table lying in a geodatabase. Opens nothing.
    /// </summary>
    public static bool CanGetDataset(Item item)
    {
      if (item == null || string.IsNullOrEmpty(item.Path))
        return false;
      string workspacePath = GetWorkspacePath(item.Path);
      if (workspacePath == null || string.Equals(workspacePath, item.Path, StringComparison.OrdinalIgnoreCase))
        return false;
      string typeID = item.TypeID;
      return ItemInfoHelper.IsFeatureDataset(typeID) || ItemInfoHelper.IsFeatureClass(typeID)
        || ItemInfoHelper.IsRelationshipClass(typeID) || ItemInfoHelper.IsTable(typeID);
    }
  }
}
