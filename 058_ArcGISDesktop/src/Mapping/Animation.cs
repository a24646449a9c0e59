/*
 * Wraps the animation of one map, found again by its URI on every access, and exposes the map's
 * active CIM view track as four typed tracks: camera, layer, time and range. All four are built
 * from the same CIM keyframes. The Tracks getter caches that split against the view model's
 * KeyframesVersion. Edits made through tracks or keyframes call ResetTrack, which pushes the CIM
 * track back to the view model and clears the cache of interpolated values. The at-time queries go
 * through GetValuesAtTime, which memoizes interpolated keyframes by seconds. Many members set
 * CurrentViewerID back to -1 after touching the view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The animation associated with a map.</summary>
  public sealed class Animation
  {
    /// <summary>
    /// Only the URI is kept, never the map, so every member looks the map up again and returns an
    /// empty or default result once it can't be found.
    /// </summary>
    internal Animation(string mapURI)
    {
      _mapURI = mapURI;
    }

    /// <summary>The animation associated with a map.</summary>
    /// <seealso cref="ArcGIS.Desktop.Mapping.Animation">Animation</seealso>
    public List<Track> Tracks
    {
      get
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        // A fresh empty list is returned here and _tracks is left as it was, so the cache survives
        // a map that is briefly missing.
        if (map == null)
          return new List<Track>();

        if (map.AnimationVM != null)
        {
          // Cache hit: the same list instance is returned while the version is unchanged.
          // ResetTrack stores the version plus one, so after an update the cache only hits once
          // the view model's counter has reached that value.
          if (_trackVersion == map.AnimationVM.KeyframesVersion)
            return _tracks;
          _cimTrack = map.AnimationVM.GetActiveTrack();
          _trackVersion = map.AnimationVM.KeyframesVersion;
        }
        else
        {
          //clear any runtime tracks used
          if (_cimTrack?.Keyframes?.Count() > 0)
            _cimTrack = null;
        }

        if (_cimTrack == null)
        {
          _cimTrack = new CIMViewTrack();
        }

        // The track is copied to a local so that every reset callback pushes the track these
        // objects were built from, even if _cimTrack is replaced later.
        var setTrack = _cimTrack;
        // All four tracks wrap the same CIM track, so an edit made through any one of them resets
        // the whole animation track.
        var camTrack = new CameraTrack(_cimTrack, _mapURI, () => { ResetTrack(setTrack); });
        var layerTrack = new LayerTrack(_cimTrack, _mapURI, () => { ResetTrack(setTrack); });
        var timeTrack = new TimeTrack(_cimTrack, _mapURI, () => { ResetTrack(setTrack); });
        var rangeTrack = new RangeTrack(_cimTrack, _mapURI, () => { ResetTrack(setTrack); });

        var camKeyframes = new List<Keyframe>();
        var timeKeyframes = new List<Keyframe>();
        var rangeKeyframes = new List<Keyframe>();
        var layerKeyframes = new List<Keyframe>();
        if (_cimTrack.Keyframes != null)
        {
          // One CIM keyframe can feed several lists: at most one camera, one time and one range
          // keyframe, plus one layer keyframe per layer entry. For example, a keyframe with a
          // camera and three layers yields one camera keyframe and three layer keyframes.
          foreach (var key in _cimTrack.Keyframes)
          {
            var camKey = ConvertCameraKeyframe(camTrack, key);
            if (camKey != null)
              camKeyframes.Add(camKey);

            var timeKey = ConvertTimeKeyframe(timeTrack, key);
            if (timeKey != null)
              timeKeyframes.Add(timeKey);

            var rangeKey = ConvertRangeKeyframe(rangeTrack, key);
            if (rangeKey != null)
              rangeKeyframes.Add(rangeKey);

            if (key.Layers != null)
            {
              foreach (var timeLayer in key.Layers)
              {
                var layerKey = ConvertLayerKeyframe(layerTrack, key, timeLayer);
                if (layerKey != null)
                  layerKeyframes.Add(layerKey);
              }
            }
          }
        }

        camTrack._keyframes = camKeyframes;
        timeTrack._keyframes = timeKeyframes;
        rangeTrack._keyframes = rangeKeyframes;
        layerTrack._keyframes = layerKeyframes;

        // The order is camera, layer, time, range; GetDisconnectedTracks returns the same order.
        _tracks = new List<Track>();
        _tracks.Add(camTrack);
        _tracks.Add(layerTrack);
        _tracks.Add(timeTrack);
        _tracks.Add(rangeTrack);
        return _tracks;
      }
      set
      {
        // Invalidates the cache so the next get rebuilds from the view model.
        _trackVersion = -1;
        
        _cimTrack = null;
        if (value?.Count > 0)
        {
          // Only the first track that has a CIM track is used, and its whole CIM track becomes the
          // animation. The other tracks in the list add nothing.
          foreach (var track in value)
          {
            if (track?._cimTrack != null)
            {
              _cimTrack = track._cimTrack;
              break;
            }
          }
        }
        // A null or empty list, or tracks with no CIM track, clear the animation. On the UI thread
        // the active track is removed, and the map's animation tracks are removed when none
        // remain.
        if (_cimTrack == null)
        {
          var map = MappingModule.Internal.FindMap(_mapURI);
          if (map != null)
          {
            Utilities.RunOnUIThread(() => {
              if (map.AnimationVM == null)
                return;
              map.AnimationVM.RemoveTrack(null);
              if (!map.AnimationVM.HasTrack())
                map.RemoveAnimationTracks();
            });
          }
        }
        else
          ResetTrack(_cimTrack);
      }
    }
    /// <summary>The name of the current animation associated with a map.<para/>A map can have more than one animation associated. Set this property to change the current animation.</summary>
    /// <example>
    /// This example outputs the name of current animation set to the debug window.
    /// <code>
    /// Debug.WriteLine(mapView.Map.Animation.CurrentAnimationName);
    /// </code>
    /// This example sets 'Animation2' as the current animation.
    /// <code>
    /// mapView.Map.Animation.CurrentAnimationName = "Animation2";
    /// </code>
    /// </example>
    public string CurrentAnimationName
    {
      get
      {
        // Null when the map or its view model is missing.
        return MappingModule.Internal.FindMap(_mapURI)?.AnimationVM?.CurrentTrackName;
      }
      set
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM != null)
          map.AnimationVM.CurrentTrackName = value;
        // Re-reads the active track after switching, so Duration and ScaleDuration work on the
        // newly chosen animation. Without a view model this leaves _cimTrack null.
        _cimTrack = map?.AnimationVM?.GetActiveTrack();
      }
    }
    /// <summary>Returns the list of animation names.</summary>
    /// <example>
    /// This example outputs the names of the animations found in the current map to the debug window.
    /// <code>
    /// var animations = mapView.Map.Animation.AnimationNames;
    /// Debug.WriteLine("Number of animations: " + animations.Length);
    /// foreach(var animationName in animations)
    /// {
    ///		Debug.WriteLine(animationName);
    /// }
    /// </code>
    /// </example>
    public string[] AnimationNames
    {
      get
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        // Null, not an empty array, when there is no map or no view model.
        if (map == null)
          return null;

        AnimationViewModel vm = map.AnimationVM;

        if (vm == null)
          return null;

        return vm.TrackNames.ToArray();
      }
    }
    /// <summary>The duration of the animation.</summary>
    /// <example>
    /// This example outputs the duration of the current animation to the debug window.
    /// <code>
    /// Debug.WriteLine(mapView.Map.Animation.Duration);
    /// </code>
    /// </example>
    public TimeSpan Duration
    {
      get
      {
        // Reading Tracks first refreshes _cimTrack from the view model. Fewer than two keyframes
        // give a zero duration.
        if (Tracks.Count == 0 || _cimTrack == null || _cimTrack.Keyframes == null || _cimTrack.Keyframes.Count() <= 1)
          return TimeSpan.Zero;

        // Last minus first keyframe time, by position, rounded to milliseconds and then turned
        // into ticks. For example, 0.0 and 12.3456 s give 12.346 s, which is 123,460,000 ticks.
        return new TimeSpan((long)(Math.Round(_cimTrack.Keyframes[_cimTrack.Keyframes.Count() - 1].TrackTime - _cimTrack.Keyframes[0].TrackTime, 3) * TimeSpan.TicksPerSecond));
      }
    }
    /// <summary>The current time of the animation.</summary>
    internal TimeSpan CurrentTime
    {
      get
      {
        TimeSpan time = TimeSpan.Zero;
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map != null && map.AnimationVM != null)
        {
          time = map.AnimationVM.CurrentTime;
          
          // Even a plain read resets the viewer ID here.
          map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
        }
        return time;
      }
      set
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map == null || map.AnimationVM == null)
          return;

        map.AnimationVM.CurrentTime = value;
        
        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      }
    }
    /// <summary>The current frame of the animation.</summary>
    internal long CurrentFrame
    {
      get
      {
        long frame = 0;
        var map = MappingModule.Internal.FindMap(_mapURI);
        // Frame 0 when there is no view model or the frame rate is not positive.
        if (map?.AnimationVM == null || map.AnimationVM.FrameRate <= 0)
          return frame;

        var dur = Duration;
        if (NumberOfFrames > 1 && dur != TimeSpan.Zero && map.AnimationVM.CurrentTime != TimeSpan.Zero)
        {
          // The cast truncates: 2.51 s at 30 fps is 75.3, which becomes frame 75.
          var seconds = Math.Round(Math.Abs(map.AnimationVM.CurrentTime.TotalSeconds), 3);
          frame = (long)(seconds * map.AnimationVM.FrameRate);
        }

        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
        return frame;
      }
      set
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM == null || map.AnimationVM.FrameRate <= 0)
          return;

        // Zero and negative frame numbers jump to the start.
        if (value <= 0)
          map.AnimationVM.CurrentTime = TimeSpan.Zero;
        else
        {
          var dur = Duration;
          var secondsDuration = Math.Round(Math.Abs(dur.TotalSeconds), 3);
          // Adding 0.00049 before rounding to milliseconds acts almost as a ceiling. 1.0331 s
          // becomes 1.034 s, while frame 90 at 30 fps stays exactly 3.0 s.
          var curTime = Math.Round((value / map.AnimationVM.FrameRate) + .00049, 3);
          // Frames past the end are clamped to Duration.
          if (curTime > secondsDuration)
            map.AnimationVM.CurrentTime = dur;
          else
            map.AnimationVM.CurrentTime = new TimeSpan((long)(Math.Round(curTime, 3) * TimeSpan.TicksPerSecond));
        }

        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      }
    }
    /// <summary>The total number of frames in the animation.</summary>
    public long NumberOfFrames
    {
      get
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map == null || map.AnimationVM == null)
          return 0;

        //Quicktime includes the last frame in its count.  Causes issues with checking number of frames to current frame
        return (long)(map.AnimationVM.FrameRate * Math.Round(Math.Abs(Duration.TotalSeconds), 3)) + 1;
      }
    }

    #region Metered Values
    /// <summary>The distinct ID of the viewer that is currently playing the animation, -1 if the animation is not playing.</summary>
    internal int CurrentViewerID
    {
      get
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map == null || map.AnimationVM == null)
          return -1;

        return map.AnimationVM.CurrentViewerID;
      }
      set
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        // The setter does nothing when there is no view model.
        if (map == null || map.AnimationVM == null)
          return;

        map.AnimationVM.CurrentViewerID = value;
      }
    }
    #endregion

    #region Methods
    /// <summary>Returns deep copies of the tracks of the animation with no connection back to the map.</summary>
    public List<Track> GetDisconnectedTracks()
    {
      // Builds straight from the view model's active track, bypassing the cache and _cimTrack. The
      // tracks get no-op reset actions and the converters are told to disconnect, so edits made
      // through them do not call ResetTrack.
      CIMViewTrack sourceTrack = MappingModule.Internal.FindMap(_mapURI)?.AnimationVM?.GetActiveTrack() ?? new CIMViewTrack();
      var camTrack = new CameraTrack(sourceTrack, _mapURI, () => { });
      var layerTrack = new LayerTrack(sourceTrack, _mapURI, () => { });
      var timeTrack = new TimeTrack(sourceTrack, _mapURI, () => { });
      var rangeTrack = new RangeTrack(sourceTrack, _mapURI, () => { });

      var camKeyframes = new List<Keyframe>();
      var timeKeyframes = new List<Keyframe>();
      var rangeKeyframes = new List<Keyframe>();
      var layerKeyframes = new List<Keyframe>();
      if (sourceTrack.Keyframes != null)
      {
        foreach (var key in sourceTrack.Keyframes)
        {
          var camKey = ConvertCameraKeyframe(camTrack, key, true);
          if (camKey != null)
            camKeyframes.Add(camKey);

          var timeKey = ConvertTimeKeyframe(timeTrack, key, true);
          if (timeKey != null)
            timeKeyframes.Add(timeKey);

          var rangeKey = ConvertRangeKeyframe(rangeTrack, key, true);
          if (rangeKey != null)
            rangeKeyframes.Add(rangeKey);

          if (key.Layers != null)
          {
            foreach (var timeLayer in key.Layers)
            {
              var layerKey = ConvertLayerKeyframe(layerTrack, key, timeLayer, true);
              if (layerKey != null)
                layerKeyframes.Add(layerKey);
            }
          }
        }
      }

      camTrack._keyframes = camKeyframes;
      timeTrack._keyframes = timeKeyframes;
      rangeTrack._keyframes = rangeKeyframes;
      layerTrack._keyframes = layerKeyframes;

      return new List<Track> { camTrack, layerTrack, timeTrack, rangeTrack };
    }
    /// <summary>Scale the entire duration of the animation.<para/>The duration of the animation will increase when factor &gt; 1 and decrease when factor &lt; 1.</summary>
    /// <param name="factor">The amount of times larger or smaller to make the animation. This parameter must be &gt; 0</param>
    /// <exception cref="ArgumentException">factor must be &gt; 0</exception>
    public void ScaleDuration(double factor)
    {
      // The whole animation is the span from zero to Duration.
      ScaleDuration(TimeSpan.Zero, Duration, factor);
    }
    /// <summary>Scales the portion of the animation between two given times.<para/>The duration of the animation will increase when factor &gt; 1 and decrease when factor &lt; 1.</summary>
    /// <param name="start">Start time to clip the animation, if 0 then the start of the animation</param>
    /// <param name="end">End time to clip the animation</param>
    /// <param name="factor">The amount of times larger or smaller to make the animation. This parameter must be &gt; 0</param>
    /// <exception cref="ArgumentException">factor must be &gt; 0</exception>
    public void ScaleDuration(TimeSpan start, TimeSpan end, double factor)
    {
      // The factor is checked before anything else, so a non-positive factor throws even for an
      // empty animation.
      if (factor <= 0)
        throw new ArgumentException();

      // Reading Tracks refreshes _cimTrack from the view model.
      if (_cimTrack == null && Tracks.Count == 0)
        return;

      // A factor of 1 or fewer than two keyframes returns here, before the start/end check, so an
      // inverted range does not throw in these cases.
      if (factor == 1 || _cimTrack == null || _cimTrack.Keyframes == null || _cimTrack.Keyframes.Count() <= 1)
        return;

      // Absolute values are taken, so negative spans are treated as positive ones.
      var startSec = Math.Round(Math.Abs(start.TotalSeconds), 3);
      var endSec = Math.Round(Math.Abs(end.TotalSeconds), 3);
      if (endSec <= startSec)
        throw new ArgumentException();

      double lastKeyframeScaled = 0;
      double timeOffset = 0;
      // Each keyframe after start is moved by stretching its share of [start, end] and adding the
      // offset accumulated so far. lastKeyframeScaled holds the previous keyframe's unscaled time.
      // Example: keys at 0, 2, 4, 6 with start 1, end 5 and factor 2 become 0, 3, 7, 10, so the 4
      // s span grows to 8 s.
      for (int i = 0; i < _cimTrack.Keyframes.Count(); i++)
      {
        if (_cimTrack.Keyframes[i].TrackTime <= startSec)
          continue;

        if (_cimTrack.Keyframes[i].TrackTime > startSec && lastKeyframeScaled < endSec)
        {
          // The segment is clipped to the range. Its start is the later of start and the previous
          // key, and its end is the earlier of this key and end.
          var timeSpan = (_cimTrack.Keyframes[i].TrackTime < endSec ? _cimTrack.Keyframes[i].TrackTime : endSec)
            - (lastKeyframeScaled > startSec ? lastKeyframeScaled : startSec);
          lastKeyframeScaled = _cimTrack.Keyframes[i].TrackTime;
          var newTime = _cimTrack.Keyframes[i].TrackTime - timeSpan + (timeSpan * factor) + timeOffset;
          timeOffset = newTime - _cimTrack.Keyframes[i].TrackTime;
          _cimTrack.Keyframes[i].TrackTime = Math.Round(newTime, 3);
        }
        else
          _cimTrack.Keyframes[i].TrackTime = Math.Round(_cimTrack.Keyframes[i].TrackTime + timeOffset, 3);

        // Keeps neighbours at least one Tolerance apart, which matters when shrinking. For
        // example, a key computed at 3.0004 after one at 3.000 is moved to 3.001.
        if (i > 0 && _cimTrack.Keyframes[i].TrackTime - _cimTrack.Keyframes[i - 1].TrackTime < Tolerance)
          _cimTrack.Keyframes[i].TrackTime = Math.Round(_cimTrack.Keyframes[i - 1].TrackTime + Tolerance, 3);
      }
      
      // Pushes the edited keyframes to the view model.
      ResetTrack(_cimTrack);
    }
    #endregion

    #region Transport
    internal void Play()
    {
      // The viewer ID is read on the caller's thread, then applied on the UI thread once the
      // loading tracks have been awaited.
      var viewerID = CurrentViewerID;
      Utilities.StartOnUIThread(async () => {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM == null)
          return;

        await map.AnimationVM.WaitForLoadingTracks();

        // Checked again after the await in case the view model went away while tracks loaded.
        if (map.AnimationVM == null)
          return;

        // The command runs with the caller's viewer ID in place, and the ID is put back to -1
        // afterward.
        map.AnimationVM.CurrentViewerID = viewerID;
        map.AnimationVM.Cmds.Play();
        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      });
    }

    internal void Stop()
    {
      // Same pattern as Play, but the command is Pause.
      var viewerID = CurrentViewerID;
      Utilities.StartOnUIThread(async () =>
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM == null)
          return;

        await map.AnimationVM.WaitForLoadingTracks();

        if (map.AnimationVM == null)
          return;

        map.AnimationVM.CurrentViewerID = viewerID;
        map.AnimationVM.Cmds.Pause();
        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      });
    }

    internal void NextKeyframe()
    {
      // Same pattern as Play, stepping to the next keyframe.
      var viewerID = CurrentViewerID;
      Utilities.StartOnUIThread(async () =>
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM == null)
          return;

        await map.AnimationVM.WaitForLoadingTracks();

        if (map.AnimationVM == null)
          return;

        map.AnimationVM.CurrentViewerID = viewerID;
        map.AnimationVM.Cmds.StepNext();
        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      });
    }

    internal void PreviousKeyframe()
    {
      // Same pattern as Play, stepping to the previous keyframe.
      var viewerID = CurrentViewerID;
      Utilities.StartOnUIThread(async () =>
      {
        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map?.AnimationVM == null)
          return;

        await map.AnimationVM.WaitForLoadingTracks();

        if (map.AnimationVM == null)
          return;

        map.AnimationVM.CurrentViewerID = viewerID;
        map.AnimationVM.Cmds.StepPrevious();
        map.AnimationVM.CurrentViewerID = -1; //Any updates to the animation value from within the API are not sent to Ui's
      });
    }
    #endregion

    #region Camera Track
    internal Camera GetCameraAtTime(TimeSpan time)
    {
      // Throws unless called on the thread the interop layer requires; the other at-time queries
      // check the same.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      Camera retVal = null;
      var key = GetValuesAtTime(time);
      if (key != null && key.Camera != null)
      {
        // Builds the camera from the interpolated keyframe and takes its spatial reference from
        // the map when the map is found.
        retVal = Camera.From(new CameraInfo(key.Camera.Camera));

        var map = MappingModule.Internal.FindMap(_mapURI);
        if (map != null)
          retVal.SpatialReference = map.SpatialReference;
      }
      return retVal;
    }
    #endregion

    #region Layer Track
    internal bool GetIsVisibleAtTime(Layer layer, TimeSpan time)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      bool retVal = false;
      CIMViewKeyframe key = GetValuesAtTime(time);
      if (key != null && key.Layers != null)
      {
        // Matches by layer URI and takes the first entry. A layer absent from the keyframe reads
        // as not visible.
        var keyLayer = key.Layers.Where(keyLayer => keyLayer.LayerURI == layer.URI).FirstOrDefault();
        if (keyLayer != null)
          retVal = keyLayer.Visible;
      }
      return retVal;
    }

    internal double GetTransparencyAtTime(Layer layer, TimeSpan time)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      double retVal = 0;
      CIMViewKeyframe key = GetValuesAtTime(time);
      if (key != null && key.Layers != null)
      {
        // A layer absent from the keyframe reads as transparency 0.
        var keyLayer = key.Layers.Where(keyLayer => keyLayer.LayerURI == layer.URI).FirstOrDefault();
        if (keyLayer != null)
          retVal = keyLayer.Transparency;
      }
      return retVal;
    }
    #endregion

    #region Time Track
    internal TimeRange GetCurrentTimeAtTime(TimeSpan time)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      TimeRange retVal = null;
      CIMViewKeyframe key = GetValuesAtTime(time);
      if (key != null && key.Time != null)
      {
        // Null when the interpolated keyframe has no time value.
        retVal = TimeRange.FromTimeValue(key.Time.Time);
      }
      return retVal;
    }
    #endregion

    #region Range Track
    internal Range GetCurrentRangeAtTime(TimeSpan time)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      Range retVal = null;
      CIMViewKeyframe key = GetValuesAtTime(time);
      if (key != null && key.Range != null)
      {
        // Null when the interpolated keyframe has no range value.
        retVal = Range.FromCIMRange(key.Range.Range);
      }
      return retVal;
    }
    #endregion

    #region Export
    internal bool BeginExport(string animationName, AnimationExportParameters exportParameters)
    {
      var vm = MappingModule.Internal.FindMap(_mapURI)?.AnimationVM;
      if (vm == null)
        return false;

      // Returns false without starting an export when CanExport rejects the name. The viewer ID is
      // still reset.
      if (!vm.Cmds.CanExport(animationName))
      {
        vm.CurrentViewerID = -1;
        return false;
      }

      vm.Cmds.Export(false, false, null, animationName, exportParameters);
      vm.CurrentViewerID = -1;
      return true;
    }
    
    internal void StopExport()
    {
      // Does nothing when the map or its view model is missing.
      MappingModule.Internal.FindMap(_mapURI)?.AnimationVM?.Cmds.CancelExport(false);
    }

    internal bool Exporting()
    {
      var map = MappingModule.Internal.FindMap(_mapURI);
      if (map?.AnimationVM == null)
        return false;
      
      // True only for a video export, not for a preview export.
      return map.AnimationVM.ExportingVideo && !map.AnimationVM.ExportingPreview;
    }
    #endregion

    /// <summary>
    /// Returns null when the keyframe has no camera, or when all eight camera transitions are
    /// Fixed, so such keyframes are left out of the camera track.
    /// </summary>
    private CameraKeyframe ConvertCameraKeyframe(Track track, CIMViewKeyframe cimKey, bool disconnect = false)
    {
      if (cimKey == null || cimKey.Camera == null || cimKey.Camera.Camera == null)
        return null;

      if (cimKey.Camera.XTransition == AnimationTransition.Fixed && cimKey.Camera.YTransition == AnimationTransition.Fixed
        && cimKey.Camera.ZTransition == AnimationTransition.Fixed && cimKey.Camera.HeadingTransition == AnimationTransition.Fixed
        && cimKey.Camera.PitchTransition == AnimationTransition.Fixed && cimKey.Camera.RollTransition == AnimationTransition.Fixed 
        && cimKey.Camera.ScaleTransition == AnimationTransition.Fixed && cimKey.Camera.FieldOfViewTransition == AnimationTransition.Fixed)
        return null;

      // The connected reset pushes the track's own CIM track. Key time updates go through the
      // track in both modes.
      var resetTrack = disconnect ? () => { } : new Action(() => { ResetTrack(track._cimTrack); });
      var updateKeyTime = new Action<Keyframe, double>((updatedKey, newTime) => { track.UpdateTrackTime(updatedKey, newTime); });
      return new CameraKeyframe(cimKey, _mapURI, resetTrack, updateKeyTime);
    }

    private TimeKeyframe ConvertTimeKeyframe(Track track, CIMViewKeyframe cimKey, bool disconnect = false)
    {
      if (cimKey == null || cimKey.Time == null || cimKey.Time.Time == null)
        return null;

      // Keyframes whose start and end transitions are both Fixed are left out of the time track.
      if (cimKey.Time.StartTimeTransition == AnimationTransition.Fixed && cimKey.Time.EndTimeTransition == AnimationTransition.Fixed)
        return null;

      var resetTrack = disconnect ? () => { } : new Action(() => { ResetTrack(track._cimTrack); });
      var updateKeyTime = new Action<Keyframe, double>((updatedKey, newTime) => { track.UpdateTrackTime(updatedKey, newTime); });
      return new TimeKeyframe(cimKey, resetTrack, updateKeyTime);
    }

    private RangeKeyframe ConvertRangeKeyframe(Track track, CIMViewKeyframe cimKey, bool disconnect = false)
    {
      if (cimKey == null || cimKey.Range == null || cimKey.Range.Range == null)
        return null;

      // Keyframes whose min and max transitions are both Fixed are left out of the range track.
      if (cimKey.Range.MinTransition == AnimationTransition.Fixed && cimKey.Range.MaxTransition == AnimationTransition.Fixed)
        return null;

      var resetTrack = disconnect ? () => { } : new Action(() => { ResetTrack(track._cimTrack); });
      var updateKeyTime = new Action<Keyframe, double>((updatedKey, newTime) => { track.UpdateTrackTime(updatedKey, newTime); });
      return new RangeKeyframe(cimKey, resetTrack, updateKeyTime);
    }

    /// <summary>
    /// One layer keyframe per layer entry, with no transition filter.
    /// </summary>
    private LayerKeyframe ConvertLayerKeyframe(Track track, CIMViewKeyframe cimKey, CIMKeyframeLayer cimKeyLayer, bool disconnect = false)
    {
      if (cimKeyLayer == null)
        return null;

      var resetTrack = disconnect ? () => { } : new Action(() => { ResetTrack(track._cimTrack); });
      var updateKeyTime = new Action<Keyframe, double>((updatedKey, newTime) => { track.UpdateTrackTime(updatedKey, newTime); });
      return new LayerKeyframe(cimKey, cimKeyLayer, _mapURI, resetTrack, updateKeyTime);
    }
    
    private void ResetTrack(CIMViewTrack cimTrack)
    {
      // Tracks is read only when cimTrack is null, and that read may rebuild the cached tracks.
      if (cimTrack == null && Tracks.Count == 0)
        return;

      var map = MappingModule.Internal.FindMap(_mapURI);
      if (map == null)
        return;

      var hasTrack = cimTrack?.Keyframes?.Count() > 0;
      // A track with keyframes on a map with no view model first enables animation on the UI
      // thread, with an empty track array.
      if (map.AnimationVM == null && hasTrack)
        Utilities.RunOnUIThread(() => { map.EnableAnimation(new CIMViewTrack[0]); });

      if (map.AnimationVM == null)
        return;

      // Stores the version plus one; see the Tracks getter for how this affects the cache.
      _trackVersion = map.AnimationVM.KeyframesVersion+1;

      if (hasTrack)
        map.AnimationVM.UpdateActiveTrack(cimTrack);
      else
      {
        // A track with no keyframes removes the active track on the UI thread rather than pushing
        // an empty one.
        Utilities.RunOnUIThread(() =>
        {
          if (map.AnimationVM == null)
            return;

          map.AnimationVM.RemoveTrack(null);
          if (!map.AnimationVM.HasTrack())
            map.RemoveAnimationTracks();
        });
      }
      // Cached interpolations are dropped because the keyframes may have changed. The early
      // returns above skip this.
      _interpolatedValues.Clear();
    }

    private CIMViewKeyframe GetValuesAtTime(TimeSpan timeSpan)
    {
      var map = MappingModule.Internal.FindMap(_mapURI);
      if (map == null || map.AnimationVM == null)
        return null;

      // Reading Tracks here can refresh _cimTrack from the view model.
      if (_cimTrack == null && Tracks.Count == 0)
      {
        map.AnimationVM.CurrentViewerID = -1;
        return null;
      }

      if (_cimTrack == null || _cimTrack.Keyframes == null || _cimTrack.Keyframes.Count() == 0)
      {
        map.AnimationVM.CurrentViewerID = -1;
        return null;
      }
        
      // On a version mismatch the cache is cleared. The Tracks read in the condition runs only in
      // that case and rebuilds the tracks.
      if (_trackVersion != map.AnimationVM.KeyframesVersion && Tracks.Count > 0)
        _interpolatedValues.Clear();
      
      var time = timeSpan.TotalSeconds;
      // Keys are exact doubles, so 1.0 and 1.0000001 seconds are cached separately.
      if (_interpolatedValues.Count > 0 && _interpolatedValues.Keys.Contains(time))
      {
        map.AnimationVM.CurrentViewerID = -1;
        return _interpolatedValues[time];
      }
      
      var vals = map.AnimationVM.GetValuesAtTimes(new double[] { time });
      map.AnimationVM.CurrentViewerID = -1;
      // An empty result is returned as null and is not cached.
      if (vals.Count() == 0)
        return null;

      _interpolatedValues[time] = vals[0];
      return vals[0];
    }

    /// <summary>
    /// Minimum gap in seconds that ScaleDuration keeps between neighbouring keyframes.
    /// </summary>
    private const double Tolerance = 0.001;
    private List<Track> _tracks = new List<Track>();
    /// <summary>
    /// Interpolated keyframes keyed by TotalSeconds. The cache grows with each distinct time until
    /// ResetTrack or a version change clears it.
    /// </summary>
    private Dictionary<double, CIMViewKeyframe> _interpolatedValues = new Dictionary<double, CIMViewKeyframe>();
    private CIMViewTrack _cimTrack; //the cim track for the animation
    private string _mapURI;
    /// <summary>
    /// -1 marks the cache as not built; the Tracks setter writes it to force a rebuild.
    /// </summary>
    private int _trackVersion = -1; //used to cache the tracks
  }
}
