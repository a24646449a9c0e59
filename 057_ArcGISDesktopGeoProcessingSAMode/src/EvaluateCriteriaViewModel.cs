using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The criteria page of the evaluate panel: its two groups of tabs, each with the tab shown (Active...Tab, bound to the tab
  /// strip's selected item, so typed as object; a value of another type is kept as null).
  /// </summary>
  internal partial class EvaluateCriteriaViewModel : SuitabilityEvaluateViewModel
  {
    public override string Tag => "EC";
    public override string Title => SaModelsResources.EvaluateCriteria;

    private header_criteria_explore _activeCriteriaExploreTab;
    public object ActiveCriteriaExploreTab
    {
      get => _activeCriteriaExploreTab;
      set => SetProperty(ref _activeCriteriaExploreTab, value as header_criteria_explore, "ActiveCriteriaExploreTab");
    }

    private header_criteria_influence _activeCriteriaInfluenceTab;
    public object ActiveCriteriaInfluenceTab
    {
      get => _activeCriteriaInfluenceTab;
      set => SetProperty(ref _activeCriteriaInfluenceTab, value as header_criteria_influence, "ActiveCriteriaInfluenceTab");
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_criteria_explore
    {
      public string Text { get; set; }
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_criteria_influence
    {
      public string Text { get; set; }
    }
  }
}
