using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Shows the mini toolbar of a context menu above the menu, keeps it when the user starts working in it, and
	/// closes it once one of its controls has run.
	/// </summary>
	public class MiniToolBarService {

		private Popup popup;
		private ContextMenu contextMenu;
		private bool isSplit;

		/// <summary>Gets the service of the application.</summary>
		public static MiniToolBarService Current { get; } = new MiniToolBarService();

		/// <summary>Gets the mini toolbar that is shown, or <c>null</c>.</summary>
		public MiniToolBar MiniToolBar => (this.popup != null && this.popup.IsOpen) ? this.popup.Child as MiniToolBar : null;

		/// <summary>Shows the mini toolbar of a context menu that has just opened, above the menu.</summary>
		public static void ShowWithContextMenu(ContextMenu contextMenu) {
			if (contextMenu == null) throw new ArgumentNullException(nameof(contextMenu));
			Current.Close();
			MiniToolBar miniToolBar = contextMenu.MiniToolBar;
			if (miniToolBar == null)
				return;
			Current.contextMenu = contextMenu;
			Current.isSplit = false;
			Current.popup = new Popup {
				Child = miniToolBar,
				PlacementTarget = contextMenu,
				Placement = PlacementMode.Top,
				AllowsTransparency = true,
				StaysOpen = true,
				IsOpen = true,
			};
			contextMenu.Closed += Current.OnContextMenuClosed;
		}

		/// <summary>Returns whether an element stands in a mini toolbar; with <paramref name="floatingOnly"/>, only in the
		/// one the service shows beside a context menu, not in one placed inline.</summary>
		public static bool IsOnMiniToolBar(DependencyObject element, bool floatingOnly) {
			for (DependencyObject current = element; current != null; current = LogicalTreeHelper.GetParent(current) ?? ((current is Visual) ? VisualTreeHelper.GetParent(current) : null)) {
				if (current is MiniToolBar miniToolBar)
					return !floatingOnly || (miniToolBar == Current.MiniToolBar);
			}
			return false;
		}

		/// <summary>A control of the mini toolbar has run: the toolbar and its context menu close.</summary>
		public void NotifyChildControlExecuted() {
			if (this.contextMenu != null)
				this.contextMenu.IsOpen = false;
			this.Close();
		}

		/// <summary>The user works in the mini toolbar: the context menu closes and the toolbar stays.</summary>
		public void SplitFromContextMenu(ContextMenu contextMenu) {
			if ((contextMenu == null) || (contextMenu != this.contextMenu) || this.isSplit)
				return;
			this.isSplit = true;
			if (this.popup != null) {
				// The toolbar stays where it is once the menu it was placed against is gone.
				Point location = this.popup.Child.PointToScreen(new Point());
				this.popup.Placement = PlacementMode.AbsolutePoint;
				this.popup.HorizontalOffset = location.X;
				this.popup.VerticalOffset = location.Y;
			}
			contextMenu.IsOpen = false;
		}

		private void OnContextMenuClosed(object sender, RoutedEventArgs e) {
			((ContextMenu)sender).Closed -= this.OnContextMenuClosed;
			if (!this.isSplit)
				this.Close();
			this.contextMenu = null;
		}

		private void Close() {
			if (this.popup != null) {
				this.popup.IsOpen = false;
				this.popup.Child = null;
				this.popup = null;
			}
			if (this.contextMenu != null) {
				this.contextMenu.Closed -= this.OnContextMenuClosed;
				this.contextMenu = null;
			}
			this.isSplit = false;
		}
	}
}
