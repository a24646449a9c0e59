using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the validate page's criteria (WizardTemplateSelector's ValidateCriteriaQueryTemplate).</summary>
    internal class ValidateCriteriaQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "VCQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
