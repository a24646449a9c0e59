namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// The layout views' snapping state: whether the layout view last opened snaps (as its viewer reports it).
  /// </summary>
  internal static class LayoutSnapping
  {
    /// <summary>Whether the layout views snap.</summary>
    internal static bool IsEnabled { get; set; }
  }
}
