using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>Helpers of the views: the system's double click time and the search of a child element by type.</summary>
  public static class WpfUtil
  {
    [DllImport("user32.dll")]
    private static extern int GetDoubleClickTime();

    /// <summary>The longest time between the two clicks of a double click, in milliseconds.</summary>
    public static readonly int doubleClickTime = GetDoubleClickTime();

    /// <summary>The first element of the type under the element (depth first); null when there is none.</summary>
    public static T GetChildOfType<T>(DependencyObject element) where T : DependencyObject
    {
      if (element == null)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        var child = VisualTreeHelper.GetChild(element, i);
        var found = child as T ?? GetChildOfType<T>(child);
        if (found != null)
          return found;
      }
      return null;
    }
  }
}
