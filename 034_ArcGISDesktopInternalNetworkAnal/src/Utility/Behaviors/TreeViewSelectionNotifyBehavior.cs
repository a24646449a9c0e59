using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Behaviors
{
  /// <summary>
  /// Attached behavior. Setting SelectionChangedProperty to true on a TreeView sends each new
  /// non-null selected item to the attached SelectionChangedCommand.
  /// </summary>
  internal sealed class TreeViewSelectionNotifyBehavior
  {
    #region Internal Methods
    public static void SetSelectionChangedProperty(FrameworkElement element, bool value)
    {
      element.SetValue(SelectionChangedProperty, value);
    }

    public static bool GetSelectionChangedProperty(UIElement element)
    {
      return (bool)element.GetValue(SelectionChangedProperty);
    }

    /// <summary>
    /// Add or remove the event tied to the dependency property.
    /// </summary>
    /// <param name="depObj"></param>
    /// <param name="e"></param>
    private static void OnTreeViewSelectionChangedProperty(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      TreeView element = depObj as TreeView;

      // The property has no effect on elements that are not TreeViews.
      if (element == null)
        return;
      if (!(e.NewValue is bool))
        return;

      // The handler is static, so subscribing does not keep any instance alive. Setting the
      // property to true twice would add the handler twice, but the value only changes between
      // true and false, so the callback does not run for a repeated value.
      if ((bool)e.NewValue)
      {
        element.SelectedItemChanged += TreeViewElement_SelectedItemChanged;
      }
      else
      {
        element.SelectedItemChanged -= TreeViewElement_SelectedItemChanged;
      }
    }

    /// <summary>
    /// Catch the SelectedItemChanged event to pass the selected item to the attached Command.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private static void TreeViewElement_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      // Only handle the event raised by the tree view itself.
      if (sender != e.OriginalSource)
        return;

      var treeView = e.OriginalSource as TreeView;

      if (treeView == null)
        return;

      // Clearing the selection does not run the command.
      if (treeView.SelectedItem == null)
        return;

      // The command's CanExecute is not checked before Execute is called.
      GetSelectionChangedCommand(sender as UIElement)?.Execute(treeView.SelectedItem);
    }

    public static readonly DependencyProperty SelectionChangedProperty =
        DependencyProperty.RegisterAttached("SelectionChangedProperty", typeof(bool),
        typeof(TreeViewSelectionNotifyBehavior),
        new FrameworkPropertyMetadata(false,
          new PropertyChangedCallback(OnTreeViewSelectionChangedProperty)));

    /// <summary>
    /// This method is automatically called by the DataBinding. 
    /// Commands are saved in an AttachedProperty.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="value"></param>
    public static void SetSelectionChangedCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(SelectionChangedCommand, value);
    }

    /// <summary>
    /// Method to request the Command saved in the AttachedProperty
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static ICommand GetSelectionChangedCommand(UIElement element)
    {
      return (ICommand)element.GetValue(SelectionChangedCommand);
    }

    /// <summary>
    /// AttachedProperty for the SelectedItemChanged Event Handling
    /// </summary>
    public static readonly DependencyProperty SelectionChangedCommand =
    DependencyProperty.RegisterAttached("SelectionChangedCommand", typeof(ICommand),
      typeof(TreeViewSelectionNotifyBehavior),
      new FrameworkPropertyMetadata((PropertyChangedCallback)null, (CoerceValueCallback)null));
    #endregion Internal Methods
  }
}
