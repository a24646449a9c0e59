using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels
{
  /// <summary>
  /// The target marketing wizard's page that makes the targets from the segments; it can show the
  /// segments' four-quadrant (game plan) chart.
  /// </summary>
  internal class CreateTargetsPageViewModel : BaseWizardPageViewModel<TargetMarketingWizardModel, CreateTargetsPageModel>
  {
    private bool _isGamePlanChartVisible;

    internal CreateTargetsPageViewModel() : base(new CreateTargetsPageModel())
    {
    }

    /// <summary>Whether the page shows its game plan chart.</summary>
    public bool IsGamePlanChartVisible
    {
      get => _isGamePlanChartVisible;
      private set => SetProperty(ref _isGamePlanChartVisible, value, () => IsGamePlanChartVisible);
    }

    public void ShowGamePlanChart()
    {
      IsGamePlanChartVisible = true;
    }
  }
}
