/*
 * Runs a command for the ListBoxItem under a plain single left click. On PreviewMouseLeftButtonUp,
 * the handler reads the command stored on this behavior. It then walks up from the click's
 * original source to a ListBoxItem and passes that item's DataContext to CanExecute, then to
 * Execute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
  internal class ListBoxClickBehavior : Behavior<System.Windows.Controls.ListBox>
  {
    /// <summary>
    /// Registered under the name "Click" with no metadata, so the default is null. It is reached
    /// through SetClick and GetClick.
    /// </summary>
    private static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register(
        "Click",
        typeof(ICommand),
        typeof(ListBoxClickBehavior),
        null);

    protected override void OnAttached()
    {
      base.OnAttached();
      this.AssociatedObject.PreviewMouseLeftButtonUp += this.OnPreviewMouseLeftButtonUp;
    }

    protected override void OnDetaching()
    {
      this.AssociatedObject.PreviewMouseLeftButtonUp -= this.OnPreviewMouseLeftButtonUp;
      base.OnDetaching();
    }

    private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      ICommand command = GetClick(this);
      if (command == null)
        return;

      // Clicks with Ctrl or Shift and double-clicks are skipped, so multi-select gestures don't
      // run the command.
      if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.None && e.ClickCount == 1)
      {
        // Clicks on empty space or the scrollbar find no item and do nothing.
        var lbItem = FrameworkApplication.FindAncestor<ListBoxItem>(e.OriginalSource as DependencyObject);
        if (lbItem != null && command.CanExecute(lbItem.DataContext))
          command.Execute(lbItem.DataContext);
      }
    }
    public static void SetClick(ListBoxClickBehavior lb, ICommand value)
    {
      lb?.SetValue(ClickCommandProperty, value);
    }
    /// <summary>
    /// Returns null for a null behavior, which the handler treats as no command.
    /// </summary>
    public static ICommand GetClick(ListBoxClickBehavior lb)
    {
      return (ICommand)lb?.GetValue(ClickCommandProperty);
    }
  }
}
