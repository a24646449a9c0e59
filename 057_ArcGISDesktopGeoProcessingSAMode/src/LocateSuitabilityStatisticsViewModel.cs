using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistics tab of the locate page's suitability (WizardTemplateSelector's LocateSuitabilityStatisticsTemplate).</summary>
    internal class LocateSuitabilityStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "LSS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;
    }
}
