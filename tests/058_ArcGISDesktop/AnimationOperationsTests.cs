using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnimationOperationsTests
  {
    // Job: a change of a map's animations (an operation of the map's undo stack, whose manager needs WPF, so
    // the operation is run here as the manager runs it) is undone, the map getting its old animations back,
    // and redone; undoing the change that gave the map its first animation removes it.
    [Fact]
    public async Task ChangeOfTheMapsAnimationsIsUndoneAndRedone()
    {
      var map = new Map();
      var tour = new[] { new CIMViewTrack { Name = "Tour", Keyframes = new[] { new CIMViewKeyframe { TrackTime = 0 } } } };
      var flight = new[] { new CIMViewTrack { Name = "Flight", Keyframes = new[] { new CIMViewKeyframe { TrackTime = 0 } } } };
      Operation add = new AnimationOperations(map, null, tour, "Add animation");
      Operation replace = new AnimationOperations(map, tour, flight, "Replace animation");

      await add.DoAsync();
      Assert.Equal(new[] { "Tour" }, map.AnimationVM.TrackNames);
      await replace.DoAsync();
      Assert.Equal(new[] { "Flight" }, map.AnimationVM.TrackNames);

      Assert.True(replace.CanUndo);
      await replace.UndoAsync();
      Assert.Equal(new[] { "Tour" }, map.AnimationVM.TrackNames);
      await replace.RedoAsync();
      Assert.Equal("Flight", map.AnimationVM.CurrentTrackName);

      await replace.UndoAsync();
      await add.UndoAsync();
      Assert.Null(map.AnimationVM);
    }
  }
}
