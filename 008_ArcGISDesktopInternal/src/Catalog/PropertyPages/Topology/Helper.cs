using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
  /// <summary>
  /// What the topology and relationship class rule grids share for sideways scrolling: finding
  /// the grid's scroll viewer, and whether Shift is held with the wheel.
  /// </summary>
  internal static class Helper
  {
    /// <summary>The first descendant of <paramref name="parent"/> of type T, depth first; null if none.</summary>
    public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
    {
      if (parent == null) return null;
      int count = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < count; i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        if (child is T found)
          return found;
        var descendant = GetVisualChild<T>(child);
        if (descendant != null)
          return descendant;
      }
      return null;
    }

    public static bool IsShiftDown()
    {
      return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
    }
  }
}
