using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Histogram tab of the criteria page's explore items (ValidateTemplateSelectors' CriteriaExploreHSQTemplateSelector).</summary>
    internal class CriteriaExploreHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "CH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;
    }
}
