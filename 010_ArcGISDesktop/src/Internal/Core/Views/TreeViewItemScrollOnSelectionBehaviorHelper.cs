/*
 * Attaches the scroll-on-selection behavior to an element from XAML through a ScrollOnSelection
 * attached property. Setting the property, whatever its value, replaces any such behavior already
 * on the element with a new instance.
 */
using System.Linq;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Core.Views
{
  internal class TreeViewItemScrollOnSelectionBehaviorHelper
  {
    /// <summary>
    /// The string value is never read, so only a change to it matters. Because the static Get and
    /// Set methods are public, XAML can use the property.
    /// </summary>
    private static readonly DependencyProperty ScrollOnSelectionProperty =
      DependencyProperty.RegisterAttached("ScrollOnSelection", typeof(string),
        typeof(TreeViewItemScrollOnSelectionBehaviorHelper),
        new FrameworkPropertyMetadata(OnScrollOnSelectionChanged));

    public static void SetScrollOnSelection(UIElement element, string value)
    {
      element.SetValue(ScrollOnSelectionProperty, value);
    }

    public static string GetScrollOnSelection(UIElement element)
    {
      return (string)element.GetValue(ScrollOnSelectionProperty);
    }

    /// <summary>
    /// Existing instances are removed before the new one is added, so repeated changes leave
    /// exactly one behavior on the element. The element should be a TreeViewItem, because the
    /// behavior is typed for that class.
    /// </summary>
    static void OnScrollOnSelectionChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var behaviors = Interaction.GetBehaviors(sender as DependencyObject);
      // ToArray copies the matches first, so removing them does not alter the collection while it
      // is being enumerated.
      foreach (var behavior in behaviors.OfType<TreeViewItemScrollOnSelectionBehavior>().ToArray())
      {
        behaviors.Remove(behavior);
      }

      behaviors.Add(new TreeViewItemScrollOnSelectionBehavior());
    }
  }
}
