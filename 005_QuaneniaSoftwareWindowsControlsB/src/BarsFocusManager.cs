using System;
using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Tracks keyboard focus moving from the window's main focus scope into bar controls (menus, toolbars, the ribbon),
	/// so that focus can be handed back to the element that had it once the bar is done.
	/// </summary>
	public static class BarsFocusManager {

		private static WeakReference<IInputElement> lastMainScopeFocusedElement;

		/// <summary>Records the element leaving focus when focus moves from the main focus scope into a bar.</summary>
		/// <param name="e">The event data of the bar's PreviewGotKeyboardFocus.</param>
		public static void ProcessPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			if ((e.OldFocus is DependencyObject oldFocus) && (e.NewFocus is DependencyObject newFocus)
				&& oldFocus.IsInMainFocusScope() && !newFocus.IsInMainFocusScope())
				lastMainScopeFocusedElement = new WeakReference<IInputElement>(e.OldFocus);
		}

		/// <summary>Forgets the recorded element when focus returns from a bar to the main focus scope by itself.</summary>
		/// <param name="e">The event data of the bar's PreviewLostKeyboardFocus.</param>
		public static void ProcessPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			if ((e.NewFocus is DependencyObject newFocus) && newFocus.IsInMainFocusScope())
				lastMainScopeFocusedElement = null;
		}

		/// <summary>Moves keyboard focus back to the element of the main focus scope that had it before a bar took it.</summary>
		/// <param name="clearFocusIfNone">Whether keyboard focus is cleared when there is no element to restore.</param>
		/// <returns>Whether focus was restored.</returns>
		public static bool RestoreFocusToMainFocusScope(bool clearFocusIfNone) {
			IInputElement element = null;
			lastMainScopeFocusedElement?.TryGetTarget(out element);
			lastMainScopeFocusedElement = null;

			// An element that left the tree or can't take focus any more is passed over.
			if ((element is UIElement uiElement) && (PresentationSource.FromVisual(uiElement) != null) && uiElement.IsVisible && uiElement.Focusable)
				return Keyboard.Focus(uiElement) == uiElement;

			if (clearFocusIfNone)
				Keyboard.ClearFocus();
			return false;
		}
	}
}
