using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class CurrentZTests
  {
    // Job: the height split button's surface item takes the surface mode; the button's toggle then turns the height
    // off, and on again in the surface mode (the last one chosen), not the constant one.
    [Fact]
    public async Task TheHeightTurnsBackOnInTheLastModeChosen()
    {
      var currentZ = EditingModule.Editor.CurrentZ;
      await currentZ.SetState(CurrentZState.None);
      var surface = new SurfaceZItem();
      var constant = new ConstantZItem();
      try
      {
        await surface.Execute();
        Assert.True(surface.IsSelected);
        Assert.False(constant.IsSelected);

        await currentZ.ToggleState();
        Assert.Equal(CurrentZState.None, currentZ.State);
        Assert.False(surface.IsSelected);

        await currentZ.ToggleState();
        Assert.Equal(CurrentZState.Surface, currentZ.State);
        Assert.True(surface.IsSelected);
      }
      finally
      {
        await currentZ.SetState(CurrentZState.None);
      }
    }
  }
}
