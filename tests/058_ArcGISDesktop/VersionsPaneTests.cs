using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class VersionsPaneTests
  {
    // Job: typing in the version name box keeps in the versions view the versions whose name holds the
    // text (in any case) and the versions above them; clearing it shows the whole tree again.
    [Fact]
    public void VersionNameFilterShowsMatchesAndTheirAncestors()
    {
      var root = new VersionViewModel("DEFAULT", "sde");
      var fixes = new VersionViewModel("Fixes", "editor1", root);
      var roads = new VersionViewModel("Roads", "editor1", fixes);
      var checks = new VersionViewModel("Checks", "qa", root);
      var pane = new VersionsPaneViewModel();
      pane.RootVersions.Add(root);

      pane.VersionNameFilter = "ROADS";

      Assert.True(root.IsVisibleInTree && fixes.IsVisibleInTree && roads.IsVisibleInTree);
      Assert.False(checks.IsVisibleInTree);

      pane.VersionNameFilter = "qa.";
      Assert.True(checks.IsVisibleInTree && root.IsVisibleInTree);
      Assert.False(fixes.IsVisibleInTree || roads.IsVisibleInTree);

      pane.VersionNameFilter = string.Empty;
      Assert.True(fixes.IsVisibleInTree && roads.IsVisibleInTree && checks.IsVisibleInTree);
    }
  }
}
