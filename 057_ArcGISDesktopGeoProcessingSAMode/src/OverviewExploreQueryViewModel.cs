using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the overview page's explore items (ValidateTemplateSelectors' OverviewExploreHSQTemplateSelector).</summary>
    internal class OverviewExploreQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
