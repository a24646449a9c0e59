using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors
{
	sealed class TreeViewItemActionBehavior : Behavior<TreeViewItem>
	{
		/// <summary>
		/// [OPTIONAL]: A delegate to return if a particular item is actionable or not.
		/// i.e. If returns false for an item, then space/enter/double-click will NOT execute
		///      the associated command.
		/// </summary>
		/// <param name="itemData"> item (is the dataitem that will be used to execute the command) </param>
		/// <returns>true/false</returns>
		public delegate bool FilterPredicate(object itemData);
		/// <summary>
		/// When this is not set, every item counts as actionable.
		/// </summary>
		public static readonly DependencyProperty IsActionableItemPredicateProperty = DependencyProperty.Register("IsActionableItemPredicate", typeof(FilterPredicate), typeof(TreeViewItemActionBehavior),
				new FrameworkPropertyMetadata(null, null)
				 );

		public FilterPredicate IsActionableItemPredicate
		{
			get => (FilterPredicate)GetValue(IsActionableItemPredicateProperty);
			set => SetValue(IsActionableItemPredicateProperty, value);
		}

		/// <summary>
		/// [MANDATORY]: Associated command to execute for particular item action.
		/// </summary>
		public static readonly DependencyProperty ItemActionCommandProperty = DependencyProperty.Register("ItemActionCommand", typeof(ICommand), typeof(TreeViewItemActionBehavior));

		public ICommand ItemActionCommand
		{
			get => (ICommand)GetValue(ItemActionCommandProperty);
			set => SetValue(ItemActionCommandProperty, value);
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.KeyUp += TreeViewItem_KeyUp;
			AssociatedObject.MouseDoubleClick += TreeViewItem_MouseDoubleClick;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.KeyUp -= TreeViewItem_KeyUp;
			AssociatedObject.MouseDoubleClick -= TreeViewItem_MouseDoubleClick;

			base.OnDetaching();
		}

		private void TreeViewItem_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyUp bubbles through ancestor items. Only the item that raised it acts, so a key
			// press runs the command once.
			if (e.OriginalSource != sender) return;

			if (!(sender is FrameworkElement source)) return;

			bool keyGestureOK = false;
			// Key gesture for 'Space'
			if (e.Key == Key.Space)
			{
				// disallow alt+space
				if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) return;

				keyGestureOK = true;
			}
				// Key gesture for 'Enter/Return'
			else if (e.Key == Key.Return &&
					 (bool)(sender as DependencyObject).GetValue(KeyboardNavigation.AcceptsReturnProperty))
				keyGestureOK = true;

			if (keyGestureOK)
			{
				var selectedItemsToActOn = source.DataContext;
				e.Handled = DoItemAction(selectedItemsToActOn);
			}
		}

		private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The double-click is accepted only when it hit this item or an element whose nearest
			// TreeViewItem is this one. Clicks inside child items are left to those items.
			if (e.OriginalSource != sender &&
				NavigateControlsHierarchyHelper.FindVisualParent<TreeViewItem>(e.OriginalSource as UIElement) != sender
				)
				return;

			if (!(sender is FrameworkElement source)) return;

			var selectedItemsToActOn = source.DataContext;
			e.Handled = DoItemAction(selectedItemsToActOn);
		}

		private bool DoItemAction(object dataContext)
		{
			// Check to see if the item is drillable/actionable ?
			bool isActionable = IsActionableItemPredicate?.Invoke(dataContext) ?? true;

			// invoke the action
			if (dataContext != null && ItemActionCommand != null && isActionable)
				ItemActionCommand.Execute(dataContext);

			// This becomes e.Handled. It is true whenever the item is actionable, even if the data
			// context or command is null and nothing ran. A false result leaves the event
			// unhandled.
			return isActionable;
		}
	}
}
