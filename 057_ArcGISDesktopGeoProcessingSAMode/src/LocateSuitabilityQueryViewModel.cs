using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the locate page's suitability (WizardTemplateSelector's LocateSuitabilityQueryTemplate).</summary>
    internal class LocateSuitabilityQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "LSQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
