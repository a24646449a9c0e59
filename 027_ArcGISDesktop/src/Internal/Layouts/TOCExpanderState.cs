namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>The expander state of the contents that the presentations module keeps for its views (made with the module; nothing reads it yet).</summary>
  internal class TOCExpanderState
  {
  }
}
