using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The locate page of the evaluate panel: its two groups of tabs, each with the tab shown (Active...Tab, bound to the tab
  /// strip's selected item, so typed as object; a value of another type is kept as null).
  /// </summary>
  internal partial class EvaluateLocateViewModel : SuitabilityEvaluateViewModel
  {
    public override string Tag => "EL";
    public override string Title => SaModelsResources.EvaluateLocate;

    private header_locate_suit _activeLocateSuitabilityTab;
    public object ActiveLocateSuitabilityTab
    {
      get => _activeLocateSuitabilityTab;
      set => SetProperty(ref _activeLocateSuitabilityTab, value as header_locate_suit, "ActiveLocateSuitabilityTab");
    }

    private header_locate_crit _activeLocateCriteriaTab;
    public object ActiveLocateCriteriaTab
    {
      get => _activeLocateCriteriaTab;
      set => SetProperty(ref _activeLocateCriteriaTab, value as header_locate_crit, "ActiveLocateCriteriaTab");
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_locate_suit
    {
      public string Text { get; set; }
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_locate_crit
    {
      public string Text { get; set; }
    }
  }
}
