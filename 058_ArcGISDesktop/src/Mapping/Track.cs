using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A track of the map's animation: the keyframes of one kind (camera, layer, time or range) that
  /// the animation's CIM track holds. Every kind of track reads the same CIM track.
  /// </summary>
  public abstract class Track
  {
    internal Track(CIMViewTrack cimTrack, string mapURI, Action resetTrack)
    {
      _cimTrack = cimTrack;
      _mapURI = mapURI;
      _resetTrack = resetTrack;
    }

    /// <summary>The keyframes of the track, in the order of their track times.</summary>
    public IReadOnlyList<Keyframe> Keyframes => _keyframes;

    /// <summary>
    /// Moves the CIM keyframe of the keyframe to the new track time (rounded to milliseconds), keeps
    /// the CIM track's keyframes in the order of their times and commits the track to the map.
    /// </summary>
    internal void UpdateTrackTime(Keyframe keyframe, double newTime)
    {
      if (keyframe?._cimKeyframe == null)
        return;
      keyframe._cimKeyframe.TrackTime = Math.Round(newTime, 3);
      if (_cimTrack?.Keyframes != null)
        _cimTrack.Keyframes = _cimTrack.Keyframes.OrderBy(key => key.TrackTime).ToArray();
      _keyframes = _keyframes.OrderBy(key => key._cimKeyframe.TrackTime).ToList();
      _resetTrack?.Invoke();
    }

    internal CIMViewTrack _cimTrack;
    internal List<Keyframe> _keyframes = new List<Keyframe>();
    internal readonly string _mapURI;
    private readonly Action _resetTrack;
  }

  /// <summary>The camera keyframes of the animation.</summary>
  public sealed class CameraTrack : Track
  {
    internal CameraTrack(CIMViewTrack cimTrack, string mapURI, Action resetTrack) : base(cimTrack, mapURI, resetTrack) { }
  }

  /// <summary>The layer keyframes of the animation (one a layer of a CIM keyframe).</summary>
  public sealed class LayerTrack : Track
  {
    internal LayerTrack(CIMViewTrack cimTrack, string mapURI, Action resetTrack) : base(cimTrack, mapURI, resetTrack) { }
  }

  /// <summary>The map time keyframes of the animation.</summary>
  public sealed class TimeTrack : Track
  {
    internal TimeTrack(CIMViewTrack cimTrack, string mapURI, Action resetTrack) : base(cimTrack, mapURI, resetTrack) { }
  }

  /// <summary>The map range keyframes of the animation.</summary>
  public sealed class RangeTrack : Track
  {
    internal RangeTrack(CIMViewTrack cimTrack, string mapURI, Action resetTrack) : base(cimTrack, mapURI, resetTrack) { }
  }
}
