using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistics tab of the validate page's criteria (WizardTemplateSelector's ValidateCriteriaStatisticsTemplate).</summary>
    internal class ValidateCriteriaStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "VCS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;
    }
}
