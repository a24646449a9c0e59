using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>The checks the data management assistant makes on the items it is asked to open.</summary>
  internal static class AssistantUtilities
  {
    /// <summary>
    /// Whether the item lies in a geodatabase: file and mobile geodatabase content by its type; content of a database
    /// reached through a connection by the connection's IS_GEODATABASE property. Runs on the worker thread.
    /// </summary>
    internal static Task<bool> GetIsGeodatabaseFromItemInfoValueAsync(ItemInfoValue iiv) => QueuedTask.Run(() =>
    {
      string type = iiv.type ?? string.Empty;
      if (type.Contains("fgdb") || type.Contains("mgdb"))
        return true;
      var properties = GeoDatabaseModule.ItemInfoService?.GetConnectionPropertiesFromItemInfo(ref iiv);
      if (properties == null || !properties.ContainsKey("IS_GEODATABASE"))
        return false;
      return DatabaseConnectionUtil.GetIsGeodatabase(new[] { "IS_GEODATABASE=" + properties.GetValue("IS_GEODATABASE") });
    });

    /// <summary>A file, mobile or enterprise geodatabase workspace (as GDBProjectItem tells it).</summary>
    internal static bool IsGeodatabase(this Item item) => item?.TypeID is "database_fgdb" or "database_mgdb" or "database_egdb";

    /// <summary>A SQLite database workspace (as GDBProjectItem tells it).</summary>
    internal static bool IsSqliteDatabase(this Item item) => item?.TypeID == "database_sqlite";

    /// <summary>A feature dataset (as ItemInfoHelper tells it).</summary>
    internal static bool IsFeatureDataset(this Item item) => ItemInfoHelper.IsFeatureDataset(item);
  }
}
