/*
 * Checks the pane collection's dirty count, which the test expects to rise by one for each pane
 * created or closed but to stay put when a pane is only activated. The model is reset and given
 * one module declaring one pane type, and the count is read before and after each step.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class PaneDirtyCountTests
  {
    [Fact]
    public void DirtyCount_MovesWhenAPaneOpensOrClosesButNotWhenOneIsActivated()
    {
      // Reset clears the shared static model so panes and configurations left by earlier tests
      // don't shift the counts.
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse($@"
<ArcGIS xmlns='urn:test-config'>
  <modules>
    <insertModule id='dirty_module' className='{typeof(FrameworkModelTests.TestModule).FullName}'>
      <panes><pane id='dirty_pane' className='{typeof(FrameworkModelTests.TestPane).FullName}'/></panes>
    </insertModule>
  </modules>
</ArcGIS>"), null);
      int saved = Model.Panes.DirtyCount;

      Pane map = Model.Panes.Create("dirty_pane", "Map");
      Pane table = Model.Panes.Create("dirty_pane", "Table");
      int opened = Model.Panes.DirtyCount;
      map.Activate();

      Assert.Equal(saved + 2, opened);
      Assert.Equal(opened, Model.Panes.DirtyCount);

      // Closing counts like opening: a baseline of 0 goes to 2 after two creates, then to 3 here,
      // not back to 1.
      table.Close();
      Assert.Equal(opened + 1, Model.Panes.DirtyCount);
    }
  }
}
