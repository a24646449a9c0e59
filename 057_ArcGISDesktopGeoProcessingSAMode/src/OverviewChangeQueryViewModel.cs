using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Query tab of the overview page's change items (ValidateTemplateSelectors' OverviewChangeHSQTemplateSelector).</summary>
    internal class OverviewChangeQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OCQ";
        public override string Title => SaModelsResources.EvaluateQueryTab;
    }
}
