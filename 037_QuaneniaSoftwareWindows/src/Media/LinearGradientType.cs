#nullable enable

namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Indicates the type of linear gradient.
	/// </summary>
	public enum LinearGradientType {

		/// <summary>
		/// The gradient's angle is specified via the <see cref="System.Windows.Media.LinearGradientBrush.StartPoint" /> and
		/// <see cref="System.Windows.Media.LinearGradientBrush.EndPoint" /> properties.
		/// </summary>
		CustomAngle,

		/// <summary>
		/// From left to right.
		/// </summary>
		LeftToRight,

		/// <summary>
		/// From right to left.
		/// </summary>
		RightToLeft,

		/// <summary>
		/// From top to bottom.
		/// </summary>
		TopToBottom,

		/// <summary>
		/// From bottom to top.
		/// </summary>
		BottomToTop,

		/// <summary>
		/// From top left to bottom right.
		/// </summary>
		TopLeftToBottomRight,

		/// <summary>
		/// From bottom right to top left.
		/// </summary>
		BottomRightToTopLeft,

		/// <summary>
		/// From bottom left to top right.
		/// </summary>
		BottomLeftToTopRight,

		/// <summary>
		/// From top right to bottom left.
		/// </summary>
		TopRightToBottomLeft
	}
}
