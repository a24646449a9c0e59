using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The overview tab of the compare parameters panel (the panel's first tab).</summary>
  internal class OverviewParametersViewModel : ParametersComparisonViewModel
  {
    public override string Tag => "CPO";

    public override string Title => SaModelsResources.ParametersComparisonOverviewTab;
  }
}
