using System;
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
    /// Whether segments are shown by name with their IDs: the analyst's "baUseSegmentNames"
    /// environment is DISPLAY_NAMES_IDS (DISPLAY_IDS, or no environment service, shows IDs only).
    /// </summary>
    public static Task<bool> GetUseSegmentNamesAsync()
    {
      return QueuedTask.Run(() => string.Equals(
        BAServicesManager.Instance.GPEnvironmentService?.QueryEnvironmentValue("baUseSegmentNames"),
        "DISPLAY_NAMES_IDS", StringComparison.OrdinalIgnoreCase));
    }
  }
}
