using ArcGIS.Desktop.GeoProcessing.SAModels;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class CompareParamsTabsTests
  {
    // Job: the compare parameters panel lists its overview tab under a header that shows the tab's title and the
    // overview's tip (picked by the tab's tag); the criteria tab's header shows the criteria tip.
    [Fact]
    public void CompareParamsHeader_OverviewAndCriteriaTabs_ShowTheirTitleAndTip()
    {
      var overview = new CompareParamsPanelViewModel.CompareParametersHeader(new OverviewParametersViewModel());
      Assert.Equal(SaModelsResources.ParametersComparisonOverviewTab, overview.Text);
      Assert.Equal(SaModelsResources.OverviewCompareParamsTip, overview.Tooltip);

      var criteria = new CompareParamsPanelViewModel.CompareParametersHeader(new CriteriaParametersViewModel());
      Assert.Equal(SaModelsResources.CriteriaCompareParamsTip, criteria.Tooltip);
    }
  }
}
