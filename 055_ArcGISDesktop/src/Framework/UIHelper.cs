using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>Finds elements up and down the visual tree, and binds one element's property to another's.</summary>
  public static class UIHelper
  {
    /// <summary>The first descendant of the type, searched breadth first through the visual tree.</summary>
    public static T FindChild<T>(DependencyObject parent) where T : DependencyObject => FindChild<T>(parent, null, false);

    /// <summary>The first descendant of the type; applyTemplates true builds the templates of controls not shown yet on the way.</summary>
    public static T FindChild<T>(this DependencyObject parent, bool applyTemplates) where T : DependencyObject => FindChild<T>(parent, null, applyTemplates);

    /// <summary>The first descendant of the type (and of the name, when one is given), searched breadth first.</summary>
    public static T FindChild<T>(this DependencyObject parent, string childName, bool applyTemplates) where T : DependencyObject
    {
      if (parent == null)
        return null;
      var queue = new System.Collections.Generic.Queue<DependencyObject>();
      queue.Enqueue(parent);
      while (queue.Count > 0)
      {
        DependencyObject current = queue.Dequeue();
        if (applyTemplates && current is FrameworkElement fe)
          fe.ApplyTemplate();
        int count = VisualTreeHelper.GetChildrenCount(current);
        for (int i = 0; i < count; i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(current, i);
          if (child is T match && (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName))
            return match;
          queue.Enqueue(child);
        }
      }
      return null;
    }

    /// <summary>The first direct or deeper visual child of the type (depth first).</summary>
    public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
    {
      if (parent == null)
        return null;
      int count = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < count; i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);
        if (child is T match)
          return match;
        T deeper = FindVisualChild<T>(child);
        if (deeper != null)
          return deeper;
      }
      return null;
    }

    /// <summary>The nearest ancestor of the type, through the visual tree and, past its top, the logical tree.</summary>
    public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject => FindAncestorByName<T>(element, null);

    /// <summary>The nearest visual ancestor of the type.</summary>
    public static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject => FindAncestor<T>(element);

    /// <summary>The nearest ancestor of the type and name.</summary>
    public static T FindAncestorByName<T>(DependencyObject element, string name) where T : DependencyObject
    {
      DependencyObject current = GetParent(element);
      while (current != null)
      {
        if (current is T match && (string.IsNullOrEmpty(name) || (current as FrameworkElement)?.Name == name))
          return match;
        current = GetParent(current);
      }
      return null;
    }

    /// <summary>The first element of the name under the parent (the parent included).</summary>
    public static FrameworkElement FindFirstChildInVisualTreeByName(DependencyObject parent, string name)
    {
      if (parent is FrameworkElement fe && fe.Name == name)
        return fe;
      return FindChild<FrameworkElement>(parent, name, false);
    }

    /// <summary>The element of the name under the parent.</summary>
    public static FrameworkElement FindChildInVisualTreeByName(DependencyObject parent, string name) => FindChild<FrameworkElement>(parent, name, false);

    /// <summary>Binds the target's property to the path on the source.</summary>
    public static BindingExpressionBase CreateBinding(DependencyObject target, object source, DependencyProperty property, string path)
    {
      return BindingOperations.SetBinding(target, property, new Binding(path) { Source = source });
    }

    internal static DependencyObject GetParent(DependencyObject element)
    {
      if (element == null)
        return null;
      if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
      {
        DependencyObject parent = VisualTreeHelper.GetParent(element);
        if (parent != null)
          return parent;
      }
      return LogicalTreeHelper.GetParent(element) ?? (element as FrameworkContentElement)?.Parent;
    }
  }
}
