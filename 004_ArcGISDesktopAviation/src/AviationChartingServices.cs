using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>The charting service's calls that the tables and view models await, run on the queued task.</summary>
  internal static class AviationChartingServices
  {
    internal static Task<string[]> GetDatasetFields(string dataConnection, string tableName, bool fullyQualifiedNames) =>
      QueuedTask.Run(() => AviationModule.AviationChartingService.GetTableFieldsFromConnection(dataConnection, tableName, fullyQualifiedNames));

    internal static Task<bool> FieldsExist(string dataConnection, string datasetName, string[] fieldsToFind) =>
      QueuedTask.Run(() => AviationModule.AviationChartingService.FieldsExist(dataConnection, datasetName, fieldsToFind));

    /// <summary>The dataset's qualified name in the workspace; the name as given when the service finds none.</summary>
    internal static Task<string> QualifyDataSource(string dataConnection, string datasetName) => QueuedTask.Run(() =>
    {
      string qualifiedName = null;
      return AviationModule.AviationChartingService.GetQualifiedNameFromConnection(dataConnection, datasetName, ref qualifiedName) ? qualifiedName : datasetName;
    });
  }
}
