using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// When keyboard focus lands on the TreeView itself from outside, it moves focus to the first
  /// item container.
  /// </summary>
  internal class FocusOnFirstItemWhenReceivingKeydoardFocusBehavior : Behavior<TreeView>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.GotKeyboardFocus += OnTreeViewGotKeyboardFocus;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.GotKeyboardFocus -= OnTreeViewGotKeyboardFocus;
    }
    private void OnTreeViewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Who had focus, if it was within the control itself, do nothing
      var oldFocusElement = e.OldFocus as FrameworkElement;
      if (Utilities.IsElementWithinContainer(this.AssociatedObject, oldFocusElement))
        return;

      // assign focus dynamically based on the new focus

      // Only set focus if the source of the focus is from outside the control(list).
      if ((this.AssociatedObject.HasItems) && (AssociatedObject.ItemContainerGenerator.Items?.Any() == true) && (e.NewFocus == this.AssociatedObject))
      {
        // ContainerFromIndex returns null when the first container has not been generated yet. In
        // that case focus stays on the tree.
        var tvItem = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
        if (tvItem == null)
          return;

        Keyboard.Focus(tvItem);
      }
    }
  }
}
