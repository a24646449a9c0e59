/*
 * Lets a TreeView run an ICommand when its selected item changes, attached entirely through
 * properties. Setting SelectionChangedProperty to true on a TreeView subscribes one shared static
 * handler, and setting it to false removes it. The handler reads the SelectionChangedCommand
 * attached to the same tree view and executes it with the newly selected item.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class TreeViewSelectionBehavior
    {
        /// <summary>
        /// Defaults to false; OnTreeViewSelectionChangedProperty runs when the value changes.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached("SelectionChangedProperty", typeof(bool), typeof(TreeViewSelectionBehavior), new FrameworkPropertyMetadata(false, OnTreeViewSelectionChangedProperty));

        public static void SetSelectionChangedProperty(FrameworkElement element, bool value)
        {
            element.SetValue(SelectionChangedProperty, value);
        }

        public static bool GetSelectionChangedProperty(UIElement element)
        {
            return (bool)element.GetValue(SelectionChangedProperty);
        }

        /// <summary>
        /// Targets that are not TreeViews, and values that are not bool, are ignored.
        /// </summary>
        private static void OnTreeViewSelectionChangedProperty(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is TreeView treeView))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
                treeView.SelectedItemChanged += treeViewElement_SelectedItemChanged;
            else
                treeView.SelectedItemChanged -= treeViewElement_SelectedItemChanged;
        }

        private static void treeViewElement_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItemChanged is routed, so events raised by nested trees are skipped and only
            // the tree view carrying the handler is handled.
            if (sender != e.OriginalSource)
                return;

            if (!(e.OriginalSource is TreeView treeViewElement))
                return;

            // A cleared selection does not run the command.
            if (treeViewElement.SelectedItem is null)
                return;

            var selectionChangedCommand = GetSelectionChangedCommand(sender as UIElement);
            // If no command is attached, nothing runs.
            selectionChangedCommand?.Execute(treeViewElement.SelectedItem);
        }

        /// <summary>
        /// Defaults to null and has no change callback; it is read only when the selection changes.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommand = DependencyProperty.RegisterAttached("SelectionChangedCommand", typeof(System.Windows.Input.ICommand), typeof(TreeViewSelectionBehavior), new FrameworkPropertyMetadata(null, null));

        public static void SetSelectionChangedCommand(FrameworkElement element, System.Windows.Input.ICommand value)
        {
            element.SetValue(SelectionChangedCommand, value);
        }

        public static System.Windows.Input.ICommand GetSelectionChangedCommand(UIElement element)
        {
            return (System.Windows.Input.ICommand)element.GetValue(SelectionChangedCommand);
        }
    }
}
