using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Histogram tab of the locate page's criteria (WizardTemplateSelector's LocateCriteriaHistogramTemplate).</summary>
    internal class LocateCriteriaHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "LCH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;
    }
}
