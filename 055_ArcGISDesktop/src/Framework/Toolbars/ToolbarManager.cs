namespace ArcGIS.Desktop.Framework.Toolbars
{
  /// <summary>The application's floating toolbars.</summary>
  internal sealed class ToolbarManager
  {
  }
}
