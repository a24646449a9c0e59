using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the criteria page's influence items (ValidateTemplateSelectors' CriteriaInfluenceHSQTemplateSelector).</summary>
    internal class CriteriaInfluenceQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "IQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
