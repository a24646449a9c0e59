using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Extension methods that read and make sizes, points and rectangles in the terms of an
	/// oriented element: the extent runs along its orientation, the ascent across it.
	/// </summary>
	public static class OrientedElementExtensions
	{
		private static bool IsHorizontal(IOrientedElement element) => element.Orientation == Orientation.Horizontal;

		/// <summary>Returns a rectangle from its extent and ascent position and lengths.</summary>
		public static Rect CreateRect(this IOrientedElement element, double extent, double ascent, double extentLength, double ascentLength)
			=> IsHorizontal(element) ? new Rect(extent, ascent, extentLength, ascentLength) : new Rect(ascent, extent, ascentLength, extentLength);

		/// <summary>Returns a size from its extent and ascent.</summary>
		public static Size CreateSize(this IOrientedElement element, double extent, double ascent)
			=> IsHorizontal(element) ? new Size(extent, ascent) : new Size(ascent, extent);

		/// <summary>Returns the change of a drag along the orientation.</summary>
		public static double GetDragChangeExtent(this IOrientedElement element, DragDeltaEventArgs e)
			=> IsHorizontal(element) ? e.HorizontalChange : e.VerticalChange;

		/// <summary>Returns the position of a point along the orientation.</summary>
		public static double GetLocationExtent(this IOrientedElement element, Point location)
			=> IsHorizontal(element) ? location.X : location.Y;

		/// <summary>Returns the position of a rectangle's near edge along the orientation.</summary>
		public static double GetLocationExtent(this IOrientedElement element, Rect rect)
			=> IsHorizontal(element) ? rect.X : rect.Y;

		/// <summary>Returns the value of <paramref name="horizontalValue"/> for a horizontal element, else that of <paramref name="verticalValue"/>; only the one returned is evaluated.</summary>
		public static T GetOrientedValue<T>(this IOrientedElement element, System.Func<T> horizontalValue, System.Func<T> verticalValue)
			=> IsHorizontal(element) ? horizontalValue() : verticalValue();

		/// <summary>Returns <paramref name="horizontalValue"/> for a horizontal element, else <paramref name="verticalValue"/>.</summary>
		public static T GetOrientedValue<T>(this IOrientedElement element, T horizontalValue, T verticalValue)
			=> IsHorizontal(element) ? horizontalValue : verticalValue;

		/// <summary>Returns a point from its extent and ascent.</summary>
		public static Point GetPoint(this IOrientedElement element, double extent, double ascent)
			=> IsHorizontal(element) ? new Point(extent, ascent) : new Point(ascent, extent);

		/// <summary>Returns the length of a size across the orientation.</summary>
		public static double GetSizeAscent(this IOrientedElement element, Size size)
			=> IsHorizontal(element) ? size.Height : size.Width;

		/// <summary>Returns the length of a rectangle along the orientation.</summary>
		public static double GetSizeExtent(this IOrientedElement element, Rect rect)
			=> IsHorizontal(element) ? rect.Width : rect.Height;

		/// <summary>Returns the length of a size along the orientation.</summary>
		public static double GetSizeExtent(this IOrientedElement element, Size size)
			=> IsHorizontal(element) ? size.Width : size.Height;

		/// <summary>Returns the thickness at the far end of the orientation (right or bottom).</summary>
		public static double GetThicknessFarExtent(this IOrientedElement element, Thickness thickness)
			=> IsHorizontal(element) ? thickness.Right : thickness.Bottom;

		/// <summary>Returns the thickness at the near end of the orientation (left or top).</summary>
		public static double GetThicknessNearExtent(this IOrientedElement element, Thickness thickness)
			=> IsHorizontal(element) ? thickness.Left : thickness.Top;
	}
}
