using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties
  {
    /// <summary>
    /// A camera part for a keyframe that animates none of the camera yet: every transition is
    /// None (SetTransition's Default turns one on) and it holds no view camera.
    /// </summary>
    private static CIMKeyframeCamera GetNoneCamera() => new CIMKeyframeCamera
    {
      XTransition = AnimationTransition.None,
      YTransition = AnimationTransition.None,
      ZTransition = AnimationTransition.None,
      HeadingTransition = AnimationTransition.None,
      PitchTransition = AnimationTransition.None,
      RollTransition = AnimationTransition.None,
      ScaleTransition = AnimationTransition.None,
      FieldOfViewTransition = AnimationTransition.None
    };

    /// <summary>A range part that animates none of the range yet: every transition is None and it holds no range.</summary>
    private static CIMKeyframeRange GetNoneRange() => new CIMKeyframeRange
    {
      MinTransition = AnimationTransition.None,
      MaxTransition = AnimationTransition.None,
      LayerRangeTransition = AnimationTransition.None
    };

    /// <summary>A time part that animates none of the time yet: both transitions are None and it holds no extent.</summary>
    private static CIMKeyframeTime GetNoneTime() => new CIMKeyframeTime
    {
      StartTimeTransition = AnimationTransition.None,
      EndTimeTransition = AnimationTransition.None
    };
  }
}
