using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class CurrentZTests
  {
    // Job: the height split button's surface item takes the surface mode; the button then turns the height off, and on
    // again in the surface mode (the last one chosen), not the constant one.
    [Fact]
    public async Task TheHeightButtonTurnsTheHeightBackOnInTheLastModeChosen()
    {
      var currentZ = EditingModule.Editor.CurrentZ;
      await currentZ.SetState(CurrentZState.None);
      var button = new CurrentZSplitViewModel();
      try
      {
        await button.SplitViewItems.OfType<SurfaceZItem>().Single().Execute();
        Assert.True(button.IsChecked);

        await button.ToggleCurrentZ();
        Assert.Equal(CurrentZState.None, currentZ.State);
        Assert.False(button.IsChecked);

        await button.ToggleCurrentZ();
        Assert.Equal(CurrentZState.Surface, currentZ.State);
        Assert.True(button.SplitViewItems.OfType<SurfaceZItem>().Single().IsSelected);
      }
      finally
      {
        button.Dispose();
        await currentZ.SetState(CurrentZState.None);
      }
    }
  }
}
