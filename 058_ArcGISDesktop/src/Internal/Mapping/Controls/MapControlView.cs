namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>The view that a map control (a map shown inside another pane or dialog) shows.</summary>
  public class MapControlView
  {
  }
}
