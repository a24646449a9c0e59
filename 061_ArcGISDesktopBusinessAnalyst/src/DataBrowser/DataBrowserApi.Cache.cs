using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  internal static partial class DataBrowserApi
  {
    /// <summary>
    /// Has the data source service read its datasets anew (a local dataset's connection may have
    /// changed since the source was chosen) and reads the dataset's entry again.
    /// </summary>
    public static Task UpdateCacheAsync(string datasetId)
    {
      return QueuedTask.Run(() =>
      {
        BAServicesManager.Instance.DataSourceService.ResetCache();
        DataCollections.Instance.GetLocalDatasetById(datasetId);
      });
    }
  }
}
