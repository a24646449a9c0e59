using System.Collections.Generic;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  // The suitability environments window: an edit is put back when the window closes without OK; a kept one is handed on to the locate pane's environments of the same name.
  [Collection("Framework model")]
  public class EnvironmentsWindowTests
  {
    [Fact]
    public void EnvironmentsWindow_RollsBackOnCancel_AndPromotesOnOk()
    {
      var (suitability, locate) = (SuitabilityPaneEnvironments._env_last, LocatePaneEnvironments._env_last);
      try
      {
        SuitabilityPaneEnvironments._env_last = new List<KeyValuePair<string, string>> { new("mask", "a"), new("cellSize", "10") };
        LocatePaneEnvironments._env_last = new List<KeyValuePair<string, string>> { new("mask", "x"), new("extent", "y") };

        var cancelled = new SAMEnvironmentsViewModel();
        SuitabilityPaneEnvironments._env_last[0] = new("mask", "b");
        cancelled.Rollback();
        Assert.Equal("a", SuitabilityPaneEnvironments._env_last[0].Value);

        // OK (Commit marks the project changed, which needs the running program) keeps the edit; it is promoted.
        SuitabilityPaneEnvironments._env_last[0] = new("mask", "c");
        new SAModelsUtil().PromoteSuitabilityEnvironments(0);
        Assert.Equal("c", SuitabilityPaneEnvironments._env_last[0].Value);
        Assert.Equal(new KeyValuePair<string, string>[] { new("mask", "c"), new("extent", "y") }, LocatePaneEnvironments._env_last);
      }
      finally
      {
        (SuitabilityPaneEnvironments._env_last, LocatePaneEnvironments._env_last) = (suitability, locate);
      }
    }
  }
}
