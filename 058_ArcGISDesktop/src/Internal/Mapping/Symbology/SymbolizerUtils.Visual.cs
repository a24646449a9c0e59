using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// The first element of the type under the element in its visual tree (depth first); null when there is none or the element
    /// is not a visual. The signature names no view type, so that the class loads where the views' assemblies are not there.
    /// </summary>
    internal static T GetChildOfType<T>(object element) where T : class
    {
      if (element is not DependencyObject parent)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        var found = child as T ?? GetChildOfType<T>(child);
        if (found != null)
          return found;
      }
      return null;
    }
  }
}
