using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnimationKeyframeRetimeTests
  {
    // Job: the edit pane moves a keyframe to another time: the keyframes keep the order of their
    // times, their numbers follow, the track's CIM keyframes take the new time, and the transition
    // span to the moved keyframe is read from the keyframe now before it.
    [Fact]
    public void RetimedKeyframeIsReorderedAndWrittenBackToTheTrack()
    {
      var vm = new AnimationViewModel(null);
      var track = new CIMViewTrack { Name = "Track", Keyframes = new[] { Key(0), Key(2), Key(4) } };
      vm.SetTracks(new[] { track }, false);
      var moved = vm.Keyframes[1];

      vm.SetFilteredTrackTime(moved, 5.0004);

      Assert.Equal(new[] { 0.0, 4.0, 5.0 }, vm.Keyframes.Select(key => key.Keyframe.TrackTime));
      Assert.Equal(3, moved.KeyframeNumber);
      Assert.Equal(new[] { 0.0, 4.0, 5.0 }, vm.FindTrack("Track").Keyframes.Select(key => key.TrackTime));
      Assert.Equal(TimeSpan.FromSeconds(1), vm.TransitionTimeSpan(moved));
      Assert.Null(vm.TransitionTimeSpan(vm.Keyframes[0]));
    }

    private static CIMViewKeyframe Key(double time) => new CIMViewKeyframe { TrackTime = time };
  }
}
