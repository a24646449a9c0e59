namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The application's handling of context menus.</summary>
  internal sealed class ContextMenuHelper
  {
    /// <summary>True when the user chose menus that stay open after a command runs.</summary>
    internal bool AreStickyContextMenusEnabled() => FrameworkApplication.RegSettings.StickyMenus;
  }
}
