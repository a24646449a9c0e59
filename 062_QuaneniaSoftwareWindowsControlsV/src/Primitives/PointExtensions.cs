using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Extension methods for the <see cref="Point"/> type.
	/// </summary>
	internal static class PointExtensions {

		/// <summary>
		/// Computes the angle between two points.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="otherPoint">The other point.</param>
		/// <returns>A double representing the angle between two points.</returns>
		public static double AngleTo(this Point point, Point otherPoint) {
			// Atan2 gives the direction from the other point to this one in radians in [-π, π];
			// equal points return 0 directly.
			if (point == otherPoint)
				return 0;
			var o = (double)(point.Y - otherPoint.Y);
			var a = (double)(point.X - otherPoint.X);
			return Math.Atan2(o, a);
		}

		/// <summary>
		/// Computes the distance between two points.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="otherPoint">The other point.</param>
		/// <returns>A double representing the distance between two points.</returns>
		public static double DistanceTo(this Point point, Point otherPoint) {
			if (point == otherPoint)
				return 0;

			var dx = Math.Abs(point.X - otherPoint.X);
			var dy = Math.Abs(point.Y - otherPoint.Y);
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Gets a <see cref="Point"/> at the specified angle and radius from the specified point.
		/// </summary>
		/// <param name="centerPoint">The point around which to calculate the position for the returned <see cref="Point"/>.</param>
		/// <param name="radius">The radius from the center point to use as the radius of a circle around which to calculate the position for the returned <see cref="Point"/>.</param>
		/// <param name="angle">The angle, in degrees, to use when calculating the position for the returned <see cref="Point"/>.</param>
		/// <returns>The <see cref="Point"/> at the angle and radius specified.</returns>
		public static Point GetPoint(this Point centerPoint, double radius, double angle) {
			// Normalizing first means any angle works, e.g. -90 is handled as 270; each quadrant
			// branch equals centerPoint plus radius times (cos, sin), with Y growing downward as
			// in screen coordinates.
			angle = angle.NormalizeDegrees();
			var p2 = new Point(0, 0);

			if (angle <= 90) {
				p2.X = (radius * Math.Cos(angle.ToRadians())) + centerPoint.X;
				p2.Y = (radius * Math.Sin(angle.ToRadians())) + centerPoint.Y;
			}
			else if (angle <= 180) {
				p2.X = centerPoint.X - (radius * Math.Cos((180 - angle).ToRadians()));
				p2.Y = (radius * Math.Sin((180 - angle).ToRadians())) + centerPoint.Y;
			}
			else if (angle <= 270) {
				p2.X = centerPoint.X - (radius * Math.Cos((angle - 180).ToRadians()));
				p2.Y = centerPoint.Y - (radius * Math.Sin((angle - 180).ToRadians()));
			}
			else {
				p2.X = (radius * Math.Cos((360 - angle).ToRadians())) + centerPoint.X;
				p2.Y = centerPoint.Y - (radius * Math.Sin((360 - angle).ToRadians()));
			}

			return p2;
		}
	}
}
