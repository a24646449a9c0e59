using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Histogram tab of the overview page's change items (ValidateTemplateSelectors' OverviewChangeHSQTemplateSelector).</summary>
    internal class OverviewChangeHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OCH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;
    }
}
