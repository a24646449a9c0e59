using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SuitabilityDockPaneViewModel
    {
        /// <summary>
        /// The evaluate panel's tab shown: the locate page's suitability histogram when its suitability tab strip shows the
        /// histogram tab (by its header, LocateSuitabilityHistogramViewModel.Title); none (0) otherwise.
        /// </summary>
        internal TabViewModel.TabType EvaluateCurrentTab =>
            EvaluatePane?.EvaluateLocate?.ActiveLocateSuitabilityTab is EvaluateLocateViewModel.header_locate_suit tab && tab.Text == SaModelsResources.EvaluateHistogramTab
                ? TabViewModel.TabType.LocateSettlementHist : 0;
    }
}
