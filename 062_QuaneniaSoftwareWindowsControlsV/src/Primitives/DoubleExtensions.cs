using System;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Extension methods for the <see cref="Double"/> type.
	/// </summary>
	internal static class DoubleExtensions {

		private const double DegreesToRadians = Math.PI / 180d;
		private const double RadiansToDegrees = 180d / Math.PI;

		/// <summary>
		/// Normalizes the angle, if necessary, such that it is a value in degrees that is greater than or equal to 0.0 and less than 360.0.
		/// </summary>
		/// <param name="angle">The angle in degrees.</param>
		/// <returns>The normalized angle.</returns>
		public static double NormalizeDegrees(this double angle) {
			// Results fall in [0, 360); 360 wraps to 0 and -90 becomes 270. An infinite or NaN
			// input never settles or exits by comparison, so callers should pass finite values.
			while ((angle < 0) || (angle >= 360)) {
				if (angle >= 360)
					angle -= 360;
				else if (angle <= 0)
					angle += 360;
			}

			// Return the normalized angle
			return angle;
		}

		/// <summary>
		/// Normalizes the value, if necessary, such that it is a value in radians that is greater than or equal to -π and less than π.
		/// </summary>
		/// <param name="value">The angle in radians.</param>
		/// <returns>The normalized angle.</returns>
		public static double NormalizeRadians(this double value) {
			// Each step moves by 2π, so the result is reduced modulo 2π while staying in
			// [-π, π); for instance 4 becomes 4 - 2π, about -2.28.
			while ((value < -Math.PI) || (value >= Math.PI)) {
				if (value >= Math.PI)
					value -= 2 * Math.PI;
				else if (value <= -Math.PI)
					value += 2 * Math.PI;
			}

			// Return the normalized value
			return value;
		}

		/// <summary>
		/// Converts a radians value to degrees.
		/// </summary>
		/// <param name="value">The value in radians.</param>
		/// <returns>The value in degrees.</returns>
		public static double ToDegrees(this double value) {
			return ToDegrees(value, false);
		}

		/// <summary>
		/// Converts a radians value to degrees.
		/// </summary>
		/// <param name="value">The value in radians.</param>
		/// <param name="normalize">Whether to normalize the result.</param>
		/// <returns>The value in degrees.</returns>
		public static double ToDegrees(this double value, bool normalize) {
			// The conversion is a plain scale, e.g. π radians becomes 180; without normalizing,
			// values outside one turn are kept as they are.
			var result = value * RadiansToDegrees;
			if (normalize)
				result = result.NormalizeDegrees();
			return result;
		}

		/// <summary>
		/// Converts a degrees value to radians.
		/// </summary>
		/// <param name="value">The value in degrees.</param>
		/// <returns>The value in radians.</returns>
		public static double ToRadians(this double value) {
			return ToRadians(value, false);
		}

		/// <summary>
		/// Converts a degrees value to radians.
		/// </summary>
		/// <param name="value">The value in degrees.</param>
		/// <param name="normalize">Whether to normalize the result.</param>
		/// <returns>The value in radians.</returns>
		public static double ToRadians(this double value, bool normalize) {
			var result = value * DegreesToRadians;
			if (normalize)
				result = result.NormalizeRadians();
			return result;
		}
	}
}
