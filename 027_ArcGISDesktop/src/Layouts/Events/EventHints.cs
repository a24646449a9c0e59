namespace ArcGIS.Desktop.Layouts.Events
{
  public enum ElementEventHint
  {
    ElementAdded = 0,
    ElementRemoved = 1,
    PropertyChanged = 2,
    SelectionChanged = 3,
    StyleChanged = 4,
    PlacementChanged = 5,
    MapFrameNavigated = 6,
    MapFrameActivated = 7,
    MapFrameDeactivated = 8,
  }

  /// <summary>
  /// Hint carried by layout events to say what changed.
  /// </summary>
  public enum LayoutEventHint
  {
    PropertyChanged = 0,
    PageChanged = 1,
    MapSeriesRefreshed = 2,
    MapSeriesPageChanged = 3,
  }

  /// <summary>
  /// The values follow a view's life from opening to closing.
  /// </summary>
  public enum LayoutViewEventHint
  {
    Opened = 0,
    Activated = 1,
    ExtentChanged = 2,
    PauseDrawingChanged = 3,
    DrawingComplete = 4,
    Deactivated = 5,
    Closing = 6,
    Closed = 7,
  }
}
