using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Histogram tab of the validate page's suitability (ValidateTemplateSelectors' ValidateSuitabilityHSQTemplateSelector).</summary>
    internal class ValidateSuitabilityHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "VSH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;
    }
}
