using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
  /// <summary>
  /// The engine's data collection service as the editor's item helpers use it.
  /// </summary>
  internal static class DataCollectionService
  {
    public static IReportTemplates GetReportTemplates()
    {
      return BAServicesManager.Instance.DataCollectionService.GetReportTemplates();
    }
  }
}
