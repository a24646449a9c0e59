/*
 * Walks the visual tree below an element level by level with a queue, yielding each descendant of
 * the requested type lazily as the caller iterates; matches are still enqueued, so matches nested
 * inside them are yielded too.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.DragDrop
{
  public static partial class VisualTreeExtensions
  {
    /// <summary>Every descendant of the type (not the element itself), breadth first; none for a null element.</summary>
    public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject element) where T : DependencyObject
    {
      if (element == null)
        yield break;
      var queue = new Queue<DependencyObject>();
      queue.Enqueue(element);
      while (queue.Count > 0)
      {
        DependencyObject current = queue.Dequeue();
        // Only Visual and Visual3D nodes are asked for visual children; any other DependencyObject
        // counts as a leaf.
        int count = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(current) : 0;
        for (int i = 0; i < count; i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(current, i);
          if (child is T found)
            yield return found;
          queue.Enqueue(child);
        }
      }
    }
  }
}
