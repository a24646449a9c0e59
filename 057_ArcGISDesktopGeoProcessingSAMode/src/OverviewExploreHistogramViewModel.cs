using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Histogram tab of the overview page's explore items (ValidateTemplateSelectors' OverviewExploreHSQTemplateSelector).</summary>
    internal class OverviewExploreHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;
    }
}
