using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Provides helper members for context menus.
	/// </summary>
	internal static class MenuHelper {
		/// <summary>
		/// Creates a <see cref="BarContextMenu"/> to be used with the specified <see cref="IRootBarControl"/>.
		/// </summary>
		/// <param name="rootBarControl">The root <see cref="IRootBarControl"/> to which to attach the menu.</param>
		/// <param name="placementTarget">An optional target element for determining the placement of the menu.</param>
		/// <param name="placementMode">An optional <see cref="PlacementMode"/> value for setting the menu's position.</param>
		/// <returns>A new <see cref="BarContextMenu"/> instance.</returns>
		public static BarContextMenu CreateBarContextMenu(IRootBarControl rootBarControl, UIElement placementTarget, PlacementMode? placementMode = null) {
			// Placement target and mode are set only when given, so the menu keeps its own
			// defaults otherwise.
			var result = new BarContextMenu();

			if (placementTarget != null)
				result.PlacementTarget = placementTarget;
			if (placementMode != null)
				result.Placement = placementMode.Value;

			// Links the menu to its root bar control so items can resolve the owning bar.
			BarControlService.SetRootBarControl(result, rootBarControl);

			return result;
		}

		/// <summary>
		/// Creates a <see cref="BarMenuHeading"/> for the specified heading text.
		/// </summary>
		/// <param name="headingText">The text to be displayed for the <see cref="BarMenuHeading"/>.</param>
		/// <returns>A new <see cref="BarMenuHeading"/> instance.</returns>
		public static BarMenuHeading CreateBarMenuHeading(string headingText) {
			var result = new BarMenuHeading(headingText);

			// Context menu entries must not open a context menu of their own.
			BarControlService.SetAllowContextMenu(result, false);

			return result;
		}

		/// <summary>
		/// Creates a <see cref="BarMenuItem"/> with the specified optional key, text, command, command parameter, and checked value.
		/// </summary>
		/// <param name="key">The optional key to use for the <see cref="BarMenuItem.Key"/>.</param>
		/// <param name="label">The text to display for the <see cref="BarMenuItem"/>.</param>
		/// <param name="command">An optional command instance to use for the <see cref="BarMenuItem.Command"/>.</param>
		/// <param name="commandParameter">An optional command parameter instance to user for the <see cref="BarMenuItem.CommandParameter"/>.</param>
		/// <param name="isChecked">An optional value to be used for the <see cref="BarMenuItem.IsChecked"/>.</param>
		/// <returns>A new <see cref="BarMenuItem"/> instance.</returns>
		public static BarMenuItem CreateBarMenuItem(string key, string label, ICommand command = null, object commandParameter = null, bool? isChecked = null) {
			var result = new BarMenuItem(label);

			// An empty key leaves Key at its default rather than setting an empty string.
			if (!string.IsNullOrEmpty(key))
				result.Key = key;

			// The parameter is set before the command so the command's first CanExecute check sees
			// it.
			if (commandParameter != null)
				result.CommandParameter = commandParameter;

			if (command != null)
				result.Command = command;

			if (isChecked != null)
				result.IsChecked = isChecked.Value;

			BarControlService.SetAllowContextMenu(result, false);

			return result;
		}

		/// <summary>
		/// Creates a <see cref="BarMenuSeparator"/>.
		/// </summary>
		/// <returns>A new <see cref="BarMenuSeparator"/> instance.</returns>
		public static BarMenuSeparator CreateBarMenuSeparator() {
			var result = new BarMenuSeparator();

			BarControlService.SetAllowContextMenu(result, false);

			return result;
		}

		/// <summary>
		/// Finds the target framework element for the context menu.
		/// </summary>
		/// <param name="obj">The dependency object being tested to determine if it's a valid context menu target.</param>
		/// <returns>The <see cref="FrameworkElement"/> instance in the browse area; otherwise, <see langword="null"/>.</returns>
		public static FrameworkElement FindContextMenuTarget(DependencyObject obj) {
			// Walks up the visual tree from the hit element until a target is found or an element
			// blocks the bar menu.
			while (obj != null) {
				// Check if element has an existing context menu set
				var targetContextMenu = ContextMenuService.GetContextMenu(obj);
				// An element with its own context menu keeps it; the bar menu is not shown.
				if (targetContextMenu != null)
					return null;

				// Check if context menu set to not-allowed
				if (!BarControlService.GetAllowContextMenu(obj))
					return null;
				// Check for the internal text view of a text box, which provides its own context menu
				if (obj.GetType().Name == "TextBoxView") {
					var ancestorTextBox = VisualTreeHelperExtended.GetAncestor<TextBoxBase>(obj);
					if (ancestorTextBox != null)
						return null;
				}

				// Only framework elements are considered as targets
				if (obj is FrameworkElement fe) {
					// External header presenters redirect to their source element
					if (fe is ExternalHeaderPresenter externalHeaderPresenter)
						return externalHeaderPresenter.SourceElement;

					// Ribbon groups are targets even inside a template, since their
					// TemplatedParent may be set.
					if (fe is RibbonGroup)
						return fe;
					// Check if we have a FrameworkElement that doesn't have a template parent
					else if (fe.TemplatedParent == null) {
						// Check to prevent using a TextBlock's child AccessText
						if (fe is TextBlock) {
							// An AccessText's inner TextBlock redirects to the AccessText, which
							// the loop then tests; obj is already its parent, so the later parent
							// step is skipped.
							obj = VisualTreeHelperExtended.GetVisualParent(obj, true);
							if (obj is AccessText)
								continue;
						}

						return fe;
					}
				}

				// The true argument is passed as the shown code has it when moving to the parent.
				obj = VisualTreeHelperExtended.GetVisualParent(obj, true);
			}

			return null;
		}
	}
}
