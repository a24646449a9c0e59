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
  }
}
