using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistics tab of the criteria page's explore items (ValidateTemplateSelectors' CriteriaExploreHSQTemplateSelector).</summary>
    internal class CriteriaExploreStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "CS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;
    }
}
