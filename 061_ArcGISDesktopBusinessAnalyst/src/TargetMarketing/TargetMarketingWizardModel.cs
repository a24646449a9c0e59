using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing
{
  /// <summary>
  /// The choices of the target marketing wizard that its pages share.
  /// </summary>
  internal class TargetMarketingWizardModel : BaseWizardModel
  {
    /// <summary>
    /// Whether segments are shown by name with their IDs (the analyst's option that the target
    /// marketing service keeps); IDs only where there is no service.
    /// </summary>
    public static Task<bool> GetUseSegmentNamesAsync()
    {
      return QueuedTask.Run(() => BAServicesManager.Instance.TargetMarketingService?.GetUseSegmentNames() ?? false);
    }

    /// <summary>
    /// The analyst's current data source (read on the queued task).
    /// </summary>
    public string DataSourceEnvironmentValue => BAServicesManager.Instance.DataSourceService.GetDataSourceEnvironmentValue();

    /// <summary>
    /// The mapping page is valid when at least one kind of map is to be made.
    /// </summary>
    public bool IsMappingPageValid()
    {
      return (ViewModel as TargetMarketingViewModel)?.MappingAndReportingPageViewModel?.MappingItems.Any(item => item.RunMapping) == true;
    }
  }
}
