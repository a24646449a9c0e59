using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnimationMoveHandleTests
  {
    // Job: the move handle's menu, opened on a keyframe, inserts a keyframe before it (halfway in
    // time and camera between it and the keyframe before) and deletes the keyframe it was opened on.
    [Fact]
    public void MenuInsertsKeyframeHalfwayAndDeletesTheHitKeyframe()
    {
      var vm = new AnimationViewModel(null);
      vm.SetTracks(new[] { new CIMViewTrack { Name = "Track", Keyframes = new[] { Key(0, 0), Key(4, 100) } } }, false);
      vm.MoveHandleKeyIndex = 1;
      vm.MoveHandleMenuHitKey = true;

      Assert.True(vm.MoveHandleMenuHitKeyHasKeyBefore);
      Assert.False(vm.MoveHandleMenuHitKeyHasKeyAfter);
      vm.MoveHandleInsertKeyframeBefore();

      Assert.Equal(new[] { 0.0, 2.0, 4.0 }, vm.Keyframes.Select(key => key.Keyframe.TrackTime));
      Assert.Equal(50, vm.Keyframes[1].Keyframe.Camera.Camera.X);
      Assert.Equal(0, vm.Keyframes[0].Keyframe.Camera.Camera.X);

      vm.MoveHandleKeyIndex = 2;
      vm.MoveHandleDeleteKeyframe();

      Assert.Equal(new[] { 0.0, 2.0 }, vm.Keyframes.Select(key => key.Keyframe.TrackTime));
      Assert.False(vm.MoveHandleMenuHitKey);
    }

    // Job: the pane's next and previous move handle commands step the handle over the keyframes
    // that hold a camera, going round at the ends, and move the current time to the keyframe.
    [Fact]
    public void NextAndPreviousStepOverKeyframesWithACameraAndGoRound()
    {
      var vm = new AnimationViewModel(null);
      var noCamera = new CIMViewKeyframe { TrackTime = 2 };
      vm.SetTracks(new[] { new CIMViewTrack { Name = "Track", Keyframes = new[] { Key(0, 0), noCamera, Key(4, 100) } } }, false);
      vm.MoveHandleKeyIndex = 0;
      Assert.True(vm.HasNextMovePoint());

      vm.ShowNextMoveHandle(true, true);
      Assert.Equal(2, vm.MoveHandleKeyIndex);
      Assert.Equal(System.TimeSpan.FromSeconds(4), vm.CurrentTime);
      Assert.True(vm.ShowMoveHandle);

      vm.ShowNextMoveHandle(true, true);
      Assert.Equal(0, vm.MoveHandleKeyIndex);
      vm.ShowNextMoveHandle(false, false);
      Assert.Equal(2, vm.MoveHandleKeyIndex);
      Assert.Equal(System.TimeSpan.Zero, vm.CurrentTime);
    }

    private static CIMViewKeyframe Key(double time, double x) =>
      new CIMViewKeyframe { TrackTime = time, Camera = new CIMKeyframeCamera { Camera = new CIMViewCamera { X = x } } };
  }
}
