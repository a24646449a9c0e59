using ArcGIS.Core.CIM;
using System;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A keyframe of a track: a view over a CIM keyframe of the animation's CIM track. Moving it in
  /// time goes through its track, which keeps the keyframes in order and commits the track.
  /// </summary>
  public abstract class Keyframe
  {
    internal Keyframe(CIMViewKeyframe cimKeyframe, Action resetTrack, Action<Keyframe, double> updateKeyTime)
    {
      _cimKeyframe = cimKeyframe;
      _resetTrack = resetTrack;
      _updateKeyTime = updateKeyTime;
    }

    /// <summary>The time of the keyframe in the animation.</summary>
    public TimeSpan TrackTime
    {
      get => new TimeSpan((long)(Math.Round(_cimKeyframe.TrackTime, 3) * TimeSpan.TicksPerSecond));
      set => _updateKeyTime?.Invoke(this, Math.Abs(value.TotalSeconds));
    }

    internal readonly CIMViewKeyframe _cimKeyframe;
    internal readonly Action _resetTrack;
    private readonly Action<Keyframe, double> _updateKeyTime;
  }

  /// <summary>A keyframe of the camera track.</summary>
  public sealed class CameraKeyframe : Keyframe
  {
    internal CameraKeyframe(CIMViewKeyframe cimKeyframe, string mapURI, Action resetTrack, Action<Keyframe, double> updateKeyTime)
      : base(cimKeyframe, resetTrack, updateKeyTime)
    {
      _mapURI = mapURI;
    }

    internal readonly string _mapURI;
  }

  /// <summary>A keyframe of the time track.</summary>
  public sealed class TimeKeyframe : Keyframe
  {
    internal TimeKeyframe(CIMViewKeyframe cimKeyframe, Action resetTrack, Action<Keyframe, double> updateKeyTime)
      : base(cimKeyframe, resetTrack, updateKeyTime) { }
  }

  /// <summary>A keyframe of the range track.</summary>
  public sealed class RangeKeyframe : Keyframe
  {
    internal RangeKeyframe(CIMViewKeyframe cimKeyframe, Action resetTrack, Action<Keyframe, double> updateKeyTime)
      : base(cimKeyframe, resetTrack, updateKeyTime) { }
  }

  /// <summary>A keyframe of the layer track: one layer of a CIM keyframe.</summary>
  public sealed class LayerKeyframe : Keyframe
  {
    internal LayerKeyframe(CIMViewKeyframe cimKeyframe, CIMKeyframeLayer cimKeyframeLayer, string mapURI, Action resetTrack, Action<Keyframe, double> updateKeyTime)
      : base(cimKeyframe, resetTrack, updateKeyTime)
    {
      _cimKeyframeLayer = cimKeyframeLayer;
      _mapURI = mapURI;
    }

    internal readonly CIMKeyframeLayer _cimKeyframeLayer;
    internal readonly string _mapURI;
  }
}
