using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The overview page of the evaluate panel: its two groups of tabs, each with the tab shown (Active...Tab, bound to the tab
  /// strip's selected item, so typed as object; a value of another type is kept as null).
  /// </summary>
  internal partial class EvaluateOverviewViewModel : SuitabilityEvaluateViewModel
  {
    public override string Tag => "EO";
    public override string Title => SaModelsResources.EvaluateOverview;

    private header_overview _activeOverviewExploreTab;
    public object ActiveOverviewExploreTab
    {
      get => _activeOverviewExploreTab;
      set => SetProperty(ref _activeOverviewExploreTab, value as header_overview, "ActiveOverviewExploreTab");
    }

    private header_overview _activeOverviewChangeTab;
    public object ActiveOverviewChangeTab
    {
      get => _activeOverviewChangeTab;
      set => SetProperty(ref _activeOverviewChangeTab, value as header_overview, "ActiveOverviewChangeTab");
    }

    /// <summary>A tab of the page; Text is its header.</summary>
    internal class header_overview
    {
      public string Text { get; set; }
    }
  }
}
