using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common
{
  /// <summary>
  /// What the mapping and the reporting pages share: the kinds of map to make, in their order.
  /// </summary>
  internal class MappingAndReportingPageViewModel : PropertyChangedBase
  {
    private readonly TargetMarketingViewModel _owner;
    private readonly ExecutionItem _gapAnalysis = new ExecutionItem(TargetMarketingRes.MappingPage_Type_GapAnalysis);

    public MappingAndReportingPageViewModel(TargetMarketingViewModel owner)
    {
      _owner = owner;
      MappingItems = new BulkObservableCollection<ExecutionItem>
      {
        new ExecutionItem(TargetMarketingRes.MappingPage_Type_TargetGroupLayer),
        new ExecutionItem(TargetMarketingRes.MappingPage_Type_TargetMap),
        new ExecutionItem(TargetMarketingRes.MappingPage_Type_PenetrationMap),
        new ExecutionItem(TargetMarketingRes.MappingPage_Type_MarketPotential),
        _gapAnalysis
      };
    }

    public BulkObservableCollection<ExecutionItem> MappingItems { get; }

    /// <summary>
    /// The gap analysis compares the market with the targets: it can be made only when there are targets.
    /// </summary>
    public void UpdateIsGapAnalysisEnabled()
    {
      _gapAnalysis.IsEnabled = _owner.Targets.Any();
    }
  }
}
