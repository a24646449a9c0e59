using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>Visual tree look-ups that the part's behaviors call on their elements.</summary>
  internal static class VisualTreeExtensions
  {
    /// <summary>The nearest ancestor of type T in the visual tree, or null.</summary>
    public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
    {
      var parent = child == null ? null : VisualTreeHelper.GetParent(child);
      while (parent != null && parent is not T)
        parent = VisualTreeHelper.GetParent(parent);
      return parent as T;
    }

    /// <summary>Brings the container of an item into view; a list box scrolls itself.</summary>
    public static void ScrollIntoView(this ItemsControl control, object item)
    {
      if (control is ListBox listBox)
        listBox.ScrollIntoView(item);
      else
        (control.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement)?.BringIntoView();
    }
  }
}
