using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  [Collection("Framework model")]
  public class LocateHistogramTabTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: the locate page's suitability histogram tab, once shown in the suitability pane's evaluate panel, is the tab
    // the pane reports (the histogram is drawn only then); another tab of that strip is not.
    [Fact]
    public void LocateHistogramTab_ShownInTheSuitabilityPane_IsTheEvaluateCurrentTab()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "057_ArcGISDesktopGeoProcessingSAMode", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.GeoProcessing.SAModels.dll"));
      var pane = new SAModelsUtil().GetSuitabilityPaneVM();
      Assert.NotNull(pane);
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
