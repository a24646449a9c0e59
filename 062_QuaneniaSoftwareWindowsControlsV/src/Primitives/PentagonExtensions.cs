using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Extension methods for the <see cref="Pentagon"/> type.
	/// </summary>
	internal static class PentagonExtensions {

		/// <summary>
		/// Converts the <see cref="Pentagon"/> to a <see cref="PathGeometry"/>.
		/// </summary>
		/// <param name="pent">The pentagon.</param>
		/// <returns>A <see cref="PathGeometry"/>.</returns>
		public static PathGeometry ToPathGeometry(this Pentagon pent) {
			// The figure is closed and filled, so the fifth point joins back to the first and the
			// shape can serve as a clip.
			var figure = new PathFigure {
				StartPoint = pent.Point1,
				IsClosed = true,
				IsFilled = true
			};
			figure.Segments.Add(new LineSegment { Point = pent.Point2 });
			figure.Segments.Add(new LineSegment { Point = pent.Point3 });
			figure.Segments.Add(new LineSegment { Point = pent.Point4 });
			figure.Segments.Add(new LineSegment { Point = pent.Point5 });
			return new PathGeometry {
				Figures = { figure }
			};
		}
	}
}
