using System;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the animation's edit pane asks of the view model: the keyframe being edited, the map's
  /// viewing mode, the conversions between frames and times, and the retiming of keyframes.
  /// </summary>
  internal partial class AnimationViewModel
  {
    private AnimationKeyframe _currentKeyframe;
    private bool _appendToFront;
    private bool _moveHandleStaysInView;
    private bool _showMoveHandleRotation;

    /// <summary>The keyframe at the current time that the pane edits; null when none is there.</summary>
    internal AnimationKeyframe CurrentKeyframe
    {
      get => _currentKeyframe;
      set => SetProperty(ref _currentKeyframe, value);
    }

    /// <summary>The keyframe that FindKeyframeAtCurrentTime found last.</summary>
    internal CIMViewKeyframe LastReturnedKeyframe { get; private set; }

    /// <summary>Two track times are the same to the millisecond that keyframes are placed to.</summary>
    internal bool SimilarValues(double a, double b) => Math.Abs(a - b) < 0.0005;

    /// <summary>The viewing mode of the animated map's view (Map when no view shows it).</summary>
    internal MapViewingMode MapDefaultViewingMode => CurrentMapView?.Map?.DefaultViewingMode ?? MapViewingMode.Map;

    /// <summary>The animated map is shown as a scene.</summary>
    internal bool Is3D => MapDefaultViewingMode == MapViewingMode.SceneGlobal || MapDefaultViewingMode == MapViewingMode.SceneLocal;

    /// <summary>The map's time reference, which a new time extent of a keyframe takes.</summary>
    internal TimeReference GetMapTimeReference() => CurrentMapView?.Map?.TimeReference;

    /// <summary>New keyframes are put in front of the current one rather than after it.</summary>
    internal bool AppendToFront
    {
      get => _appendToFront;
      set => SetProperty(ref _appendToFront, value);
    }

    /// <summary>The move handle keeps the keyframe it shows within the view.</summary>
    internal bool MoveHandleStaysInView
    {
      get => _moveHandleStaysInView;
      set => SetProperty(ref _moveHandleStaysInView, value);
    }

    /// <summary>The move handle shows the camera's rotation.</summary>
    internal bool ShowMoveHandleRotation
    {
      get => _showMoveHandleRotation;
      set => SetProperty(ref _showMoveHandleRotation, value);
    }

    /// <summary>The time of a frame (the frames start at zero).</summary>
    internal TimeSpan TimeFromFrame(int frame) => FrameRate > 0 ? TimeSpan.FromSeconds(Math.Round(frame / FrameRate, 3)) : TimeSpan.Zero;

    /// <summary>The frame (with its fraction) shown at the time.</summary>
    internal double SubFrameFromTime(TimeSpan time) => Math.Round(Math.Abs(time.TotalSeconds), 3) * FrameRate;

    /// <summary>The time of a frame with its fraction.</summary>
    internal TimeSpan TimeFromSubFrame(double subFrame) => FrameRate > 0 ? TimeSpan.FromSeconds(Math.Round(subFrame / FrameRate, 3)) : TimeSpan.Zero;

    /// <summary>
    /// The keyframe at the current time; with before, the last keyframe at or before it when none
    /// is there. Null when there is none.
    /// </summary>
    internal AnimationKeyframe FindKeyframeAtCurrentTime(bool before)
    {
      double now = Math.Round(Math.Abs(CurrentTime.TotalSeconds), 3);
      var key = _keyframes.FirstOrDefault(k => k.Keyframe != null && SimilarValues(k.Keyframe.TrackTime, now));
      if (key == null && before)
        key = _keyframes.LastOrDefault(k => k.Keyframe != null && k.Keyframe.TrackTime < now);
      if (key != null)
        LastReturnedKeyframe = key.Keyframe;
      return key;
    }

    /// <summary>How long the transition to the keyframe takes (from the keyframe before it); null for the first keyframe.</summary>
    internal TimeSpan? TransitionTimeSpan(AnimationKeyframe key)
    {
      int index = _keyframes.IndexOf(key);
      if (index <= 0 || key.Keyframe == null || _keyframes[index - 1].Keyframe == null)
        return null;
      return TimeSpan.FromSeconds(Math.Round(key.Keyframe.TrackTime - _keyframes[index - 1].Keyframe.TrackTime, 3));
    }

    /// <summary>
    /// Moves a keyframe to another track time and keeps the keyframes in the order of their times;
    /// returns the keyframe moved.
    /// </summary>
    internal AnimationKeyframe SetFilteredTrackTime(AnimationKeyframe key, double trackTime)
    {
      key.Keyframe.TrackTime = Math.Round(trackTime, 3);
      int from = _keyframes.IndexOf(key);
      int to = _keyframes.Count(k => k != key && k.Keyframe != null && k.Keyframe.TrackTime < key.Keyframe.TrackTime);
      if (from >= 0 && from != to)
        _keyframes.Move(from, to);
      StoreActiveTrack();
      _keyframesVersion++;
      return key;
    }

    /// <summary>Moves the current time to a track time (in seconds).</summary>
    internal void SetCurrentTimeInternal(double trackTime) => CurrentTime = TimeSpan.FromSeconds(trackTime);

    /// <summary>The keyframes' times changed: the animation's length is read again (the name is that of the edit).</summary>
    internal void UpdateDuration(string editName = null) => NotifyPropertyChanged(nameof(Duration));
  }
}
