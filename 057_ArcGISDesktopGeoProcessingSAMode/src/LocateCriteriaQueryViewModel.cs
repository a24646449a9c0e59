using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the locate page's criteria (WizardTemplateSelector's LocateCriteriaQueryTemplate).</summary>
    internal class LocateCriteriaQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "LCQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
