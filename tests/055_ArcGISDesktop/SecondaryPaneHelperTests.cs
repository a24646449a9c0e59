/*
 * Checks that the secondary-pane helper keeps a dock behavior and a flag for each pane ID, returns
 * null for an ID never stored, and that storing again for the same ID replaces the earlier pair.
 */
using ArcGIS.Desktop.Internal.Framework;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class SecondaryPaneHelperTests
  {
    [Fact]
    public void DockBehavior_IsKeptByPaneIDAndNullUntilOneIsStored()
    {
      Assert.Null(SecondaryPaneHelper.GetSecondaryPaneDockBehavior("test_unset_pane"));

      SecondaryPaneHelper.SetSecondaryPaneDockBehavior("test_video_pane", SecondaryPaneDockBehavior.AlwaysVisible, true);
      SecondaryPaneHelper.SetSecondaryPaneDockBehavior("test_table_pane", SecondaryPaneDockBehavior.SeparateWindow, false);
      // The second store for the table pane is expected to win, so StackTabGroup and true come
      // back rather than SeparateWindow and false.
      SecondaryPaneHelper.SetSecondaryPaneDockBehavior("test_table_pane", SecondaryPaneDockBehavior.StackTabGroup, true);

      var video = SecondaryPaneHelper.GetSecondaryPaneDockBehavior("test_video_pane");
      var table = SecondaryPaneHelper.GetSecondaryPaneDockBehavior("test_table_pane");
      Assert.Equal(SecondaryPaneDockBehavior.AlwaysVisible, video.Item1);
      Assert.True(video.Item2);
      Assert.Equal(SecondaryPaneDockBehavior.StackTabGroup, table.Item1);
      Assert.True(table.Item2);
    }
  }
}
