/*
 * Runs a command whenever a TreeView's selected item changes. One attached bool, when true,
 * subscribes to SelectedItemChanged, and a second attached property holds the ICommand. The
 * handler drops events bubbled from nested sources and null selections, then executes the command
 * read from the same tree, passing the new selected item as its parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{

	internal class TreeViewSelectionBehavior
	{
		/// <summary>
		/// The registered name SelectionChangedProperty matches the Get and Set accessor names.
		/// </summary>
		public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached("SelectionChangedProperty",
			typeof(bool), typeof(TreeViewSelectionBehavior),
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
			TreeView treeView = depObj as TreeView;
			if (treeView == null)
			{
				return;
			}

			if (!(e.NewValue is bool))
			{
				return;
			}

			if ((bool)e.NewValue)
			{
				treeView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(treeViewElement_SelectedItemChanged);
			}
			else
			{
				treeView.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(treeViewElement_SelectedItemChanged);
			}
		}

		private static void treeViewElement_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// SelectedItemChanged is a routed event, so changes in a nested TreeView bubble up
			// here; comparing sender with OriginalSource keeps only this tree's own changes.
			if (sender != e.OriginalSource) { return; }

			TreeView tv = e.OriginalSource as TreeView;
			if (tv == null)
			{
				return;
			}

			// Clearing the selection does not execute the command.
			if (tv.SelectedItem == null)
			{
				return;
			}

			// The command is read when the event fires, so it can be set or changed separately
			// from the bool, and when no command is set nothing happens.
			ICommand command = GetSelectionChangedCommand(sender as UIElement);
			if (command != null)
			{
				command.Execute(tv.SelectedItem);
			}
		}

		#region SelectionChangedCommand

		public static readonly DependencyProperty SelectionChangedCommand = DependencyProperty.RegisterAttached("SelectionChangedCommand",
			typeof(ICommand), typeof(TreeViewSelectionBehavior),
			new FrameworkPropertyMetadata(null, null));

		public static void SetSelectionChangedCommand(FrameworkElement element, ICommand value)
		{
			element.SetValue(SelectionChangedCommand, value);
		}

		public static ICommand GetSelectionChangedCommand(UIElement element)
		{
			return (ICommand)element.GetValue(SelectionChangedCommand);
		}

		#endregion
	}
}
