/*
 * Attached properties that let a TreeView pass its newly selected item to an ICommand. Setting the
 * bool property to true on a TreeView subscribes a shared static handler to SelectedItemChanged,
 * and setting it to false unsubscribes it. On each change, the handler reads the command attached
 * to that same tree and executes it with the selection. The command is looked up when the event
 * fires, so it may be attached before or after the flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors
{
	sealed class TreeViewSelectionNotifyBehavior
	{
		public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached(
			"SelectionChangedProperty",
			typeof(bool),
			typeof(TreeViewSelectionNotifyBehavior),
			new FrameworkPropertyMetadata(false, OnTreeViewSelectionChangedProperty)
		);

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
			// Ensure that the dependency property which has changed is a is bound to treeview
			if (!(depObj is TreeView treeView)) return;

			// Ensure the property value is legit
			if (!(e.NewValue is bool valueOK)) return;

			// The callback runs only when the value actually changes, so setting true twice does
			// not subscribe twice.
			if (valueOK)
				treeView.SelectedItemChanged += TreeViewElement_SelectedItemChanged;
			else
				treeView.SelectedItemChanged -= TreeViewElement_SelectedItemChanged;
		}

		private static void TreeViewElement_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Ignores the routed event when it was raised by a nested TreeView.
			if (sender != e.OriginalSource) return;

			if (!(e.OriginalSource is TreeView treeView)) return;

			// A cleared selection does not run the command.
			if (treeView.SelectedItem == null) return;

			// if a ICommand is attahced then execute the command
			ICommand command = GetSelectionChangedCommand(sender as UIElement);

			command?.Execute(treeView.SelectedItem);
		}

		public static readonly DependencyProperty SelectionChangedCommand = DependencyProperty.RegisterAttached(
			"SelectionChangedCommand",
			typeof(ICommand),
			typeof(TreeViewSelectionNotifyBehavior),
			new FrameworkPropertyMetadata(null, null)
		);

		public static void SetSelectionChangedCommand(FrameworkElement element, ICommand value)
		{
			element.SetValue(SelectionChangedCommand, value);
		}

		public static ICommand GetSelectionChangedCommand(UIElement element)
		{
			return (ICommand)element.GetValue(SelectionChangedCommand);
		}
	}
}
