using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
/// <summary>
/// As a TreeView can receive focus, but the focus will be passed onto its contained focusable elements; pressing tab backwards when any TreeViewItem is focused will results in the disasterous focus skipping attached to the tab operation itself skipping the TreeView entirely, rather than preserving the selected TreeViewItem. This behavior will stop the focus skipping and instead transfer focus to the TreeView within these cases - skipping the need for another transfer of focus directly
/// </summary>
  internal class AllowBackwardTabNavigationWithinTreeViewBehavior : Behavior<TreeView>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewKeyDown += OnTreeViewPreviewKeyDown;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewKeyDown -= OnTreeViewPreviewKeyDown;
    }
    private void OnTreeViewPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Only Shift+Tab is intercepted. Plain Tab and all other keys pass through.
      if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift))
      {
        if (e.Key == Key.Tab)
        {
          UIElement focusedElement = Keyboard.FocusedElement as UIElement;
          if (focusedElement != null)
          {
            // If a TreeViewItem already has focus, the key is left to WPF's default backward tab.
            if (!(focusedElement is TreeViewItem))
            {
              // Move focus within TVItem in opposite direction to reach first control within TVI - typically the tvitem layer grid itself
              focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

              // Read focus again after the move. If it landed on another non-item control, the key
              // is marked handled so WPF does not move focus a second time. If it reached the
              // TreeViewItem, the key is marked handled as well so focus stays on that item.
              focusedElement = Keyboard.FocusedElement as UIElement;
              if (focusedElement != null)
              {
                if (!(focusedElement is TreeViewItem))
                {
                  e.Handled = true;
                  return;
                }
                else
                {
                  e.Handled = true;
                }
              }
            }
          }
        }
      }
    }
  }
}
