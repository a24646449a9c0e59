using System.Windows.Input;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>The base of the sketch tools; its cursor helper serves the map controls that show a tool's cursor.</summary>
  public abstract class SketchToolBase : MapTool
  {
    /// <summary>The cursor of a cursor file given by its pack path; the fallback when the file cannot be read.</summary>
    public static Cursor CreateCursor(string cursorFile, Cursor fallback = null) =>
      ImageResourceUtility.CreateCursorFromGroup(cursorFile, 32, fallback);
  }
}
