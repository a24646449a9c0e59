namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The kind of data store an item's type id names, for callers (the analyst's statistical data
  /// collections) that open the item's data themselves.
  /// </summary>
  public partial class ItemCacheFactory
  {
    public enum TYPEID_CAT
    {
      CAT_UNKNOWN,
      CAT_ESRISHAPEFILE,
      CAT_FILEGDB,
      CAT_SDEDB,
    }

    /// <summary>
    /// The store a type id belongs to, read from its prefix or suffix as the catalog names them
    /// ("shapefile_polygon", "fgdb_fc_point", "egdb_table", "dataset_fgdb" ...).
    /// </summary>
    public static TYPEID_CAT GetTypeIDCategory(string typeID)
    {
      if (string.IsNullOrEmpty(typeID))
        return TYPEID_CAT.CAT_UNKNOWN;
      if (typeID.StartsWith("shapefile_"))
        return TYPEID_CAT.CAT_ESRISHAPEFILE;
      if (typeID.StartsWith("fgdb_") || typeID.EndsWith("_fgdb"))
        return TYPEID_CAT.CAT_FILEGDB;
      if (typeID.StartsWith("egdb_") || typeID.EndsWith("_egdb"))
        return TYPEID_CAT.CAT_SDEDB;
      return TYPEID_CAT.CAT_UNKNOWN;
    }
  }
}
