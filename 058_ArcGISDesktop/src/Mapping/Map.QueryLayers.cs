using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// Builds the data connection of a query layer on the worker thread: the connection's XML,
    /// and whether its extent must still be found. The engine names the materialized view by its
    /// query and reaches a cloud data warehouse through the source connection.
    /// </summary>
    internal Task<(string connection, bool calculateExtent)> BuildQueryLayerDataConnectionAsync(
      CancelableProgressor progressor,
      string workspaceConnectionXml,
      string name,
      string materializedViewName,
      string query,
      string materializedViewQuery,
      string oidFields,
      mitaDorType shapeType,
      int materializedViewExpiration,
      int srid,
      string spatialReferenceXml,
      bool isTableBased,
      bool isCloudDataWarehouse,
      bool userDefinedExtent,
      double[] extentVals,
      bool hasM,
      bool hasZ,
      bool showUI = false)
    {
      return QueuedTask.Run(() =>
      {
        string connection = MappingModule.Current.QueryTableService.BuildQueryLayerDataConnection(workspaceConnectionXml, name, query,
          materializedViewQuery, oidFields, shapeType, materializedViewExpiration, srid, spatialReferenceXml, isTableBased,
          userDefinedExtent, extentVals, hasM, hasZ, out bool calculateExtent);
        return (connection, calculateExtent);
      }, progressor);
    }
  }
}
