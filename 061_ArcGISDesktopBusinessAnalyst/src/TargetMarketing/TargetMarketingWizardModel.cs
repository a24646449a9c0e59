using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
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
  }
}
