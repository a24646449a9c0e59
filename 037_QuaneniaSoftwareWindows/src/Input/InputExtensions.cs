using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Provides extension methods for various input-related classes.
	/// </summary>
	internal static class InputExtensions
	{
		/// <summary>
		/// Gets the number of times a mouse button has been pressed within a short period of time.
		/// </summary>
		/// <param name="e">The event arguments to which to apply the extension.</param>
		public static int GetClickCount(this InputEventArgs e)
		{
			// Only mouse button events carry a click count; key, touch and other input always
			// count as a single click.
			if (e is MouseButtonEventArgs argsMouseButton)
				return argsMouseButton.ClickCount;
			return 1;
		}

		/// <summary>
		/// Gets the position of the pointer relative to a container element.
		/// </summary>
		/// <param name="e">The event arguments to which to apply the extension.</param>
		/// <param name="relativeTo">The element that defines the origin of the coordinate system.</param>
		public static Point GetPosition(this InputEventArgs e, UIElement relativeTo)
		{
			if (e is MouseEventArgs argsMouse)
			{
				return argsMouse.GetPosition(relativeTo);
			}
			
			// A touch is placed at the centre of its contact bounds, e.g. bounds at (10,20) sized
			// 4x6 give (12,23).
			if (e is TouchEventArgs argsTouch)
			{
				Rect bounds = argsTouch.GetTouchPoint(relativeTo).Bounds;
				return new Point(bounds.Left + (bounds.Width / 2d), bounds.Top + (bounds.Height / 2d));
			}
			// Any other kind of input yields the origin (0,0).
			return new Point();
		}
	}
}
