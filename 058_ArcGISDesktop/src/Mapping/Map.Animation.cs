namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// The map's animation while a view edits it; null when none does (the animation's tracks are
    /// then read from the map's definition).
    /// </summary>
    internal AnimationViewModel AnimationVM { get; set; }
  }
}
