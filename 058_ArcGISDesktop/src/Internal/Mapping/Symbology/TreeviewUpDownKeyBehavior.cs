using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Keys are handled in PreviewKeyDown, before the TreeView's own handling. Arrow and plus/minus
	/// keys are marked handled, so the default TreeView navigation does not also run.
	/// </summary>
	internal class TreeviewUpDownKeyBehavior : Behavior<TreeView>
	{
		#region Behavior overrides

		// on behavior attached
		protected override void OnAttached()
		{
			base.OnAttached();

			if (this.AssociatedObject == null)
				return;

			this.AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
		}
		#endregion Behavior Overrides
		#region Event handlers
		/// <summary>
		/// Treeview peviewkey handler
		/// </summary>
		private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var view = sender as TreeView;

			var item = GetTreeViewItemViewModel(e.OriginalSource);
			// Keys are left alone while an item is in edit mode, so they reach its editor.
			if (item == null || item.InEditMode) return;

			switch (e.Key)
			{
				case Key.Left:
				case Key.Right:
				case Key.Add:
				case Key.OemPlus:
				case Key.Subtract:
				case Key.OemMinus:
					{
						// for the arrow keys we only expand this item plus neighbors if control is pressed
						var doNeighbors = (e.Key == Key.Left || e.Key == Key.Right)
							? (Keyboard.Modifiers & ModifierKeys.Control) != 0
							: true;
						// indicates whether the item will be expanded or collapsed
						var expand = e.Key == Key.Add
							|| e.Key == Key.OemPlus
							|| e.Key == Key.Right;

						// Items that need async expansion go through the view model. For the
						// neighbour case with other items, only an SldInfoViewModel acts, through
						// its parent; any other type does nothing.
						if (item.RequiresAsyncExpansion)
						{
							if(doNeighbors)
								item.ExpandThisItemAndNeighborsAsync(expand);
							else
								item.ExpandAsync(expand);
						}
						else
						{
							if (doNeighbors)
							{
								(item as SldInfoViewModel)?.Parent.ExpandThisItemAndNeighborsAsync(expand);
							}
							else
								item.IsExpanded = expand;
						}
						
						//tell the treeview we handled the event
						e.Handled = true;
					}
					break;
				case Key.Up:
				case Key.Down:
					{
						// The current item is deselected first. If no selectable item lies in that
						// direction, nothing stays selected.
						item.IsSelected = false;
						var prevItem = e.Key == Key.Up ? item.Previous() : item.Next();
						// Unselectable items are skipped. Reaching either end of the tree gives
						// null.
						while (prevItem != null && !prevItem.IsSelectable)
						{
							prevItem = e.Key == Key.Up ? prevItem.Previous() : prevItem.Next();
						}

						if (prevItem != null) prevItem.IsSelected = true;
						// put focus on this item
						var nextTVI = view.ItemContainerGenerator.ContainerFromItem(view.SelectedItem) as TreeViewItem;
						nextTVI?.Focus();
						//tell the treeview we handled the event
						e.Handled = true;
					}
					break;
			}
		}
		/// <summary>
		/// Gets an item given that the original source may be a glyph or checkbox instead of an item
		/// </summary>
		private static TreeViewItemViewModel GetTreeViewItemViewModel(object o, bool isLeftClick = false)
		{
			// Any exception while walking the visual tree gives null, which the key handler treats
			// as "no item".
			try
			{
				// go up the chain to find the original source object
				var dp = o as DependencyObject;
				while (dp != null)
				{
					var fe = dp as FrameworkElement;
					// ignore the toggle button (expander) and click checkbox
					if (isLeftClick && (fe is System.Windows.Controls.Primitives.ToggleButton || fe is Framework.Controls.CheckBox))
						return null;

					var item = dp as TreeViewItem;
					if (item != null)
						return item.Header as TreeViewItemViewModel;

					dp = VisualTreeHelper.GetParent(dp);
				}
				return null;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Behavior detached
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (this.AssociatedObject == null)
				return;

			this.AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
		}
		#endregion Event Handlers
	}
}
