using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class LocateHistogramTabTests
  {
    // Job: the locate page's suitability histogram tab, once shown in the suitability pane's evaluate panel, is the tab
    // the pane reports (the histogram is drawn only then); another tab of that strip is not.
    [Fact]
    public void LocateHistogramTab_ShownInTheSuitabilityPane_IsTheEvaluateCurrentTab()
    {
      var pane = new SuitabilityDockPaneViewModel();
      var locate = new EvaluateLocateViewModel();
      pane.EvaluatePane = new EvaluatePanelViewModel { EvaluateLocate = locate };
      Assert.NotEqual(TabViewModel.TabType.LocateSettlementHist, pane.EvaluateCurrentTab);

      locate.ActiveLocateSuitabilityTab = new EvaluateLocateViewModel.header_locate_suit { Text = new LocateSuitabilityHistogramViewModel().Title };
      Assert.Equal(TabViewModel.TabType.LocateSettlementHist, pane.EvaluateCurrentTab);

      locate.ActiveLocateSuitabilityTab = new EvaluateLocateViewModel.header_locate_suit { Text = "Statistics" };
      Assert.NotEqual(TabViewModel.TabType.LocateSettlementHist, pane.EvaluateCurrentTab);
    }
  }
}
