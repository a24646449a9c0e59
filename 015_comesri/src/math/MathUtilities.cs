using System;
using System.Runtime.CompilerServices;

namespace com.esri.math
{
	/// <summary>
	/// <para><c>MathUtilities</c> holds mathematical utilities: angle conversion, clamping,
	/// interpolation and the extraction of Euler angles from a set of axes.
	/// </para>
	/// </summary>
	internal sealed class MathUtilities
	{
		/// <summary>
		/// Multiply radians by RAD2DEG to get degrees and degrees by DEG2RAD to get radians. For
		/// example, PI * RAD2DEG is 180.
		/// </summary>
		internal const double RAD2DEG = 180.0 / System.Math.PI;
		internal const double DEG2RAD = System.Math.PI / 180.0;
		/// <summary>
		/// EPS1 is also used for each of the three angles of the perturbation matrix in
		/// ExtractEulerAngles.
		/// </summary>
		internal const float EPS1 = 0.1f;
		internal const float EPS2 = 0.01f;
		internal const float EPS3 = 0.001f;
		internal const float EPS4 = 0.0001f;
		internal const float EPS5 = 0.00001f;
		internal const float EPS6 = 0.000001f;

		/// <summary>
		/// Clamps a value using the given range. </summary>
		/// <param name="min"> The minimum value. </param>
		/// <param name="max"> The maximum value. </param>
		/// <param name="value"> The value to clamp. </param>
		/// <returns> The clamped value. </returns>

		internal static float Clamp(float min, float max, float value)
		{
			// The argument order is min, max, value. A NaN value fails both tests and is returned
			// as NaN. If min exceeds max, anything below min returns min.
			return (value < min ? min : (value > max ? max : value));
		}

		/// <summary>
		/// Provides an alternative to the usual modulo operation that never yields a negative
		/// value. Consider i=0 and a range of n. (i-1) yields n-1 instead of -1, so an index
		/// wraps around to the other end of the range.
		/// </summary>
		/// <param name="a"> operand one </param>
		/// <param name="b"> operand two </param>
		/// <returns> modulo </returns>
		internal static int ModuloSymmetric(int a, int b)
		{
			// Example: a = -1, b = 5 gives (-1 % 5 + 5) % 5 = 4. The result takes the sign of b, b
			// = 0 throws DivideByZeroException, and (a % b) + b must stay within int range.
			return ((a % b) + b) % b;
		}

		/// <summary>
		/// Writes yaw, pitch and roll, in radians as Atan2 returns them, into result, which must
		/// not be null. Returns true when |z.c[2]| is below eps; the caller re-checks that case by
		/// rebuilding the axes.
		/// </summary>
		private static bool _ExtractEulerAngles(Vector3Df x, Vector3Df y, Vector3Df z, Vector3Df result)
		{
			const double eps = 1.0E-4;
			bool yeah = false;
			double sy = System.Math.Sqrt(x.c[0] * x.c[0] + x.c[1] * x.c[1]);
			double yaw = System.Math.Atan2(y.c[2], z.c[2]);
			// sy is never negative, so pitch stays within [-PI/2, PI/2].
			double pitch = System.Math.Atan2(-x.c[2], sy);
			double sp = System.Math.Sin(yaw), cp = System.Math.Cos(yaw);
			// Roll is computed from sp and cp, so yaw must be computed before it.
			double roll = System.Math.Atan2((sp * z.c[0] - cp * y.c[0]), (cp * y.c[1] - sp * z.c[1]));
			if (System.Math.Abs(z.c[2]) < eps)
				yeah = true;

			result.c[0] = (float) yaw;
			result.c[1] = (float) pitch;
			result.c[2] = (float) roll;
			return yeah;
		}

		/// <summary>
		/// Always returns a new vector. When the first pass is flagged, the angles are turned back
		/// into axes and compared with the input. A summed deviation above 0.1 triggers one retry
		/// on perturbed axes, and the attempt with the smaller deviation is kept.
		/// </summary>
		internal static Vector3Df ExtractEulerAngles(Vector3Df x, Vector3Df y, Vector3Df z)
		{
			Vector3Df result = new Vector3Df();
			if (_ExtractEulerAngles(x, y, z, result))
			{
				Matrix4x4f M = new Matrix4x4f(result.c[0], result.c[1], result.c[2]);
				Vector3Df X = M.Multiply3p(Vector3Df.C_X, null);
				Vector3Df Y = M.Multiply3p(Vector3Df.C_Y, null);
				Vector3Df Z = M.Multiply3p(Vector3Df.C_Z, null);
				// maxDev is the sum of the three axis distances, not their maximum.
				double maxDev = x.Sub(X, (Vector3Df) null).Length + y.Sub(Y, (Vector3Df) null).Length + z.Sub(Z, (Vector3Df) null).Length;

				const double eps = 0.1;
				if (maxDev > eps)
				{
					// try shaking it to see if we can do better
					double yaw = result.c[0], pitch = result.c[1], roll = result.c[2];
					Matrix4x4f pert = new Matrix4x4f(EPS1, EPS1, EPS1);
					X = pert.Multiply3p(x, null);
					Y = pert.Multiply3p(y, null);
					Z = pert.Multiply3p(z, null);
					_ExtractEulerAngles(X, Y, Z, result);
					M = new Matrix4x4f(result.c[0], result.c[1], result.c[2]);
					X = M.Multiply3p(Vector3Df.C_X, null);
					Y = M.Multiply3p(Vector3Df.C_Y, null);
					Z = M.Multiply3p(Vector3Df.C_Z, null);
					// The deviation is measured against the original x, y, z, not the perturbed
					// ones. On a tie, the retry's angles are kept.
					double maxDev2 = x.Sub(X, (Vector3Df) null).Length + y.Sub(Y, (Vector3Df) null).Length + z.Sub(Z, (Vector3Df) null).Length;
					if (maxDev < maxDev2)
					{
						result.c[0] = (float) yaw;
						result.c[1] = (float) pitch;
						result.c[2] = (float) roll;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Converts degrees to radians. </summary>
		/// <param name="deg"> degrees </param>
		/// <returns> radians </returns>
		internal static double ToRadians(double deg)
		{
			return (deg * System.Math.PI) / 180.0;
		}

		/// <summary>
		/// Converts radians to degrees. </summary>
		/// <param name="rad"> radians </param>
		/// <returns> degrees </returns>
		internal static double ToDegrees(double rad)
		{
			return (rad * 180.0) / System.Math.PI;
		}

		/// <summary>
		/// Converts degrees to radians. </summary>
		/// <param name="deg"> degrees </param>
		/// <returns> radians </returns>
		internal static float ToRadiansF(double deg)
		{
			// The double is cast to float first, so precision is lost before the conversion.
			return ((float) deg * (float) System.Math.PI) / 180.0f;
		}

		/// <summary>
		/// Converts radians to degrees. </summary>
		/// <param name="rad"> radians </param>
		/// <returns> degrees </returns>
		internal static float ToDegreesF(double rad)
		{
			return ((float) rad * 180.0f) / (float) System.Math.PI;
		}

		/// <summary>
		/// Converts degrees to radians. </summary>
		/// <param name="deg"> degrees </param>
		/// <returns> radians </returns>
		internal static float ToRadiansF(float deg)
		{
			return (deg * (float) System.Math.PI) / 180.0f;
		}

		/// <summary>
		/// Converts radians to degrees. </summary>
		/// <param name="rad"> radians </param>
		/// <returns> degrees </returns>
		internal static float ToDegreesF(float rad)
		{
			return (rad * 180.0f) / (float) System.Math.PI;
		}

		/// <summary>
		/// Interpolates <c>float</c> values. </summary>
		/// <param name="low"> the lower bound </param>
		/// <param name="high"> the upper bound </param>
		/// <param name="weight"> the weight </param>
		/// <returns> the interpolated value </returns>
		internal static float Interpolate(float low, float high, float weight)
		{
			// weight is not clamped: 0 gives low, 1 gives high, and values outside [0, 1]
			// extrapolate. Example: low 2, high 6, weight 0.25 gives 3.
			return low + ((high - low) * weight);
		}

		/// <summary>
		/// Interpolates <c>Vector3Df</c> values.
		/// <para>Note: The input values are <b>not</b> checked if they are <c>null</c>
		/// </para> </summary>
		/// <param name="low"> the lower bound                                                                </param>
		/// <param name="high"> the upper bound                                                               </param>
		/// <param name="weight"> the weight                                                                  </param>
		/// <param name="result"> an optional result variable that will be returned, may be <c>null</c>  </param>
		/// <returns> the interpolated value, <c>result</c> if it was not null </returns>
		internal static Vector3Df Interpolate(Vector3Df low, Vector3Df high, float weight, Vector3Df result)
		{
			// result must not be the same instance as low, because the Sub step writes into result
			// before the final Add reads low.
			if (result == null)
				result = new Vector3Df();
			//         low + (high - low) * weight
			high.Sub(low, result);
			result.Mul(weight, result);
			result.Add(low, result);
			return result;
		}
	}
}
