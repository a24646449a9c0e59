/*
 * Forwards a TreeView's newly selected item to a command. Setting the attached bool to true on a
 * TreeView hooks SelectedItemChanged, and false unhooks it. On other elements the value is stored
 * but nothing is hooked. The handler executes the command attached through
 * SelectionChangedCommand, passing treeView.SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  internal class TreeViewSelectionBehavior
  {
    /// <summary>
    /// Registered under the name "SelectionChangedProperty", which matches the Get/Set accessor
    /// names used from XAML.
    /// </summary>
    public static readonly DependencyProperty SelectionChangedProperty =
        DependencyProperty.RegisterAttached("SelectionChangedProperty", typeof(bool), typeof(TreeViewSelectionBehavior),
            new FrameworkPropertyMetadata(false, OnTreeViewSelectionChangedProperty));
    public static void SetSelectionChangedProperty(FrameworkElement element, bool value)
    {
      element.SetValue(SelectionChangedProperty, value);
    }
    public static bool GetSelectionChangedProperty(UIElement element)
    {
      return (bool)element.GetValue(SelectionChangedProperty);
    }
    private static void OnTreeViewSelectionChangedProperty(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      if (depObj is TreeView treeView && e.NewValue is bool)
      {
        if ((bool)e.NewValue == true)
        {
          treeView.SelectedItemChanged += treeViewElement_SelectedItemChanged; 
        }
        else
        {
          treeView.SelectedItemChanged -= treeViewElement_SelectedItemChanged; 
        }
      }
    }
    private static void treeViewElement_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      // SelectedItemChanged is routed and bubbles, so a TreeView nested inside an item would reach
      // this handler. The sender check keeps only the tree's own event.
      if (sender != e.OriginalSource)
        return;

      TreeView treeView = e.OriginalSource as TreeView;
      if (treeView == null)
        return;

      // When the selection is cleared to null, the command is not run, so deselection is never
      // reported.
      if (treeView.SelectedItem == null)
        return;

      ICommand command = GetSelectionChangedCommand(sender as UIElement);
      if (command != null)
      {
        // Unlike ListBoxClickBehavior, CanExecute is not consulted before executing.
        command.Execute(treeView.SelectedItem);
      }
    }

    /// <summary>
    /// Defaults to null. A tree with the bool set but no command simply does nothing on selection.
    /// </summary>
    public static readonly DependencyProperty SelectionChangedCommand = DependencyProperty.RegisterAttached(
      "SelectionChangedCommand",
      typeof(ICommand),
      typeof(TreeViewSelectionBehavior),
      new FrameworkPropertyMetadata(default(ICommand), null));

    public static void SetSelectionChangedCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(SelectionChangedCommand, value);
    }

    public static ICommand GetSelectionChangedCommand(UIElement element)
    {
      return element.GetValue(SelectionChangedCommand) as ICommand;
    }
  }
}
