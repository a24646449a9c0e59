using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Makes an Quanenia PopupButton respond to the keyboard like a combo box. Alt+Up or Alt+Down
  /// toggles the popup, and Tab closes it and leaves.
  /// </summary>
  internal class ReactToKeyboardAsAComboboxPopupButtonBehavior : Behavior<PopupButton>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewKeyDown += OnPopupButtonPreviewKeyDown;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewKeyDown -= OnPopupButtonPreviewKeyDown;
    }
    private void OnPopupButtonPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Key state is read directly because with Alt held WPF reports e.Key as Key.System, so a
      // check on e.Key alone would not match the arrow.
      if (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
      {
        if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
        {
          AssociatedObject.IsPopupOpen = !AssociatedObject.IsPopupOpen;
          // On close, focus returns to the button so keyboard use continues from it.
          if (!AssociatedObject.IsPopupOpen)
            AssociatedObject.Focus();
        }
      }

      // Transfer focus on tab instead of whatever default behavior exhibited
      if (e.Key == Key.Tab)
      {
        // Focus is moved from the visual parent. Without a parent, Tab gets default handling and
        // the popup is left as it is.
        UIElement parent = (VisualTreeHelper.GetParent(this.AssociatedObject) as UIElement);
        if (parent == null)
          return;

        AssociatedObject.IsPopupOpen = false;

        // shift pressed, move to the previous element, if not go forwards
        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
          parent.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
        else
          parent.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
    }
  }
}
