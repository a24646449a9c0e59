using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class LinkChartAnalysisSettingsTests
  {
    // Picking an analysis method sets its category and direction and drops the options the
    // previous method was left with.
    [Fact]
    public void SetDefaults_PickingAllPathsResetsThePreviousOptions()
    {
      var settings = new LinkChartAnalysisSettings();
      settings.SetDefaults(LinkChartAnalysisMethod.Neighborhood);
      settings.Distance = 4;
      settings.SelectSourceNodeMode = true;

      settings.SetDefaults(LinkChartAnalysisMethod.AllPaths);

      Assert.Equal(LinkChartAnalysisCategory.Path, settings.Category);
      Assert.Equal(LinkChartAnalysisMethod.AllPaths, settings.Method);
      Assert.Equal(LinkChartAnalysisDirection.Outgoing, settings.Direction);
      Assert.Equal(1, settings.Distance);
      Assert.False(settings.SelectSourceNodeMode);
    }
  }
}
