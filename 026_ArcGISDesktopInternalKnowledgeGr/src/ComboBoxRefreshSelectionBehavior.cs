/*
 * Each time the attached ComboBox loses focus, its SelectedItem is set to null and then back to
 * the previous item, so selection-change notifications and bindings fire again even though the
 * item is the same.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class ComboBoxRefreshSelectionBehavior : Behavior<ComboBox>
  {
    protected override void OnAttached()
    {
      AssociatedObject.LostFocus += AssociatedObject_LostFocus;
      base.OnAttached();
    }

    protected override void OnDetaching()
    {
      AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
      base.OnDetaching();
    }

    private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
    {
      object selectedItem = AssociatedObject.SelectedItem;
      // If nothing was selected, both assignments are null and the selection stays empty.
      AssociatedObject.SelectedItem = null;
      AssociatedObject.SelectedItem = selectedItem;
    }
  }
}
