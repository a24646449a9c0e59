using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the animation's edit pane reads off a keyframe: its number in the track, which of its
  /// parts the track editor shows, and the transitions its parts move by.
  /// </summary>
  internal partial class AnimationKeyframe
  {
    private IList<AnimationKeyframe> _track;
    private bool _displayCamera = true;
    private bool _displayTime = true;
    private bool _displayRange = true;
    private bool _displayLayers = true;
    private bool _displayAnalyses = true;
    private bool _displayWeather = true;
    private bool _showTimeFilter;
    private bool _showRangeFilter;

    internal AnimationKeyframe(CIMViewKeyframe keyframe, IList<AnimationKeyframe> track) : this(keyframe)
    {
      _track = track;
    }

    /// <summary>The keyframe's number in its track, counted from 1; 0 when it is in no track.</summary>
    public int KeyframeNumber => (_track?.IndexOf(this) ?? -1) + 1;

    /// <summary>Keyframes before this one lie outside the time range filter, so this one is not the track's first shown.</summary>
    internal bool HasValidFilteredOutValues() => PreviousKeyFilteredOut;

    public bool DisplayCamera { get => _displayCamera; set => SetProperty(ref _displayCamera, value); }
    public bool DisplayTime { get => _displayTime; set => SetProperty(ref _displayTime, value); }
    public bool DisplayRange { get => _displayRange; set => SetProperty(ref _displayRange, value); }
    public bool DisplayLayers { get => _displayLayers; set => SetProperty(ref _displayLayers, value); }
    public bool DisplayAnalyses { get => _displayAnalyses; set => SetProperty(ref _displayAnalyses, value); }
    public bool DisplayWeather { get => _displayWeather; set => SetProperty(ref _displayWeather, value); }
    public bool ShowTimeFilter { get => _showTimeFilter; set => SetProperty(ref _showTimeFilter, value); }
    public bool ShowRangeFilter { get => _showRangeFilter; set => SetProperty(ref _showRangeFilter, value); }

    /// <summary>The camera's transition (its position's); None when the keyframe holds no camera.</summary>
    public AnimationTransition CameraTransitionType => Keyframe?.Camera?.XTransition ?? AnimationTransition.None;

    /// <summary>The range's transition (its minimum's); None when the keyframe holds no range.</summary>
    public AnimationTransition RangeTransitionType => Keyframe?.Range?.MinTransition ?? AnimationTransition.None;

    /// <summary>The time's transition (its start's); None when the keyframe holds no time.</summary>
    public AnimationTransition TimeTransitionType => Keyframe?.Time?.StartTimeTransition ?? AnimationTransition.None;

    /// <summary>The analyses' transition (the first one's); None when the keyframe holds none.</summary>
    public AnimationTransition AnalysisTransitionType => Keyframe?.ExploratoryAnalysis?.FirstOrDefault()?.Transition ?? AnimationTransition.None;

    /// <summary>The transitions were edited in the CIM keyframe.</summary>
    internal void NotifyTransitionType()
    {
      NotifyPropertyChanged(nameof(CameraTransitionType));
      NotifyPropertyChanged(nameof(RangeTransitionType));
      NotifyPropertyChanged(nameof(TimeTransitionType));
      NotifyPropertyChanged(nameof(AnalysisTransitionType));
    }

    /// <summary>The CIM keyframe was edited: everything shown of it is read again.</summary>
    internal void Notify() => NotifyPropertyChanged(string.Empty);
  }
}
