using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistical plot tab of the validate page's suitability (ValidateTemplateSelectors' ValidateSuitabilityHSQTemplateSelector).</summary>
    internal class ValidateSuitabilityStatisticalPlotViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "VSSP";
        public override string Title => SaModelsResources.EvaluateStatisticalPlotTab;
    }
}
