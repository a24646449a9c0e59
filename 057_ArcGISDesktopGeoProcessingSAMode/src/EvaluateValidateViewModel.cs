using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The validate page of the evaluate panel: its two groups of tabs, each with the tab shown (Active...Tab, bound to the tab
  /// strip's selected item, so typed as object; a value of another type is kept as null).
  /// </summary>
  internal partial class EvaluateValidateViewModel : SuitabilityEvaluateViewModel
  {
    public override string Tag => "EV";
    public override string Title => SaModelsResources.EvaluateValidate;

    private header_validate_suit _activeValidateSuitabilityTab;
    public object ActiveValidateSuitabilityTab
    {
      get => _activeValidateSuitabilityTab;
      set => SetProperty(ref _activeValidateSuitabilityTab, value as header_validate_suit, "ActiveValidateSuitabilityTab");
    }

    private header_validate_crit _activeValidateCriteriaTab;
    public object ActiveValidateCriteriaTab
    {
      get => _activeValidateCriteriaTab;
      set => SetProperty(ref _activeValidateCriteriaTab, value as header_validate_crit, "ActiveValidateCriteriaTab");
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_validate_suit
    {
      public string Text { get; set; }
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_validate_crit
    {
      public string Text { get; set; }
    }
  }
}
