using ArcGIS.Desktop.Framework;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The configured menu of the ID opened where the pointer asked for it (the default point: where the pointer is).</summary>
  internal static class RadialMenu
  {
    internal static void Show(string menuID, bool fromKeyboard, Point position)
    {
      var menu = FrameworkApplication.CreateContextMenu(menuID, () => position == default(Point) ? null : position);
      if (menu != null)
        menu.IsOpen = true;
    }
  }
}
