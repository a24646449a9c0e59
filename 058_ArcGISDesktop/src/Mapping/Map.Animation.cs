using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// The map's animation once it is enabled; null before (the animation's tracks are then read
    /// from the map's definition).
    /// </summary>
    internal AnimationViewModel AnimationVM { get; private set; }

    /// <summary>The animation of the map (its tracks, read and written through the map's animation view model).</summary>
    public Animation Animation => _animation ??= new Animation(URI);

    private Animation _animation;

    /// <summary>Enables the map's animation: its view model is made and takes the tracks.</summary>
    internal void EnableAnimation(CIMViewTrack[] tracks)
    {
      if (AnimationVM == null)
        AnimationVM = new AnimationViewModel(this);
      AnimationVM.SetTracks(tracks, false);
    }

    /// <summary>Removes the map's animation with its tracks.</summary>
    internal void RemoveAnimationTracks()
    {
      AnimationVM = null;
    }
  }
}
