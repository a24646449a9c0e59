using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Provides a default implementation for returning a display string for an object's associated gesture.
	/// </summary>
	public class InputGestureDisplayStringProvider : IInputGestureDisplayStringProvider {

		/// <summary>
		/// Gets the display string for the object's associated gesture.
		/// </summary>
		/// <param name="source">The object to be queried.</param>
		/// <returns>The display string of the object.  Returns <see langword="null"/> if none is found.</returns>
		public virtual string GetDisplayString(object source) {

			// An explicit gesture text attached to the element wins over anything derived from its
			// command or gestures.
			if (source is DependencyObject dependencyObject) {
				var result = BarControlService.GetInputGestureText(dependencyObject);
				if (result != null)
					return result;
			}

			// Case order matters: a BarSplitButton or MenuItem that is also a ButtonBase would be
			// caught by the earlier case, and anything unmatched yields null.
			return source switch {
				InputGesture gesture => this.GetInputGestureDisplayString(gesture),
				RoutedCommand routedCommand => this.GetRoutedCommandDisplayString(routedCommand),
				ButtonBase buttonBase => this.GetDisplayString(buttonBase.Command),
				BarSplitButton barSplitButton => this.GetDisplayString(barSplitButton.Command),
				MenuItem menuItem => !string.IsNullOrEmpty(menuItem.InputGestureText) ? menuItem.InputGestureText : this.GetDisplayString(menuItem.Command),
				_ => null,
			};
		}

		/// <summary>
		/// Gets the display string for the <see cref="RoutedCommand"/>.
		/// </summary>
		/// <param name="routedCommand">The routed command to be queried.</param>
		/// <returns>The display string of the command.  Returns <see langword="null"/> if none is found.</returns>
		protected virtual string GetRoutedCommandDisplayString(RoutedCommand routedCommand) {

			// A null command or gesture collection becomes an empty sequence, so the loop runs
			// zero times and null is returned.
			var inputGestures = routedCommand?.InputGestures?.OfType<InputGesture>() ?? Enumerable.Empty<InputGesture>();
			foreach (var gesture in inputGestures) {
				// Routes back through GetDisplayString so an override there also applies to each
				// gesture; the first non-null string wins.
				var result = this.GetDisplayString(gesture);
				if (result != null)
					return result;
			}

			return null;
		}

		/// <summary>
		/// Gets the display string for the <see cref="InputGesture"/>.
		/// </summary>
		/// <param name="gesture">The input gesture to be queried.</param>
		/// <returns>The display string of the gesture.  Returns <see langword="null"/> if none is found.</returns>
		protected virtual string GetInputGestureDisplayString(InputGesture gesture) {
			// Only key gestures produce text; mouse and other gestures return null.
			if (gesture is KeyGesture keyGesture)
				return this.GetKeyGestureDisplayString(keyGesture);
			return null;
		}

		/// <summary>
		/// Gets the display string for the <see cref="KeyGesture"/>.
		/// </summary>
		/// <param name="gesture">The input gesture to be queried.</param>
		/// <returns>The display string of the gesture.  Returns <see langword="null"/> if none is found.</returns>
		protected virtual string GetKeyGestureDisplayString(KeyGesture gesture) {
			return gesture?.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
