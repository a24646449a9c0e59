/*
 * Searches a WPF visual tree breadth-first for the shallowest descendant FrameworkElement with the
 * given name, returning null when none matches or the root is null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
  internal static class VisualTreeModule
  {
    public static FrameworkElement FindChild(DependencyObject obj, string childName)
    {
      if (obj == null)
        return null;

      var test_queue = new Queue<DependencyObject>();
      test_queue.Enqueue(obj);
      while (test_queue.Count > 0)
      {
        obj = test_queue.Dequeue();
        var chilren_count = VisualTreeHelper.GetChildrenCount(obj);
        for (var i = 0; i < chilren_count; i++)
        {
          var child = VisualTreeHelper.GetChild(obj, i);
          // Only children are tested, never the starting object itself, so a root carrying the
          // name is not returned.
          if (child is FrameworkElement frame && frame.Name == childName)
            return frame;
          test_queue.Enqueue(child);
        }
      }
      return null;
    }
  }
}
