namespace ServiceContracts
{
  /// <summary>
  /// These values must match the native enum; add new ones only at the end.
  /// </summary>
  internal enum PresentationPageUpdateHints : int
  {
    Background = 0,
    IsAutoAdvancement = 1,
    Holdtime = 2,
    Transition = 3,
    TransitionPreview = 4,
    Margin = 5,
    Element = 6,
    Source = 7,
    VideoDuration = 8,
    MapExtent = 9,
    MapLayerVisibility = 10,
    Thumbnail = 11,
    Visibility = 12,
    Locked = 13,
    /// <summary>The pages' visibility toggled (the name the presentation's contents use).</summary>
    ChangeVisibility = Visibility,
    /// <summary>The pages' lock toggled (the name the presentation's contents use).</summary>
    LockVisibility = Locked,
    /// <summary>A map page's layer visibility overrides (the name the map page uses).</summary>
    LayerOverrides = MapLayerVisibility,
  }
}
