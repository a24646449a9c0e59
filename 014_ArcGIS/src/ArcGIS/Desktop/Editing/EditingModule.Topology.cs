using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The active map and view the editing commands work on, and the editor's state (the chosen topology).</summary>
  internal sealed partial class EditingModule
  {
    private static readonly Editor _editor = new Editor();

    /// <summary>The active view's map; null when no map view is active.</summary>
    internal static Map TheMap => MapView.Active?.Map;

    /// <summary>The active map view; null when none is active.</summary>
    internal static MapView ActiveMapView => MapView.Active;

    /// <summary>The editor's state shared by the editing commands.</summary>
    internal static Editor Editor => _editor;
  }
}
