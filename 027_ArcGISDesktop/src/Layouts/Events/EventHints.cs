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
    /// <summary>The contents of elements were read again (their text, for example).</summary>
    ContentsInvalidated = 9,
    /// <summary>An undo or redo changed elements.</summary>
    UndoRedone = 10,
    /// <summary>Several properties of elements changed at once.</summary>
    PropertiesChanged = 11,
    /// <summary>A map frame's view changed (its extent, camera or map).</summary>
    MapFrameViewChanged = 12,
    /// <summary>A map frame's interaction with its view (activation, navigation locks) changed.</summary>
    MapFrameInteractionChanged = 13,
    /// <summary>An element being edited in place was drawn again.</summary>
    ModifiedElementInvalidated = 14,
    /// <summary>An element being edited in place was updated.</summary>
    ModifiedElementUpdated = 15,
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
    /// <summary>The layout changed as a whole (the grid panels read it).</summary>
    Changed = 4,
    /// <summary>A layout is being activated in a view; no layout when none is.</summary>
    Activating = 5,
    /// <summary>No particular change.</summary>
    Default = 6,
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
    /// <summary>A layout pane is about to close; a handler that sets Cancel keeps it open.</summary>
    BeforeTabDestroy = 8,
  }
}
