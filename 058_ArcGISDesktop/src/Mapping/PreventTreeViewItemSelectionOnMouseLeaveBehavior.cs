using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Note: Only for use with Grid content within a treeviewitem - which contains the content of the layer (commonly icon, subcontrol and name text) - attaching this behavior to the treeviewitem itself directly could cause conflicts with other specific behaviors that may already be attached to the treeviewitem. For instance to prevent disasterous keyboard focusing highlighting oddities, a temporary setting of isselected is set for treeviewitem when it receives keyboard focus, and if this setting is automatically reverted to false when the mouse leaves the layer entirely, then keyboard focus is inappropriately lost. In the past uncessessary hence the highlighting remains, but no treeviewitem can be selected forever more via mouse or keyboard.
  /// </summary>
  internal class PreventTreeViewItemSelectionOnMouseLeaveBehavior : Behavior<Grid>
  {
    /// <summary>
    /// Attach this to the Grid inside the item template, not to the TreeViewItem, as the summary
    /// explains.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
    }

    private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
    {
      if (sender is UIElement)
      {
        // If most recent event was keyboard presses, do not clear focus
        // Not that this will be mainly for inner controls such tryaddquartet or expression buttons, not the layer grid itself
        // as it will not be focusable
        if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
          return;
        // ClearFocus removes keyboard focus wherever it is, so it is called only when the focus is
        // inside this grid. In a tree that also uses
        // ClearSelectionWhenLosingKeyboardFocusOrOnPreviewMouseLeftButtonUpBehavior, the resulting
        // null NewFocus also clears the selected layer.
        if (((UIElement)sender).IsKeyboardFocusWithin)
          Keyboard.ClearFocus();
      }
    }
  }
}
