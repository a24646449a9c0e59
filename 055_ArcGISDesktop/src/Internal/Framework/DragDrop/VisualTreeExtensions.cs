using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.DragDrop
{
  /// <summary>Finding elements in the visual tree and the items of items controls, for dragging and dropping.</summary>
  public static partial class VisualTreeExtensions
  {
    /// <summary>The nearest ancestor of the type (not the element itself); null when none.</summary>
    public static T GetVisualAncestor<T>(this DependencyObject element) where T : class
    {
      DependencyObject current = element == null ? null : Parent(element);
      while (current != null && !(current is T))
        current = Parent(current);
      return current as T;
    }

    /// <summary>The first descendant of the type, breadth first; null when none.</summary>
    public static T GetVisualDescendent<T>(this DependencyObject element) where T : DependencyObject
    {
      var queue = new System.Collections.Generic.Queue<DependencyObject>();
      queue.Enqueue(element);
      while (queue.Count > 0)
      {
        DependencyObject current = queue.Dequeue();
        int count = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(current) : 0;
        for (int i = 0; i < count; i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(current, i);
          if (child is T found)
            return found;
          queue.Enqueue(child);
        }
      }
      return null;
    }

    /// <summary>The item container of the items control that holds the element; null when the element is in none.</summary>
    public static UIElement GetItemContainer(this ItemsControl itemsControl, UIElement child)
    {
      DependencyObject current = child;
      while (current != null && current != itemsControl)
      {
        if (current is UIElement element && itemsControl.ItemContainerGenerator.IndexFromContainer(element) >= 0)
          return element;
        current = Parent(current);
      }
      return null;
    }

    /// <summary>The selected items of a list, the selected item of a selector or tree; null when the control selects none.</summary>
    public static IEnumerable GetSelectedItems(this ItemsControl itemsControl)
    {
      switch (itemsControl)
      {
        case MultiSelector multi:
          return multi.SelectedItems;
        case ListBox list:
          return list.SelectedItems;
        case Selector selector:
          return selector.SelectedItem == null ? null : new[] { selector.SelectedItem };
        case TreeView tree:
          return tree.SelectedItem == null ? null : new[] { tree.SelectedItem };
        default:
          return null;
      }
    }

    /// <summary>True when the control lets the user select several items.</summary>
    public static bool CanSelectMultipleItems(this ItemsControl itemsControl)
    {
      switch (itemsControl)
      {
        case MultiSelector multi:
          // The property is protected; it is read as the control reads it.
          return (bool)(typeof(MultiSelector).GetProperty("CanSelectMultipleItems", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            ?.GetValue(multi) ?? false);
        case ListBox list:
          return list.SelectionMode != SelectionMode.Single;
        default:
          return false;
      }
    }

    /// <summary>How the items control's panel lays out its items.</summary>
    public static Orientation GetItemsPanelOrientation(this ItemsControl itemsControl)
    {
      Panel panel = itemsControl.GetVisualDescendent<ItemsPresenter>()?.GetVisualDescendent<Panel>();
      return panel switch
      {
        StackPanel stack => stack.Orientation,
        VirtualizingStackPanel virtualizing => virtualizing.Orientation,
        WrapPanel wrap => wrap.Orientation,
        _ => Orientation.Vertical,
      };
    }

    private static DependencyObject Parent(DependencyObject element) =>
      element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
  }
}
