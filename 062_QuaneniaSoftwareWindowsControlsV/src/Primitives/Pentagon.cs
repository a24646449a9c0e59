using System;
using System.Globalization; //NumberFormatInfo
using System.Windows; //Point
using System.Diagnostics.CodeAnalysis; //SuppressMessage;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {
    /// <summary>
    /// Represents a five-point polygon defined by five <see cref="Point"/> structures.
    /// </summary>
    internal struct Pentagon {
        Point point1;
        Point point2;
        Point point3;
        Point point4;
        Point point5;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pentagon"/> structure.
        /// </summary>
        /// <param name="pt1">The first point.</param>
        /// <param name="pt2">The second point.</param>
        /// <param name="pt3">The third point.</param>
        /// <param name="pt4">The fourth point.</param>
        /// <param name="pt5">The fifth point.</param>
        public Pentagon(Point pt1, Point pt2, Point pt3, Point pt4, Point pt5) {
            this.point1 = pt1;
            this.point2 = pt2;
            this.point3 = pt3;
            this.point4 = pt4;
            this.point5 = pt5;
        }

        /// <summary>
        /// Gets the smallest axis-aligned <see cref="Rect"/> in two dimensions that encompasses the pentagon.  
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Rect Bounds {
            get {
                // Bounds is the min/max box over the five points. For example, points with X
                // values 0, 4, 2, -1 and 3 give Left = -1 and Width = 5.
                double maxX = MathHelper.Max(point1.X, point2.X, point3.X, point4.X, point5.X);
                double minX = MathHelper.Min(point1.X, point2.X, point3.X, point4.X, point5.X);
                double maxY = MathHelper.Max(point1.Y, point2.Y, point3.Y, point4.Y, point5.Y);
                double minY = MathHelper.Min(point1.Y, point2.Y, point3.Y, point4.Y, point5.Y);
                return new Rect(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Compares two <see cref="Pentagon"/> values for equality.
        /// </summary>
        /// <param name="value">The object to compare this pentagon against.</param>
        /// <returns><c>true</c> if the specified pentagon is equal to this pentagon.; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public bool Equals(Pentagon value) {
            return this == value;
        }

        /// <summary>
        /// Compares this object instance for equality with a specified object.
        /// </summary>
        /// <param name="o">The object to compare this instance against.</param>
        /// <returns><c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object o) {
            if (!(o is Pentagon)) return false;
            return (this == (Pentagon)o);
        }

        /// <summary>
        /// Returns a hash code for this instance suitable for use in hashing algorithm and data structures such as a hash table.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode() {
            // XOR of the point hashes ignores order, so pentagons with the same points in a
            // different order share a hash but are not equal.
            return (this.Point1.GetHashCode() ^ this.Point2.GetHashCode() ^ this.Point3.GetHashCode() ^ this.Point4.GetHashCode() ^ this.Point5.GetHashCode());
        }

        /// <summary>
        /// Compares two <see cref="Pentagon"/> values for equality.  
        /// </summary>
        /// <param name="pent1">Pentagon 1</param>
        /// <param name="pent2">Pentagon 2</param>
        /// <returns>A value indicating whether the pentagons are equal.</returns>
        public static bool operator ==(Pentagon pent1, Pentagon pent2) {
            // Equality compares the points by position, so the same five points in another order
            // or with another start point are not equal. Point uses exact double comparison, and
            // NaN coordinates never compare equal.
            return pent1.Point1 == pent2.Point1 &&
                 pent1.Point2 == pent2.Point2 &&
                 pent1.Point3 == pent2.Point3 &&
                 pent1.Point4 == pent2.Point4 &&
                 pent1.Point5 == pent2.Point5;
        }

        /// <summary>
        /// Compares two <see cref="Pentagon"/> values for in-equality.
        /// </summary>
        /// <param name="pent1">Pentagon 1</param>
        /// <param name="pent2">Pentagon 2</param>
        /// <returns>A value indicating whether the pentagons are not equal.</returns>
        public static bool operator !=(Pentagon pent1, Pentagon pent2) {
            return !(pent1 == pent2);
        }

        /// <summary>
        /// Gets or sets the first point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Point Point1 {
            get { return this.point1; }
            set { this.point1 = value; }
        }

        /// <summary>
        /// Gets or sets the second point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Point Point2 {
            get { return this.point2; }
            set { this.point2 = value; }
        }

        /// <summary>
        /// Gets or sets the third point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Point Point3 {
            get { return this.point3; }
            set { this.point3 = value; }
        }

        /// <summary>
        /// Gets or sets the fourth point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Point Point4 {
            get { return this.point4; }
            set { this.point4 = value; }
        }

        /// <summary>
        /// Gets or sets the fifth point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Point Point5 {
            get { return this.point5; }
            set { this.point5 = value; }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="Object"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents the current <see cref="Object"/>.</returns>
        public override string ToString() {
            // Uses the invariant culture so the text does not depend on the user's locale.
            return String.Format(CultureInfo.InvariantCulture, "{0} -> {1} -> {2} -> {3} -> {4}", point1, point2, point3, point4, point5);
        }
    }
}
