using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistics tab of the validate page's suitability (ValidateTemplateSelectors' ValidateSuitabilityHSQTemplateSelector).</summary>
    internal class ValidateSuitabilityStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "VSS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;
    }
}
