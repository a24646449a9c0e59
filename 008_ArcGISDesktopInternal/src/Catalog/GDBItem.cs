using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// An item inside a database (feature class, table, feature dataset, relationship class ...) or a file or
  /// mobile geodatabase browsed in a folder. Its registration with the geodatabase and its connection's kind
  /// are read from the engine when first asked for; null while unknown.
  /// </summary>
  public class GDBItem : ItemInfo, IDatabaseItem
  {
    private bool? _isRegisteredWithGDB;

    public GDBItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    /// <summary>Whether the table or feature class is registered with the geodatabase; null when the engine can't tell.</summary>
    public bool? IsRegisteredWithGDB
    {
      get
      {
        if (!_isRegisteredWithGDB.HasValue && GeoDatabaseModule.ItemInfoService != null)
        {
          var iiv = ItemInfoValue;
          _isRegisteredWithGDB = GeoDatabaseModule.ItemInfoService.GetIsRegisteredTable(ref iiv);
        }
        return _isRegisteredWithGDB;
      }
    }

    ItemInfoValue IDatabaseItem.ItemInfoValue => ItemInfoValue;

    public bool? IsAttributedRelationship { get; internal set; }

    public bool? IsMxNRelationship { get; internal set; }

    /// <summary>Whether the table is a database view; the property pages set it as they open.</summary>
    public bool IsDatabaseView { get; set; }

    /// <summary>Whether the item lies in a database reached through a connection file; null until read.</summary>
    public bool? IsGeodatabaseConnection { get; private set; }

    /// <summary>Whether the connection is to a cloud data warehouse; null until read.</summary>
    public bool? IsCloudDataWarehouse { get; private set; }

    /// <summary>
    /// Reads whether the item at the path is reached through a connection file and whether the connection's
    /// database client is a cloud data warehouse (BigQuery, Snowflake, Redshift); the flags stay null when the
    /// engine gives no connection properties.
    /// </summary>
    public Task SetIsGeoDatabaseConnectionAndIsCloudDataWarehouse(string path)
    {
      return QueuedTask.Run(() =>
      {
        var iiv = ItemInfoValue;
        INativePropertySet properties = GeoDatabaseModule.ItemInfoService?.GetConnectionPropertiesFromItemInfo(ref iiv);
        if (properties == null)
          return;
        IsGeodatabaseConnection = !string.IsNullOrEmpty(path) && path.IndexOf(".sde", StringComparison.OrdinalIgnoreCase) >= 0;
        string dbClient = properties.ContainsKey("DBCLIENT") ? properties.GetValue("DBCLIENT") as string ?? string.Empty : string.Empty;
        IsCloudDataWarehouse = string.Equals(dbClient, Constants.DBMS_BigQuery, StringComparison.OrdinalIgnoreCase)
          || string.Equals(dbClient, Constants.DBMS_Snowflake, StringComparison.OrdinalIgnoreCase)
          || string.Equals(dbClient, "redshift", StringComparison.OrdinalIgnoreCase);
      });
    }

    public bool IsFeatureClass() => ItemInfoHelper.IsFeatureClass(TypeID);

    public bool IsFeatureDataset() => ItemInfoHelper.IsFeatureDataset(TypeID);

    /// <summary>A dataset that lives in a feature dataset and is built on its feature classes (network, topology, parcel fabric, terrain).</summary>
    public bool IsFeatureDatasetExtensionDataset()
    {
      string typeID = TypeID;
      return ItemInfoHelper.IsNetworkDataset(typeID) || ItemInfoHelper.IsUtilityNetworkDataset(typeID) || ItemInfoHelper.IsTopology(typeID)
        || ItemInfoHelper.IsParcelFabric(typeID) || ItemInfoHelper.IsTerrain(typeID);
    }

    public bool IsFileGeodatabase() => TypeID == "database_fgdb";
  }
}
