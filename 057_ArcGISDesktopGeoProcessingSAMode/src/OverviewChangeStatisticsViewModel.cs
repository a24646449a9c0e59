using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Statistics tab of the overview page's change items (ValidateTemplateSelectors' OverviewChangeHSQTemplateSelector).</summary>
    internal class OverviewChangeStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OCS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;
    }
}
