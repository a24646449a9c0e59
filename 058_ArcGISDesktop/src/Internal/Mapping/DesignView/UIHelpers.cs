/*
 * Walks WPF element trees. FindParent climbs from an element to its nearest ancestor of a given
 * type, and GetParentObject supplies each step using the content parent, then the logical parent
 * for content elements, and the visual parent for everything else. TryFindFromPoint hit-tests a
 * point and then climbs with FindParent. GetDescendent searches the visual subtree depth first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal static class UIHelpers
  {
    /// <summary>A fraction as a whole percentage in the user interface's culture (1.5 is 150 %).</summary>
    public static string FormatAsPercent(double fraction) => fraction.ToString("P0", System.Globalization.CultureInfo.CurrentUICulture);

    /// <summary>
    /// Starts at the parent, so the child itself is never returned. Recurses until a match is found
    /// or GetParentObject returns null at the root, which yields null.
    /// </summary>
    public static T FindParent<T>(DependencyObject child) where T : DependencyObject
    {
      DependencyObject parent = UIHelpers.GetParentObject(child);
      if (parent == null)
        return default(T);
      T obj = parent as T;
      if ((object) obj != null)
        return obj;
      else
        return UIHelpers.FindParent<T>(parent);
    }

    public static DependencyObject GetParentObject(DependencyObject child)
    {
      if (child == null)
        return (DependencyObject) null;
      // Content elements are not visuals, so VisualTreeHelper cannot be used. The content parent
      // is tried first, and the logical Parent of a FrameworkContentElement is the fallback.
      ContentElement contentElement = child as ContentElement;
      if (contentElement != null)
      {
        DependencyObject parent = ContentOperations.GetParent(contentElement);
        if (parent != null)
          return parent;
        FrameworkContentElement frameworkContentElement = contentElement as FrameworkContentElement;
        return frameworkContentElement == null ? (DependencyObject) null : frameworkContentElement.Parent;
      }
      else
        return VisualTreeHelper.GetParent(child);
    }

    public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
    {
      // The point is relative to reference. Unlike FindParent, the element that was hit can itself
      // be the result.
      DependencyObject dependencyObject = reference.InputHitTest(point) as DependencyObject;
      if (dependencyObject == null)
        return default(T);
      if (dependencyObject is T)
        return (T)(object)dependencyObject;
      else
        return UIHelpers.FindParent<T>(dependencyObject);
    }

    /// <summary>
    /// Pre-order depth-first search: each child is tested before its own subtree, and the first
    /// match wins. Returns null when nothing matches or dep has no visual children.
    /// </summary>
    public static T GetDescendent<T>(DependencyObject dep) where T : class
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dep); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(dep, i);
        if (child != null && child is T)
          return child as T;
        T t = UIHelpers.GetDescendent<T>(child);
        if (t != null)
          return t;
      }
      return default(T);
    }
  }
}
