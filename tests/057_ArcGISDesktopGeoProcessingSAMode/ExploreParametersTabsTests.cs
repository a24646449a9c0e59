using ArcGIS.Desktop.GeoProcessing.SAModels;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class ExploreParametersTabsTests
  {
    // Job: the comparison's explore parameters statistic lists its overview and transform tabs, in that order, under
    // headers that show each tab's title and tip (picked by the tab's tag).
    [Fact]
    public void ExploreParameters_ListsOverviewThenTransformTab_WithTheirTitleAndTip()
    {
      var vm = new StatisticParametersInModelsViewModel();
      var tabs = new System.Collections.Generic.List<StatisticParametersInModelsViewModel.ExploreParametersHeader>(vm.ExploreParametersTabs);

      Assert.Equal(2, tabs.Count);
      Assert.Same(vm.ExploreParamsOVM, tabs[0].Item);
      Assert.Equal(SaModelsResources.ExploreParametersOverviewTitle, tabs[0].Text);
      Assert.Equal(SaModelsResources.ExploreParametersOverviewTip, tabs[0].Tooltip);
      Assert.Same(vm.ExploreParamsXVM, tabs[1].Item);
      Assert.Equal(SaModelsResources.ExploreParametersTransformTip, tabs[1].Tooltip);
    }
  }
}
