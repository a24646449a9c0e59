using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Media;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// This behavior modifies the keyboard focus for TreeView, and TreeViewItem. When TreeViewItem has focus, this behavior listens for keyboard arrow events to determine the new focus.
  /// </summary>
  internal class FocusOnTreeViewItemContentWhenTreeViewItemReceiveKeyboardFocusTreeViewBehavior : Behavior<TreeView>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.GotKeyboardFocus += OnTreeViewGotKeyboardFocus;
      this.AssociatedObject.PreviewKeyDown += OnTreeViewPreviewKeyDown;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.GotKeyboardFocus -= OnTreeViewGotKeyboardFocus;
      this.AssociatedObject.PreviewKeyDown -= OnTreeViewPreviewKeyDown;
    }

    // Modify keyboard arrow input for treeview item focus
    private void OnTreeViewPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Only Left and Right are handled, and only while focus is on a control inside an item.
      // Arrows pressed on a TreeViewItem itself go to the TreeView's own handling.
      if ( e.Key == Key.Left || e.Key == Key.Right)
      {
        // Make sure focused element is a control and not a treeviewitem
        UIElement focusedElement = Keyboard.FocusedElement as UIElement;
        if (focusedElement != null && !(focusedElement is TreeViewItem))
        {
          TreeViewItem memberTvi = Utilities.GetParentOfType<TreeViewItem>(focusedElement);
          if (memberTvi != null)
          {
            // Collapse or shift focus to the left via parent
            if (e.Key == Key.Left)
            {
              // Left on an expanded item that has children collapses it first. A second Left moves
              // to the enclosing item.
              if (memberTvi.HasItems && memberTvi.IsExpanded)
              {
                memberTvi.IsExpanded = false;
                e.Handled = true;
              }
              else
              {
                TreeViewItem parent = Utilities.GetParentOfType<TreeViewItem>(memberTvi);
                if (parent != null)
                {
                  // Do not shift to parent if header of parent is not a layer, such as group layer or elevation group
                  if (parent.Header != null)
                  {
                    // If parent is a elevationsurface layer, also skip. indicates parent is a pseudo tvitem used to organize instead of treeview item layer parent itself
                    if (parent.Header is LayerContainer || parent.Header is ArcGIS.Desktop.Internal.Mapping.CommonControls.ElevationSurfaceLayerContainer)
                    {
                      e.Handled = true;
                      return;
                    }
                  }

                  // Focusing the TreeViewItem raises GotKeyboardFocus on the tree.
                  // OnTreeViewGotKeyboardFocus then moves focus on into that item's first
                  // focusable control.
                  Keyboard.Focus(parent);
                  e.Handled = true;
                }
              }
            }
            // expand or shift focus
            else if (e.Key == Key.Right)
            {
              // Right on a collapsed item that has children expands it. A second Right focuses the
              // first descendant TreeViewItem.
              if (memberTvi.HasItems && !memberTvi.IsExpanded)
              {
                memberTvi.IsExpanded = true;
                e.Handled = true;
              }
              else
              {
                IInputElement firstTviChild = VisualTreeHelperExtended.GetFirstDescendant(memberTvi, typeof(TreeViewItem)) as IInputElement;
                // With no descendant TreeViewItem, the key stays unhandled.
                if (firstTviChild != null)
                {
                  Keyboard.Focus(firstTviChild);
                  e.Handled = true;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// GotKeyboardFocus bubbles, so this runs for focus on any element in the tree. Only a
    /// TreeViewItem that receives focus is redirected.
    /// </summary>
    private void OnTreeViewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Make sure focus element is NOT a treeviewitem, but is associated with a tvitem, indicating a layer is receiving focus, not DSS
      UIElement focusedElement = Keyboard.FocusedElement as UIElement;
      if (focusedElement != null && focusedElement is TreeViewItem)
      {
        // Move focus past layer tvi to the first control in the tvi, typically the layername textbox
        Control firstFocusable = VisualTreeHelperExtended.GetFirstFocusableDescendant(focusedElement) as Control;
        if (firstFocusable != null)
        {
          // The new focus target is not a TreeViewItem, so the GotKeyboardFocus it raises is
          // ignored here and no loop occurs.
          firstFocusable.Focus();
          e.Handled = true;
        }
      }
    }
  }
}
