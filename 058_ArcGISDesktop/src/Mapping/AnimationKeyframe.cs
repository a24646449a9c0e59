using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A keyframe of the map's animation track as the animation view model lists it: the CIM keyframe
  /// with the state of its thumbnail and of the time range filtering.
  /// </summary>
  internal partial class AnimationKeyframe : PropertyChangedBase
  {
    private CIMViewKeyframe _keyframe;
    private bool _thumbnailIsDirty = true;
    private bool _thumbnailWasFullyDrawn;
    private bool _filteredOut;
    private bool _previousKeyFilteredOut;

    internal AnimationKeyframe(CIMViewKeyframe keyframe)
    {
      _keyframe = keyframe;
    }

    /// <summary>The CIM keyframe; its members are edited in place.</summary>
    public CIMViewKeyframe Keyframe
    {
      get => _keyframe;
      set => SetProperty(ref _keyframe, value);
    }

    /// <summary>The keyframe changed since its thumbnail was drawn.</summary>
    public bool ThumbnailIsDirty
    {
      get => _thumbnailIsDirty;
      set => SetProperty(ref _thumbnailIsDirty, value);
    }

    /// <summary>The thumbnail was drawn with all the layers of the view loaded.</summary>
    public bool ThumbnailWasFullyDrawn
    {
      get => _thumbnailWasFullyDrawn;
      set => SetProperty(ref _thumbnailWasFullyDrawn, value);
    }

    /// <summary>The keyframe lies outside the track's time range filter.</summary>
    public bool FilteredOut
    {
      get => _filteredOut;
      set => SetProperty(ref _filteredOut, value);
    }

    /// <summary>The keyframe before this one lies outside the track's time range filter.</summary>
    public bool PreviousKeyFilteredOut
    {
      get => _previousKeyFilteredOut;
      set => SetProperty(ref _previousKeyFilteredOut, value);
    }
  }
}
