using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the criteria page's explore items (ValidateTemplateSelectors' CriteriaExploreHSQTemplateSelector).</summary>
    internal class CriteriaExploreQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "CQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
