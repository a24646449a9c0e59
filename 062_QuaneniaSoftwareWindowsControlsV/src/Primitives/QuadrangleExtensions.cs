using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Extension methods for the <see cref="Quadrangle"/> type.
	/// </summary>
	internal static class QuadrangleExtensions {

		/// <summary>
		/// Normalizes the <see cref="Quadrangle"/>.
		/// </summary>
		/// <param name="quad">The quadrangle.</param>
		/// <returns>A normalized <see cref="Quadrangle"/>.</returns>
		public static Quadrangle Normalize(this Quadrangle quad) {
			var bounds = quad.Bounds;
			// Maps the corners into the 0..1 range of the bounding box; a box of zero width or
			// height divides by zero and yields infinite or NaN coordinates.
			var point1 = new Point((quad.Point1.X - bounds.Left) / bounds.Width, (quad.Point1.Y - bounds.Top) / bounds.Height);
			var point2 = new Point((quad.Point2.X - bounds.Left) / bounds.Width, (quad.Point2.Y - bounds.Top) / bounds.Height);
			var point3 = new Point((quad.Point3.X - bounds.Left) / bounds.Width, (quad.Point3.Y - bounds.Top) / bounds.Height);
			var point4 = new Point((quad.Point4.X - bounds.Left) / bounds.Width, (quad.Point4.Y - bounds.Top) / bounds.Height);
			return new Quadrangle(point1, point2, point3, point4);
		}

		/// <summary>
		/// Converts the <see cref="Quadrangle"/> to a <see cref="PathGeometry"/>.
		/// </summary>
		/// <param name="quad">The quadrangle.</param>
		/// <returns>A <see cref="PathGeometry"/>.</returns>
		public static PathGeometry ToPathGeometry(this Quadrangle quad) {
			// Corners are joined in order 1-2-3-4 and closed, so the quadrangle must list its
			// points around the outline.
			var figure = new PathFigure {
				StartPoint = quad.Point1,
				IsClosed = true,
				IsFilled = true
			};
			figure.Segments.Add(new LineSegment { Point = quad.Point2 });
			figure.Segments.Add(new LineSegment { Point = quad.Point3 });
			figure.Segments.Add(new LineSegment { Point = quad.Point4 });
			return new PathGeometry {
				Figures = { figure }
			};
		}

		/// <summary>
		/// Transforms the <see cref="Quadrangle"/> with the specified <see cref="GeneralTransform"/>.
		/// </summary>
		/// <param name="quad">The quadrangle.</param>
		/// <param name="transform">The transform.</param>
		/// <returns>A transformed <see cref="Quadrangle"/>.</returns>
		public static Quadrangle Transform(this Quadrangle quad, GeneralTransform transform) {
			// Each corner is mapped on its own; the result stays a quadrangle even under a
			// transform that would bend straight edges.
			return new Quadrangle(
				transform.Transform(quad.Point1),
				transform.Transform(quad.Point2),
				transform.Transform(quad.Point3),
				transform.Transform(quad.Point4)
			);
		}
	}
}
