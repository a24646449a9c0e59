/*
 * A WPF tile view that lists catalog items in a list box and sends context menus, in-place
 * renaming, on-demand loading of visible items and narrator announcements through the
 * CatalogViewModel it is given. A slow second click on the only selected item arms a timer, and
 * that item enters edit mode if no double-click cancels it first. A double-click runs the pane's
 * double-click command instead. Text edits are committed by pushing the TextBox binding to its
 * source on Enter or lost focus, and Escape restores the old name. Scroll events mark items as in
 * view once they appear on screen.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
	internal partial class TileView : UserControl
	{
		/// <summary>
		/// Set once in the constructor and also used as DataContext; the focus handler reads its
		/// search text for narration.
		/// </summary>
		CatalogViewModel _catalogVM = null;
		/// <summary>
		/// The item that armed the click timer; the tick handler makes an item editable only if
		/// this still refers to it.
		/// </summary>
		ItemBaseVM _currentItemVM = null;
		/// <summary>
		/// Found inside the list box after Loaded, so ScrollToTop does nothing before then.
		/// </summary>
		ScrollViewer _listBoxScrollViewer = null;
		/// <summary>
		/// Click count of the latest press on read-only text; the awaited handler checks it after
		/// its delay to learn whether another click came.
		/// </summary>
		int _readOnlyTextClickCount = 0;

		/// <summary>
		/// Created lazily on the first rename-eligible click and set to null on double-click, so
		/// the next click builds a fresh one.
		/// </summary>
		DispatcherTimer _mouseClickTimer = null;

		[DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int GetDoubleClickTime();

		public TileView(CatalogViewModel catalogVM)
		{
			_catalogVM = catalogVM;
			InitializeComponent();
			DataContext = _catalogVM;
			// The list box's inner ScrollViewer only exists once the template is applied, so the
			// lookup waits for Loaded.
			Loaded += TileView_Loaded;
		}

		internal void ClearSelection()
		{
			ResourcesListBox.UnselectAll();
		}

		internal IList SelectedItems
		{
			get => ResourcesListBox.SelectedItems;
		}

		internal SelectionMode SelectionMode
		{
			get => ResourcesListBox.SelectionMode;
			set => ResourcesListBox.SelectionMode = value;
		}

		void TileView_Loaded(object sender, RoutedEventArgs e)
		{
			_listBoxScrollViewer = UIHelper.FindChild<ScrollViewer>(ResourcesListBox);
			// Unhooked so a later reload does not search again.
			Loaded -= TileView_Loaded;
		}

		/// <summary>
		/// Runs when the edit box is shown or hidden; selecting all text on show lets typing
		/// replace the whole name.
		/// </summary>
		void EditableText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			TextBox senderTextBox = sender as TextBox;
			if (senderTextBox != null)
			{
				senderTextBox.Focus();
				if (senderTextBox.Visibility == System.Windows.Visibility.Visible)
				{
					senderTextBox.SelectAll();
				}
			}
		}

		/// <summary>
		/// Menu choice order: a multi-select menu, then the item view model's own menu, then a menu
		/// created from the item's configured ID, then the catalog default.
		/// </summary>
		private void TileView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			ContextMenu contextMenu = null;

			// get the selected items
			var cvm = DataContext as CatalogViewModel;
			// The view model's selection is synced first because AreMultipleItemsSelected and
			// SelectedItem are read from it.
			cvm.UpdateSelection(ResourcesListBox.SelectedItems);

			var fe = e.OriginalSource as FrameworkElement;

			if (cvm.AreMultipleItemsSelected)
			{
				e.Handled = true;
				// multi-select menu
				contextMenu = cvm.CreateMultiSelectContextMenu();
				// The event is already handled, so an empty multi-select menu means no menu
				// appears at all.
				if (contextMenu == null || contextMenu.Items.Count == 0)
					return;

				contextMenu.DataContext = fe.DataContext;
				contextMenu.IsOpen = true;

				return;
			}

			// Marked handled because the menu is opened manually through IsOpen below.
			e.Handled = true;
			string mennuId = string.Empty;
			// try for an itemVM
			var itemVM = fe.DataContext as ItemBaseVM;
			// A right-click on something that is not an item view model falls back to the current
			// selection.
			if (itemVM == null)
				itemVM = cvm.SelectedItem;

			if (itemVM != null)
			{
				// try for a vm specific menu (container specific menu)
				contextMenu = itemVM.GetMenu();
				if (contextMenu != null)
				{
					contextMenu.DataContext = itemVM;
				}
				else
					mennuId = itemVM.GraphItem?.CacheItem?.ContextMenuID;
			}
			else
			{
				var item = fe.DataContext as Item;
				if (item != null)
				{
					mennuId = item.ContextMenuID;

					// context menu for regular item. try UI/ContextMenu ID from config file
					contextMenu = ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(item.ContextMenuID, (System.Func<System.Windows.Point?>)null);
					if (contextMenu != null)
					{
						contextMenu.DataContext = item;
					}
				}
			}

			if (contextMenu == null)
			{
				// This ID suppresses even the default menu, so nothing opens.
				if(!string.IsNullOrEmpty(mennuId) && mennuId.Equals("esri_core_noContextMenu", StringComparison.CurrentCultureIgnoreCase))
					return;

				// default catalog view menu
				contextMenu = cvm.DefaultMenu;
			}

			if (contextMenu != null)
			{
				contextMenu.IsOpen = true;
			}
		}

		/// <summary>
		/// Writes the box's current text into the bound property on demand; it does nothing when
		/// there is no binding.
		/// </summary>
		private static void TriggerUpdateSource(TextBox tb)
		{
			if (tb == null)
				return;
			DependencyProperty dp = TextBox.TextProperty;
			BindingExpression be = BindingOperations.GetBindingExpression(tb, dp);
			be?.UpdateSource();
		}

		/// <summary>
		/// Reloads the text from the bound property, so the box shows whatever value the source
		/// kept.
		/// </summary>
		private static void TriggerUpdateTarget(TextBox tb)
		{
			if (tb == null)
				return;

			DependencyProperty dp = TextBox.TextProperty;
			BindingExpression be = BindingOperations.GetBindingExpression(tb, dp);
			be?.UpdateTarget();
		}

		private void EditableText_KeyUp(object sender, KeyEventArgs e)
		{
			TextBox tb = (TextBox)sender;

			// Escape restores Alias or Name, depending on which one was being edited, and then
			// leaves edit mode.
			if (e.Key == Key.Escape)
			{
				// key abandon
				var itemVM = tb.DataContext as ItemBaseVM;
				if (itemVM.IsEditingAlias)
					tb.Text = itemVM.Alias;
				else
					tb.Text = itemVM.Name;
				itemVM.InEditMode = false;
				itemVM.IsEditingAlias = false;
			}
			else if (e.Key == Key.Enter)
			{
				// key pressed to commit edit
				TriggerUpdateSource(tb);
				if (!Validation.GetHasError(tb))
					TriggerUpdateTarget(tb);
			}
		}

		private void EditableText_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			var itemVM = tb?.DataContext as ItemBaseVM;
			// Text is committed only while in edit mode, and the refresh always runs, so stray
			// text is discarded otherwise.
			if (itemVM != null && itemVM.InEditMode)
			{
				TriggerUpdateSource(sender as TextBox);
			}
			TriggerUpdateTarget(tb);
		}

		/// <summary>
		/// A single unmodified click on the only selected item is handled, then waits 1.2 times
		/// WpfUtil.doubleClickTime before running RenameCmd. For example, 500 ms gives a 600 ms
		/// wait.
		/// </summary>
		async void ReadOnlyText_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_readOnlyTextClickCount = e.ClickCount;

			if (Keyboard.Modifiers == ModifierKeys.None &&
				e.ClickCount == 1 && ResourcesListBox.SelectedItems != null && ResourcesListBox.SelectedItems.Count == 1)
			{
				var tb = sender as TextBlock;
				if (tb != null)
				{
					var item = tb.DataContext as ItemBaseVM;
					if (item != null && !item.InEditMode && item.IsSelected)
					{
						e.Handled = true;
						await Task.Delay((int) (1.2*WpfUtil.doubleClickTime));
						// A second press in the meantime overwrites the count with 2, so the
						// rename is skipped.
						if (_readOnlyTextClickCount == 1)
						{
							var pavm = ResourcesListBox.DataContext as ProjectPaneVM;
							if (pavm != null)
							{
								if (pavm.CatalogVM.RenameCmd.CanExecute(item))
								{
									pavm.CatalogVM.RenameCmd.Execute(item);
									return;
								}
							}
						}
					}
				}
			}
		}

		void ResourcesListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A press on bare WrapPanel space outside any ListBoxItem clears the selection.
			if (e.OriginalSource is WrapPanel &&
				ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindAncestor<ListBoxItem>(e.OriginalSource as DependencyObject) == null)
				ResourcesListBox?.SelectedItems?.Clear();
		}

		internal void ScrollToTop()
		{
			if (_listBoxScrollViewer != null)
			{
				// Queued through the dispatcher so the scroll runs after work already pending on
				// that dispatcher.
				_listBoxScrollViewer.Dispatcher.BeginInvoke((Action) (() => { _listBoxScrollViewer.ScrollToTop(); }));
				return;
			}
		}

		private void ResourcesListBox_ScrollChanged(object sender, RoutedEventArgs e)
		{
			ShowVisibleItems(sender);

			// Covers a ScrollChanged that arrives before Loaded has found the viewer.
			if (_listBoxScrollViewer == null) // this shouldn't ever be null
				_listBoxScrollViewer = UIHelper.FindChild<ScrollViewer>(ResourcesListBox);
		}

		/// <summary>
		/// Items already in view are skipped. From the first visible item onward each item is
		/// marked. After the first non-visible one, at most 10 more are marked. For example, if
		/// items 5–8 are visible, items 9–18 are also marked and item 19 returns. An item with no
		/// generated container counts as visible.
		/// </summary>
		void ShowVisibleItems(object sender)
		{
			var item = sender as FrameworkElement;
			bool haveFirstVisibleItem = false;
			bool hasFoundItemNoLongerInVisuals = false;
			int itemsVisible = 0;

			foreach (var container in ResourcesListBox.Items)
			{
				var ivm = container as ItemBaseVM;
				if (ivm == null || ivm.IsInView)
					continue;

				FrameworkElement listItem = ResourcesListBox.ItemContainerGenerator.ContainerFromItem(ivm) as FrameworkElement;

				if (!hasFoundItemNoLongerInVisuals && IsFullyOrPartiallyVisible(listItem, item))
					haveFirstVisibleItem = true;
				else if (haveFirstVisibleItem)
					hasFoundItemNoLongerInVisuals = true;

				if (haveFirstVisibleItem)
				{
					if (hasFoundItemNoLongerInVisuals)
					{
						// set a cap for how many items we can set visible for each scroll event
						if (++itemsVisible > 10)
							return;
					}
					ivm.IsInView = true;
				}
			}
		}

		protected bool IsFullyOrPartiallyVisible(FrameworkElement child, FrameworkElement scrollViewer)
		{
			// A missing element counts as visible, so ungenerated items are still marked.
			if (child == null || scrollViewer == null)
				return true;

			var transformation = child.TransformToAncestor(scrollViewer);

			// Maps the child's rectangle into the viewer's coordinates; any overlap with the
			// viewer area counts, including a partial one.
			var bounds = transformation.TransformBounds(new Rect(new Point(0, 0), child.RenderSize));
			var scrollViewerContent = new Rect(new Point(0, 0), scrollViewer.RenderSize);

			return scrollViewerContent.IntersectsWith(bounds);
		}

		/// <summary>
		/// Commits whichever TextBox has keyboard focus, regardless of which item it belongs to.
		/// </summary>
		static void UpdateTextbox()
		{
			var tb = Keyboard.FocusedElement as TextBox;
			if (tb != null)
			{
				DependencyProperty dp = TextBox.TextProperty;
				BindingExpression be = BindingOperations.GetBindingExpression(tb, dp);
				be?.UpdateSource();
			}
		}

		private void MakeEditable(ItemBaseVM itemVM)
		{
			if (itemVM == null)
				return;

			if (itemVM.InEditMode)
				return;

			itemVM.InEditMode = true;
		}

		/// <summary>
		/// Before arming the rename timer, this returns early while alias editing has focus. If
		/// another item's box holds changed text, that text is committed and the click goes no
		/// further. It also stops when the item cannot be renamed. A click off any item, or inside
		/// an editing item but outside its TextBox, only commits the focused text.
		/// </summary>
		private void ResourcesListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;

			var item = InputHitTest(e.GetPosition(sender as UIElement)) as FrameworkElement;
			if (item == null)
				return;

			var itemVM = item.DataContext as ItemBaseVM;
			var tbFocus = Keyboard.FocusedElement as TextBox;

			if (tbFocus != null)
			{
				if (tbFocus.Name == "EditableAliasText")
					return;

				if (tbFocus.DataContext != itemVM)
				{
					var ivm = tbFocus.DataContext as ItemBaseVM;
					if (ivm != null && string.Compare(ivm.DisplayName, tbFocus.Text, false) != 0)
					{
						UpdateTextbox();
						return;
					}
				}
			}

			if (itemVM != null && itemVM.GraphItem != null)
			{
				var projItem = itemVM.GraphItem.CacheItem as IProjectItemRename;
				if (projItem != null && !projItem.CanRename)
					return;

				if (!ProjectOperationRegistry.CanRename(itemVM.GraphItem.CacheItem))
					return;
			}

			if (_mouseClickTimer == null)
			{
				_mouseClickTimer = new DispatcherTimer();
				// The timer runs at 1.2 times the system double-click time, so 500 ms gives 600
				// ms.
				int interval = (int) (GetDoubleClickTime()*1.2);
				_mouseClickTimer.Interval = new TimeSpan(0, 0, 0, 0, interval);
			}

			if (itemVM == null)
			{
				UpdateTextbox();
				return;
			}

			if (itemVM.InEditMode)
			{
				if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindAncestor<TextBox>(item) == null)
					UpdateTextbox();
				return;
			}

			EventHandler handler = null;
			// The handler removes itself on its first tick, so each armed click edits at most
			// once.
			handler = (tickSender, tickEventArgs) =>
			{
				if (itemVM == _currentItemVM)
					MakeEditable(itemVM);
				_currentItemVM = null;
				_mouseClickTimer.Stop();
				_mouseClickTimer.Tick -= handler;
			};

			// The timer is armed only for an unmodified click on an item that is already selected,
			// renamable and the sole selection.
			if (itemVM.IsSelected && itemVM.CanRename && !itemVM.InEditMode &&
				System.Windows.Input.Keyboard.Modifiers == ModifierKeys.None &&
				SelectedItems.Count == 1)
			{
				_currentItemVM = itemVM;
				_mouseClickTimer.Tick += handler;
				_mouseClickTimer.Start();
			}
		}

		void ResourcesListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;

			// A double-click cancels any pending rename and drops the timer.
			if (_mouseClickTimer != null)
			{
				_mouseClickTimer.Stop();
				_mouseClickTimer = null;
			}

			var item = e.OriginalSource as FrameworkElement;
			// The command receives the pane's selected item, not the clicked element's data, and
			// it runs only when the sender is a ListView.
			if (item.DataContext is ItemBaseVM)
			{
				ListView lv = sender as ListView;
				if (lv != null)
				{
					ProjectPaneVM pavm = lv.DataContext as ProjectPaneVM;
					pavm.DoubleClickCmd.Execute(pavm.SelectedItem);
				}
			}
		}

		void ResourcesListBox_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Below 300 px the horizontal scrollbar appears; wider, it is disabled so the tiles
			// wrap within the available width.
			if (ResourcesListBox.ActualWidth < 300)
				ScrollViewer.SetHorizontalScrollBarVisibility(ResourcesListBox, ScrollBarVisibility.Auto);
			else
				ScrollViewer.SetHorizontalScrollBarVisibility(ResourcesListBox, ScrollBarVisibility.Disabled);
		}

		void TileView_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Each time focus enters or moves inside the control, the narrator says whether the
			// list shows contents or search results.
			if (string.IsNullOrEmpty(_catalogVM.SearchText))
				_catalogVM.NarratorInvoke(ArcGIS.Desktop.Internal.Core.Properties.Resources.Contents_List);
			else
				_catalogVM.NarratorInvoke(ArcGIS.Desktop.Internal.Core.Properties.Resources.Search_Results);
		}
	}
}
