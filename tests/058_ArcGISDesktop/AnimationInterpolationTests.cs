using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnimationInterpolationTests
  {
    // Job: the animation's values at a time between two keyframes of the active track (what the
    // public Animation samples): the camera and a layer's transparency go from the earlier
    // keyframe's to the later one's; past the last keyframe they are the last one's.
    [Fact]
    public void ValuesBetweenKeyframesAreInterpolated()
    {
      var vm = new AnimationViewModel(null);
      vm.SetTracks(new[] { new CIMViewTrack { Name = "Track", Keyframes = new[] { Key(0, 0, 0), Key(4, 100, 50) } } }, false);

      var values = vm.GetValuesAtTimes(new[] { 1.0, 6.0 });

      Assert.Equal(2, values.Length);
      Assert.Equal(25, values[0].Camera.Camera.X);
      Assert.Equal(12.5, values[0].Layers[0].Transparency);
      Assert.Equal(1.0, values[0].TrackTime);
      Assert.Equal(100, values[1].Camera.Camera.X);
    }

    // A value whose transition into the later keyframe is held stays at the earlier keyframe's.
    [Fact]
    public void HeldValueStaysUntilTheKeyframe()
    {
      var vm = new AnimationViewModel(null);
      var later = Key(4, 100, 50);
      later.Camera.XTransition = AnimationTransition.Hold;
      vm.SetTracks(new[] { new CIMViewTrack { Name = "Track", Keyframes = new[] { Key(0, 0, 0), later } } }, false);

      var value = vm.GetValuesAtTimes(new[] { 2.0 })[0];

      Assert.Equal(0, value.Camera.Camera.X);
      Assert.Equal(25, value.Layers[0].Transparency);
    }

    private static CIMViewKeyframe Key(double time, double x, double transparency) => new CIMViewKeyframe
    {
      TrackTime = time,
      Camera = new CIMKeyframeCamera { Camera = new CIMViewCamera { X = x }, XTransition = AnimationTransition.Linear },
      Layers = new[] { new CIMKeyframeLayer { LayerURI = "CIMPATH=map/layer.json", Transparency = transparency, TransparencyTransition = AnimationTransition.Linear, Visible = true } },
    };
  }
}
