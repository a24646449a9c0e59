using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  internal static partial class DataBrowserApi
  {
    /// <summary>
    /// Reads the local dataset's entry anew from the data source service (its connection may have
    /// changed since the source was chosen).
    /// </summary>
    public static Task UpdateCacheAsync(string datasetId)
    {
      return QueuedTask.Run(() => DataCollections.Instance.GetLocalDatasetById(datasetId));
    }
  }
}
