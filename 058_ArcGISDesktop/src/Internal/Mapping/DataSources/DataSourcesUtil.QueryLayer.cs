using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  internal static partial class DataSourcesUtil
  {
    /// <summary>The name a query layer made from the query takes: the name of the table the query reads, as the engine finds it in the database of the connection.</summary>
    internal static Task<string> QueryLayerGenerateNameFromQuery(string sourceConnectionXml, string query) =>
      QueuedTask.Run(() => MappingModule.Current.QueryTableService.GetTableNameFromQuery(sourceConnectionXml, query));
  }
}
