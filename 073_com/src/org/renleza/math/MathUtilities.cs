/*
 * Static helpers that clamp a value, convert degrees to radians, take a non-negative integer
 * modulo and recover three angles from three vectors. For the angles, a raw extraction can be
 * checked by rebuilding a matrix and comparing its mapped axes to the inputs, and a nudged second
 * attempt is kept if it matches better.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Runtime;

using org.renleza.math;

namespace org.renleza.math
{

	internal sealed class MathUtilities : java.lang.Object
	{

		/// <summary>
		/// These are 180/π and π/180.
		/// </summary>
		public const double RAD2DEG = 57.29577951308232;
		public const double DEG2RAD = 0.017453292519943295;
		/// <summary>
		/// The argument order is min, max, value. When min &gt; max, a value below min returns min
		/// before max is checked; clamp(0, 1, 1.5) gives 1.
		/// </summary>
		public static float clamp(float min, float max, float value)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vector3Df extractEulerAngles(Vector3Df x, Vector3Df y, Vector3Df z)
		{
			Vector3Df eulers = new Vector3Df();
			// The flag is true only when |z.c[2]| < 0.0001, and only then is the check below run.
			// Otherwise the extracted angles are returned unchecked.
			bool validSolution = _extractEulerAngles(x, y, z, eulers);

			if (validSolution)
			{
				// Check if this is a solution. If it isn't we search a little and then return the best.
				Matrix4x4f m = new Matrix4x4f(eulers.c[0], eulers.c[1], eulers.c[2]);
				Vector3Df mx = m.multiply3p(Vector3Df.X, null);
				Vector3Df my = m.multiply3p(Vector3Df.Y, null);
				Vector3Df mz = m.multiply3p(Vector3Df.Z, null);
				// pleft sums the distances between each given vector and its rebuilt counterpart,
				// so exact angles give 0.
				double pleft = x.sub(mx).length() + y.sub(my).length() + z.sub(mz).length();
				double epsilon = 0.1;
				if (pleft > epsilon)
				{
					// We failed the check, so remember it's value and check some epsilon increased solutions.
					double x1 = eulers.c[0];
					double y1 = eulers.c[1];
					double z1 = eulers.c[2];
					// The retry transforms the inputs by a matrix built from three 0.1 values,
					// re-extracts, and measures the new angles against the original x, y and z.
					// The flag from that second extraction is not used.
					float e = 0.1f;
					Matrix4x4f p = new Matrix4x4f(e, e, e);
					mx = p.multiply3p(x, null);
					my = p.multiply3p(y, null);
					mz = p.multiply3p(z, null);
					_extractEulerAngles(mx, my, mz, eulers);
					m = new Matrix4x4f(eulers.c[0], eulers.c[1], eulers.c[2]);
					mx = m.multiply3p(Vector3Df.X, null);
					my = m.multiply3p(Vector3Df.Y, null);
					mz = m.multiply3p(Vector3Df.Z, null);
					double pright = x.sub(mx).length() + y.sub(my).length() + z.sub(mz).length();
					// The comparison is strict, so a tie keeps the second attempt.
					if (pleft < pright)
					{
						// Keep the first.
						eulers.c[0] = (float)x1;
						eulers.c[1] = (float)y1;
						eulers.c[2] = (float)z1;
					}
				}
			}
			return eulers;
		}

		public static float deg2rad(float deg)
		{
			// Dividing by RAD2DEG equals multiplying by DEG2RAD. The math runs in double before
			// narrowing, so 180 gives about 3.14159.
			return (float) (deg / MathUtilities.RAD2DEG);
		}

		public static int moduloSymmetric(int a, int b)
		{
			// For positive b the result lies in [0, b): a = -3 and b = 5 give -3 % 5 = -3, then
			// (-3 + 5) % 5 = 2. b == -1 short-circuits to 0, and b == 0 throws
			// DivideByZeroException.
			return b == -1 ? 0 : ((a % b) + b) % b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool _extractEulerAngles(Vector3Df x, Vector3Df y, Vector3Df z, Vector3Df result)
		{
			double epsilon = .0001;
			int special = 0;
			// sy is never negative, so yrot lies in [-π/2, π/2], while xrot and zrot from atan2
			// lie in (-π, π].
			double sy = (double) java.lang.Math.sqrt(x.c[0] * x.c[0] + x.c[1] * x.c[1]);
			double xrot = java.lang.Math.atan2(y.c[2], z.c[2]);
			double yrot = java.lang.Math.atan2(-x.c[2], sy);
			double sinx = java.lang.Math.sin(xrot);
			double cosx = java.lang.Math.cos(xrot);

			// zrot uses the sine and cosine of xrot, so it must be computed after xrot.
			double zrot = java.lang.Math.atan2(sinx * z.c[0] - cosx * y.c[0], cosx * y.c[1] - sinx * z.c[1]);
			// The angles are written whatever the flag is; the flag only tells the caller to run
			// the check.
			if (java.lang.Math.abs(z.c[2]) < epsilon)
			{
				special = 1;
			}

			result.c[0] = (float) xrot;
			result.c[1] = (float) yrot;
			result.c[2] = (float) zrot;
			return special != 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MathUtilities()
		{
		}
	}

}
