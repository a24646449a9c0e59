using ArcGIS.Core.CIM;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimationViewModel
  {
    private readonly List<CIMViewTrack> _tracks = new List<CIMViewTrack>();
    private string _currentTrackName;
    private int _keyframesVersion;

    /// <summary>Goes up by one each time the keyframes of the active track are loaded anew.</summary>
    internal int KeyframesVersion => _keyframesVersion;

    /// <summary>The names of the map's tracks (its animations).</summary>
    internal IEnumerable<string> TrackNames => _tracks.Select(track => track.Name);

    /// <summary>No track is active.</summary>
    internal bool IsNoneTrack => FindTrack(_currentTrackName) == null;

    /// <summary>
    /// The name of the active track; setting it keeps the keyframes of the track that was active
    /// in that track and loads those of the named one.
    /// </summary>
    public string CurrentTrackName
    {
      get => _currentTrackName;
      set
      {
        if (_currentTrackName == value)
          return;
        StoreActiveTrack();
        SetProperty(ref _currentTrackName, value);
        LoadKeyframes(FindTrack(value));
      }
    }

    /// <summary>The map has a track.</summary>
    internal bool HasTrack() => _tracks.Count > 0;

    /// <summary>The track of that name; null when the map has none.</summary>
    internal CIMViewTrack FindTrack(string name) => _tracks.FirstOrDefault(track => track.Name == (name ?? _currentTrackName));

    /// <summary>The active track with the keyframes as they are now; null when no track is active.</summary>
    internal CIMViewTrack GetActiveTrack()
    {
      StoreActiveTrack();
      return FindTrack(_currentTrackName);
    }

    /// <summary>
    /// Replaces the active track (a map without tracks gets this one as its active track) and
    /// loads its keyframes.
    /// </summary>
    internal void UpdateActiveTrack(CIMViewTrack track)
    {
      if (track == null)
        return;
      int index = _tracks.FindIndex(t => t.Name == _currentTrackName);
      if (index < 0)
      {
        _tracks.Add(track);
        SetProperty(ref _currentTrackName, track.Name, nameof(CurrentTrackName));
      }
      else
      {
        track.Name = _currentTrackName;
        _tracks[index] = track;
      }
      LoadKeyframes(track);
    }

    /// <summary>Removes the track of that name (null: the active one); the first track left becomes active.</summary>
    internal void RemoveTrack(string name)
    {
      var track = FindTrack(name ?? _currentTrackName);
      if (track == null)
        return;
      _tracks.Remove(track);
      if (track.Name == _currentTrackName)
      {
        SetProperty(ref _currentTrackName, _tracks.FirstOrDefault()?.Name, nameof(CurrentTrackName));
        LoadKeyframes(FindTrack(_currentTrackName));
      }
    }

    /// <summary>
    /// Takes the map's tracks (on enabling the animation, or undoing or redoing a change of its
    /// tracks). With keepActiveTrack the track of the active name stays active when it is among
    /// them; else, and when it is not, the first track becomes active.
    /// </summary>
    internal void SetTracks(CIMViewTrack[] tracks, bool keepActiveTrack)
    {
      _tracks.Clear();
      if (tracks != null)
        _tracks.AddRange(tracks.Where(track => track != null));
      string active = keepActiveTrack && FindTrack(_currentTrackName) != null ? _currentTrackName : _tracks.FirstOrDefault()?.Name;
      SetProperty(ref _currentTrackName, active, nameof(CurrentTrackName));
      LoadKeyframes(FindTrack(active));
    }

    private void StoreActiveTrack()
    {
      var track = FindTrack(_currentTrackName);
      if (track != null)
        track.Keyframes = _keyframes.Select(key => key.Keyframe).ToArray();
    }

    private void LoadKeyframes(CIMViewTrack track)
    {
      _keyframes.Clear();
      foreach (var keyframe in track?.Keyframes?.OrderBy(k => k.TrackTime) ?? Enumerable.Empty<CIMViewKeyframe>())
        _keyframes.Add(WrapKeyframe(keyframe));
      _keyframesVersion++;
      ResetHasAnalyses();
    }
  }
}
