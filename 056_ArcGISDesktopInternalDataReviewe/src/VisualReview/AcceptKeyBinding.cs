using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// Causes a match for an input binding (only Key and Modifier currently) to be activated (instead of seeing Ctrl+S as a comment entry).
  /// </summary>
  /// <remarks>
  /// In early development we're adding **Preview** handling. If we don't use earlier handling, the soon to be WPF comment textbox will 
  /// just simply handle all key combos like crtl+S and so save control will be denied.
  /// 
  /// The **Pre** handlers take effect even when the focus is on an editable text-box, so you don't need that feature much.
  /// </remarks>
  internal class AcceptKeyBinding : Behavior<UIElement>
  {
    /// <summary>
    /// Holds the list of Types that the focused element should not be.
    /// </summary>
    private System.Collections.Generic.List<Type> _excludedFocusTypes = new System.Collections.Generic.List<Type>()
        {typeof(DataGrid), typeof(ComboBox), typeof(TextBox), typeof(ComboBoxItem)};

    /// <summary>
    /// The element is kept so that OnDetaching removes the handler from the same object it was
    /// added to.
    /// </summary>
    private UIElement _associatedElement;

    protected override void OnAttached()
    {
      base.OnAttached();
      _associatedElement = AssociatedObject;
      if (_associatedElement != null)
      {
        _associatedElement.PreviewKeyDown += AssociatedObjectOnPreviewKeyDown;
      }
    }

    /// <summary>
    /// PreviewKeyDown fires before the focused control sees the key, so this handler wins over a
    /// text box's own shortcuts.
    /// </summary>
    private void AssociatedObjectOnPreviewKeyDown(object sender, KeyEventArgs keyArgs)
    {
      var uiElement = (UIElement)sender;

      // Don't interupt ctrl+x, c, v etc in textboxes etc, see if the focued item is on the list of excluded types.

      if (Keyboard.FocusedElement is UIElement focusElement)
      {
        Type focusType = focusElement.GetType();
        // The match is on the exact type only. A subclass of TextBox or ComboBox is not excluded.
        if (_excludedFocusTypes.Any(t => t == focusType))
        {
          return;
        }
      }

      // Modifiers must match exactly, so Ctrl+Shift+S does not fire a Ctrl+S binding. Only the
      // first matching binding runs.
      var executeBinding = uiElement.InputBindings.OfType<KeyBinding>()
        .FirstOrDefault(kb => kb.Key == keyArgs.Key && kb.Modifiers == keyArgs.KeyboardDevice.Modifiers);
      if (executeBinding != null)
      {
        // The key is consumed even when CanExecute is false.
        keyArgs.Handled = true; // this alone prevents the event from being seen by the text box

        if (executeBinding.Command.CanExecute(executeBinding.CommandParameter))
        {
          executeBinding.Command.Execute(executeBinding.CommandParameter);
        }
      }
    }

    protected override void OnDetaching()
    {
      if (_associatedElement != null)
      {
        _associatedElement.PreviewKeyDown -= AssociatedObjectOnPreviewKeyDown;
      }
      base.OnDetaching();
    }
  }
}
