/*
 * Code-behind for the table pane view that passes focus and visibility events on to its view model
 * and its inner table control. The first visibility change of the root grid marks the view model
 * as initialized and then removes its own handler. Focus that lands on a burger button without the
 * mouse over it and without Tab held queues a SyncActiveField call. Losing keyboard focus to an
 * element that does not overlap this view tells the table control the grid lost focus. The view
 * also clears any Cursor set on it and turns the related-data menu's screen tips off while the
 * pointer is over a menu item's text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Interaction logic for TablePaneView.xaml
	/// </summary>
	internal sealed partial class TablePaneView : UserControl
	{
		public TablePaneView()
		{
			InitializeComponent();
			_rootPaneGrid.IsVisibleChanged += OnTableGrid_IsVisibleChanged;
			// GotFocus is a routed event, so it fires when focus moves to any descendant; the
			// handler filters on OriginalSource.
			GotFocus += OnTableControl_GotFocus;
		}

		private void OnTablePaneView_GotFocus(object sender, RoutedEventArgs e)
		{
			if (!(e.OriginalSource is ArcGIS.Desktop.Internal.Framework.Controls.Button_Burger burgerBtn))
				return;

			if (burgerBtn.IsMouseOver)
				return;
			if (Keyboard.IsKeyDown(Key.Tab))
				return;

			if (Application.Current == null)
				return;
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// A non-null Cursor is reset at once; the reset calls this method again with null,
			// which stops the loop.
			if (e.Property == CursorProperty && Cursor != null)
			{
				Cursor = null;
			}
		}

		private void OnTableControl_GotFocus(object sender, RoutedEventArgs e)
		{
			if (!(e.OriginalSource is ArcGIS.Desktop.Internal.Framework.Controls.Button_Burger b) || b.IsMouseOver || Keyboard.IsKeyDown(Key.Tab) || Application.Current == null)
			{
				return;
			}
			// Queued on the dispatcher so the sync runs after this focus handler returns; the null
			// check runs at that later time.
			EditUtil.NonAwaitCall(Application.Current.Dispatcher.BeginInvoke(new Action(delegate
			{
				if (_tableControl != null)
				{
					_tableControl.SyncActiveField();
				}
			}), Array.Empty<object>()));
		}

		private void OnTableGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (base.DataContext is TablePaneViewModel tablePaneViewModel)
			{
				tablePaneViewModel.MarkAsInitialized();
			}
			// can only do this once - could get called again after user closes and reopens Table window
			_rootPaneGrid.IsVisibleChanged -= OnTableGrid_IsVisibleChanged;
		}

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);
			// Focus moving inside the area this view covers, as judged by
			// TableGridHelper.ElementsOverlap, does not count as losing focus.
			if (!TableGridHelper.ElementsOverlap(this, e.NewFocus as FrameworkElement))
			{
				_tableControl.SetLostFocusOnGrid();
			}
		}

		private void _menuItemText_MouseEnter(object sender, MouseEventArgs e)
		{
			// Screen tips stay off only while the pointer is over the item's text; MouseLeave
			// turns them back on.
			QuaneniaSoftware.Windows.Controls.Ribbon.UI.ScreenTipService.SetScreenTipIsEnabled(RelatedDataMenu, isEnabled: false);
		}

		private void _menuItemText_MouseLeave(object sender, MouseEventArgs e)
		{
			QuaneniaSoftware.Windows.Controls.Ribbon.UI.ScreenTipService.SetScreenTipIsEnabled(RelatedDataMenu, isEnabled: true);
		}
	}
}
