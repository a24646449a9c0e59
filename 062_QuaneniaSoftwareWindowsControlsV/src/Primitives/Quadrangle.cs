using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Represents four corners that define a quadrangle.
	/// </summary>
	internal struct Quadrangle {
		private Point point1;	// Top Left
		private Point point2;	// Top Right
		private Point point3;	// Bottom Right
		private Point point4;	// Bottom Left

		/// <summary>
		/// Initialize a new instance of the <see cref="Quadrangle" /> structure.
		/// </summary>
		/// <param name="size">Specifies the size of the quadrangle.</param>
		public Quadrangle(Size size) : 
			this(new Point(0, 0), new Point(size.Width, size.Height)) { }

		/// <summary>
		/// Initialize a new instance of the <see cref="Quadrangle" /> structure.
		/// </summary>
		/// <param name="topLeft">The 'top left' <see cref="Point" />.</param>
		/// <param name="bottomRight">The 'bottom right' <see cref="Point" />.</param>
		public Quadrangle(Point topLeft, Point bottomRight) {
			point1 = topLeft;
			point2 = new Point(bottomRight.X, topLeft.Y);
			point3 = bottomRight;
			point4 = new Point(topLeft.X, bottomRight.Y);
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="Quadrangle" /> structure.
		/// </summary>
		/// <param name="pt1">The first <see cref="Point" />.</param>
		/// <param name="pt2">The second <see cref="Point" />.</param>
		/// <param name="pt3">The third <see cref="Point" />.</param>
		/// <param name="pt4">The fourth <see cref="Point" />.</param>
		public Quadrangle(Point pt1, Point pt2, Point pt3, Point pt4) {
			point1 = pt1;
			point2 = pt2;
			point3 = pt3;
			point4 = pt4;
		}

		/// <summary>
		/// Gets the rectangle that surrounds the points of this quadrangle.
		/// </summary>
		/// <returns>
		/// A <see cref="Rect" /> that describes the surrounding bounds.
		/// </returns>
		public Rect Bounds {
			get {
				double xMax = Data.MathHelper.Max(point1.X, point2.X, point3.X, point4.X);
				double xMin = Data.MathHelper.Min(point1.X, point2.X, point3.X, point4.X);
				double yMax = Data.MathHelper.Max(point1.Y, point2.Y, point3.Y, point4.Y);
				double yMin = Data.MathHelper.Min(point1.Y, point2.Y, point3.Y, point4.Y);
				return new Rect(xMin, yMin, (xMax - xMin), (yMax - yMin));
			}
		}

		/// <summary>
		/// Compares <see cref="Quadrangle" /> instances for equality.
		/// </summary>
		/// <param name="value">The <see cref="Quadrangle" /> to compare.</param>
		/// <returns>
		/// <c>True</c> if the instances are equal; otherwise, <c>false</c>.
		/// </returns>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public bool Equals(Quadrangle value) {
			return this == value;
		}

		/// <summary>
		/// Compares <see cref="Quadrangle" /> instances for equality.
		/// </summary>
		/// <param name="o">The <see cref="Object" /> to compare.</param>
		/// <returns>
		/// <c>True</c> if the instances are equal; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object o) {
			if (!(o is Quadrangle)) return false;
			return (this == (Quadrangle)o);
		}

		/// <summary>
		/// Gets a hash code for the <see cref="Quadrangle" />.
		/// </summary>
		/// <returns>
		/// A hash code for the <see cref="Quadrangle" />.
		/// </returns>
		public override int GetHashCode() {
			return (Point1.GetHashCode() ^ Point2.GetHashCode() ^ Point3.GetHashCode() ^ Point4.GetHashCode());
		}

		/// <summary>
		/// Compares <see cref="Quadrangle" /> instances for equality.
		/// </summary>
		/// <param name="quad1">The left operand.</param>
		/// <param name="quad2">The right operand.</param>
		/// <returns>
		/// <c>True</c> if the instances are equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator ==(Quadrangle quad1, Quadrangle quad2) {
			return quad1.Point1 == quad2.Point1 && quad1.Point2 == quad2.Point2 && quad1.Point3 == quad2.Point3 && quad1.Point4 == quad2.Point4;
		}

		/// <summary>
		/// Compares <see cref="Quadrangle" /> instances for inequality.
		/// </summary>
		/// <param name="quad1">The left operand.</param>
		/// <param name="quad2">The right operand.</param>
		/// <returns>
		/// <c>True</c> if the instances are not equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator !=(Quadrangle quad1, Quadrangle quad2) {
			return !(quad1 == quad2);
		}

		/// <summary>
		/// Gets or sets the first point for the quadrangle.
		/// </summary>
		/// <value>The first <see cref="Point" />.</value>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public Point Point1 {
			get { return this.point1; }
			set { this.point1 = value; }
		}

		/// <summary>
		/// Gets or sets the second point for the quadrangle.
		/// </summary>
		/// <value>The second <see cref="Point" />.</value>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public Point Point2 {
			get { return this.point2; }
			set { this.point2 = value; }
		}

		/// <summary>
		/// Gets or sets the third point for the quadrangle.
		/// </summary>
		/// <value>The third <see cref="Point" />.</value>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public Point Point3 {
			get { return this.point3; }
			set { this.point3 = value; }
		}

		/// <summary>
		/// Gets or sets the fourth point for the quadrangle.
		/// </summary>
		/// <value>The fourth <see cref="Point" />.</value>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public Point Point4 {
			get { return this.point4; }
			set { this.point4 = value; }
		}

		/// <summary>
		/// Returns a string representation of the quadrangle.
		/// </summary>
		/// <returns>
		/// String value that represents this quadrangle.
		/// </returns>
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "{0} -> {1} -> {2} -> {3}", point1, point2, point3, point4);
		}
	}
}
