/*
 * Walks the WPF visual tree through VisualTreeHelper and yields the descendants of a requested
 * type; as an iterator, it searches nothing until the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal static class DependencyObjectExtensions
  {
    /// <summary>The element's visual descendants of that type, depth first; none for a null element.</summary>
    internal static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
    {
      if (depObj == null)
        yield break;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
        if (child is T t)
          yield return t;
        // The walk recurses into every child, whether it matches or not, so a match nested inside
        // another match is yielded too, right after its ancestor.
        foreach (T descendant in child.FindVisualChildren<T>())
          yield return descendant;
      }
    }
  }
}
