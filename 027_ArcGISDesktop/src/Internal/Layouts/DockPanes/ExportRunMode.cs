namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>Where an export runs, by its place in the pane's run modes (the map export takes the number).</summary>
  internal static class ExportRunMode
  {
    internal const int Background = 0;
    internal const int Foreground = 1;
  }
}
