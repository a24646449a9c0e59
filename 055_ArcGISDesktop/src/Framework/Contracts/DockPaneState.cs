namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>Where a dock pane is: docked beside the views, floating, unpinned to an edge, or hidden.</summary>
  public enum DockPaneState
  {
    Docked = 0,
    Floating = 1,
    Unpinned = 2,
    DockBottom = 3,
    Pinned = 4,
    Hidden = 5
  }
}
