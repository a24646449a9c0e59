/*
 * Resolves a path or URL string into a CIMDataConnection or its XML by trying sources in turn: the
 * item info for the path, then the item info service for http or https URLs, then a connection
 * built by hand for the "memory" workspace. The synchronous methods check the calling thread
 * before doing anything else, and the Async variants wrap them in QueuedTask.Run so UI code can
 * await them. Failures inside the lookups end as null or an empty string rather than an exception.
 * The extension methods classify workspace connections by their factory and pull dataset names out
 * of the CIM connection subtypes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Helpers
{
  public static class DataConnectionHelper
  {
    public static string GetDataConnectionXMLFromUrl(string value)
    {
      // The thread check sits outside the try, so calling from the wrong thread throws instead of
      // returning an empty string.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (string.IsNullOrWhiteSpace(value))
        return string.Empty;

      try
      {
        if (value.IndexOf("http:") != 0 && value.IndexOf("https:") != 0)
          return string.Empty;

        string layerUrl = null;
        string[] tokens = value.Split(@"\", StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length > 1)
          layerUrl = tokens[0] + "//" + String.Join('/', tokens.Skip(1).ToArray());
        else
          layerUrl = value;

        // The trim is applied to layerUrl, which is not passed on; the service call below always
        // receives the untouched value.
        int baseUrlIndex = layerUrl.IndexOf(@"/ImageServer");
        if(baseUrlIndex != -1)
          layerUrl = layerUrl.Substring(0, baseUrlIndex + @"/ImageServer".Length);

        IItemInfoService itemInfoService = ServiceManager.Find<IItemInfoService>();
        string itemInfoStr = null;
        // The XML arrives through the ref argument and is returned as is, so a caller may get null
        // as well as empty; any exception from the lookup or this call lands in the catch and
        // gives an empty string.
        itemInfoService.GetDataConnectionFromURL(value, ref itemInfoStr);
        return itemInfoStr;
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Same URL route as above, then deserializes the XML; empty XML or a deserialization failure
    /// both give null.
    /// </summary>
    public static CIMDataConnection GetDataConnectionFromUrl(string value)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      try
      {
        var itemInfoStr = GetDataConnectionXMLFromUrl(value);
        if (string.IsNullOrWhiteSpace(itemInfoStr))
          return null;

        return XmlUtil.DeserializeXMLEx<CIMDataConnection>(itemInfoStr, false);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Sources are tried in a fixed order: item info, then the URL service, then the memory
    /// workspace. Each later step runs only when the earlier ones produced blank XML.
    /// </summary>
    public static CIMDataConnection CreateDataConnection(string value)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        var itemInfo = ItemInfoHelper.GetItemInfoValue(value);
        string itemInfoStr = string.Empty;
        if (itemInfo.HasValue)
          itemInfoStr = ItemInfoHelper.GetDataConnectionFromItemInfoValue(itemInfo);
       
        if (string.IsNullOrWhiteSpace(itemInfoStr))
          itemInfoStr = GetDataConnectionXMLFromUrl(value);

        if (string.IsNullOrWhiteSpace(itemInfoStr))
        {
          // A memory connection is returned directly without an XML round trip; when it is null
          // the blank check below returns null.
          var cimDataConnection = CreateCIMDataConnectionForInMemoryFeatureClass(value);
          if (cimDataConnection != null)
            return cimDataConnection;
        }

        if (string.IsNullOrWhiteSpace(itemInfoStr))
          return null;

        return XmlUtil.DeserializeXMLEx<CIMDataConnection>(itemInfoStr, false);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Like CreateDataConnection but returns XML, and first retries the item info with the name
    /// prefixed by "main." in the same folder; for example "C:\data\db.geodatabase\Parcels" is
    /// retried as "C:\data\db.geodatabase\main.Parcels".
    /// </summary>
    public static string CreateDataConnectionXML(string value)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        string itemInfoStr = string.Empty;

        //value is feature class?
        var itemInfo = ItemInfoHelper.GetItemInfoValue(value);
        if(itemInfo == null)
        {
          //try the main. table i.e. the Master Table
          var dirname = System.IO.Directory.GetParent(value).FullName;
          var mainTable = "main." + System.IO.Path.GetFileName(value);
          itemInfo = ItemInfoHelper.GetItemInfoValue(System.IO.Path.Combine(dirname, mainTable));
        }

        if (itemInfo.HasValue)
          itemInfoStr = ItemInfoHelper.GetDataConnectionFromItemInfoValue(itemInfo);

        if (!string.IsNullOrWhiteSpace(itemInfoStr))
          return itemInfoStr;

        if (string.IsNullOrWhiteSpace(itemInfoStr))
          itemInfoStr = GetDataConnectionXMLFromUrl(value);

        if (!string.IsNullOrWhiteSpace(itemInfoStr))
          return itemInfoStr;

        // Reached only when both earlier sources gave blank XML; the memory connection is
        // serialized so the caller still gets XML.
        var cimDataConnection = CreateCIMDataConnectionForInMemoryFeatureClass(value);
        if (cimDataConnection != null)
          itemInfoStr = XmlUtil.SerializeCartoXObject(cimDataConnection) as string;

        // When every source fails, this is whatever empty or null value the URL step left behind.
        return itemInfoStr;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Runs the synchronous version on the queued worker via QueuedTask.Run so its thread check is
    /// met.
    /// </summary>
    public static Task<string> CreateDataConnectionXMLAsync(string value)
    {
      return QueuedTask.Run(() =>
      {
        return CreateDataConnectionXML(value);
      });
    }

    public static Task<CIMDataConnection> CreateDataConnectionAsync(string value)
    {
      return QueuedTask.Run(() =>
      {
        return CreateDataConnection(value);
      });
    }

    /// <summary>
    /// Only the prefix is checked: "memory\Roads" gives Dataset "Roads", "Memory\a\b" gives "a/b"
    /// (case is ignored and later parts are joined with '/'), and plain "memory" gives null because
    /// it has one token.
    /// </summary>
    private static CIMDataConnection CreateCIMDataConnectionForInMemoryFeatureClass(string value)
    {
      if (string.IsNullOrWhiteSpace(value))
        return null;

      try
      {
        if (value.IndexOf("memory", StringComparison.InvariantCultureIgnoreCase) != 0)
          return null;

        string[] tokens = value.Split(@"\", StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length <= 1)
          return null;

        string featureClassName = String.Join('/', tokens.Skip(1).ToArray());
       
        return new CIMStandardDataConnection()
        {
          WorkspaceFactory = WorkspaceFactory.InMemory,
          WorkspaceConnectionString = "INSTANCE_ID=GPProMemoryWorkspace",
          DatasetType = ArcGIS.Core.CIM.esriDatasetType.esriDTFeatureClass,
          Dataset = featureClassName
        };
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Returns only the table part of the dataset; for a SQL query every '%' is stripped, so
    /// "%Parcels%" becomes "Parcels". A null connection or an unlisted subtype matches no case and
    /// falls to the default null.
    /// </summary>
    internal static string GetBaseTableNameFromConnection(this CIMDataConnection sourceConnection)
    {

      switch (sourceConnection)
      {
        case CIMStandardDataConnection cimStandardDataConnection:
          return cimStandardDataConnection.Dataset;

        case CIMFeatureDatasetDataConnection cimFeatureDatasetDataConnection:
          return cimFeatureDatasetDataConnection.Dataset;

        case CIMSqlQueryDataConnection cimSqlQueryDataConnection:
          return cimSqlQueryDataConnection.Dataset?.Replace("%", "");

        case CIMStreamServiceDataConnection cimStreamServiceDataConnection:
          return cimStreamServiceDataConnection.Dataset;

        case CIMKnowledgeGraphTableDataConnection cimKgTableDataConnection:
          return cimKgTableDataConnection.Dataset;

        default:
          return null;
      }
    }

    /// <summary>
    /// Unlike GetBaseTableNameFromConnection, this prefixes the container: a feature dataset gives
    /// "Transport\Roads" and a SQL query gives its query text, a backslash, then the unstripped
    /// Dataset. It also covers NetCDF connections.
    /// </summary>
    internal static string GetDatasetNameFromConnection(this CIMDataConnection sourceConnection)
    {
      switch (sourceConnection)
      {
        case CIMStandardDataConnection cimStandardDataConnection:
          return cimStandardDataConnection.Dataset;

        case CIMFeatureDatasetDataConnection cimFeatureDatasetDataConnection:
          return cimFeatureDatasetDataConnection.FeatureDataset + "\\" + cimFeatureDatasetDataConnection.Dataset;

        case CIMSqlQueryDataConnection cimSqlQueryDataConnection:
          return cimSqlQueryDataConnection.SqlQuery + "\\" + cimSqlQueryDataConnection.Dataset;

        case CIMNetCDFStandardDataConnection cimRasterCatalogueDataConnection:
          return cimRasterCatalogueDataConnection.Dataset;

        case CIMStreamServiceDataConnection cimStreamServiceDataConnection:
          //value used by stream services
          return cimStreamServiceDataConnection.Dataset;

        case CIMKnowledgeGraphTableDataConnection cimKgTableDataConnection:
          return cimKgTableDataConnection.Dataset;

        default:
          return null;
      }
    }

    /// <summary>
    /// Each Is* check returns false for a null connection and otherwise compares WorkspaceFactory
    /// alone, except the mobile geodatabase and GeoPackage checks.
    /// </summary>
    internal static bool IsFeatureService(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return (cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.FeatureService);
    }

    internal static bool IsShapeFile(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return (cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Shapefile);
    }

    internal static bool IsSDE(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return (cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.SDE);
    }

    internal static bool IsFileGDB(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return (cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.FileGDB);
    }

    internal static bool IsMobileGDB(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      // Both this check and IsGeopackage require the Sqlite factory and then look for a
      // case-sensitive extension in the connection string, so IsSqlite is also true for anything
      // either of them accepts.
      return ((cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Sqlite) &&
        cimWorkspaceConnection.WorkspaceConnectionString.Contains(".geodatabase"));
    }

    internal static bool IsSqlite(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Sqlite;
    }

    internal static bool IsGeopackage(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return ((cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Sqlite) &&
        cimWorkspaceConnection.WorkspaceConnectionString.Contains(".gpkg"));
    }

    internal static bool IsExcel(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Excel;
    }

    internal static bool IsTextFile(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Text;
    }

    internal static bool IsCad(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Cad;
    }

    internal static bool IsInMemoryDB(this CIMWorkspaceConnection cimWorkspaceConnection)
    {
      if (cimWorkspaceConnection == null) return false;
      return cimWorkspaceConnection.WorkspaceFactory == WorkspaceFactory.InMemory;
    }

    /// <summary>
    /// True when the map member's data lives in the "memory" workspace.
    /// </summary>
    internal static bool IsInMemoryMapMember(this MapMember mapMember)
    {
      // False when the map member is null or its connection is not a standard connection, because
      // the null comparison never equals InMemory.
      return (mapMember?.GetDataConnection() as CIMStandardDataConnection)?.WorkspaceFactory == WorkspaceFactory.InMemory;
    }
  }
}
