/*
 * Blends two values linearly as low + (high - low) * weight for floats, doubles, vectors and
 * matrices, and looks up a piecewise-linear value in a flat key/value table. The weight is never
 * clamped, so weights outside 0..1 extrapolate. The matrix and table versions reuse the float
 * overload for each element or segment.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Runtime;

using org.renleza.math;

namespace org.renleza.math
{

	internal class LinearInterpolation : java.lang.Object
	{

		internal const bool uf = true;

		/// <summary>
		/// Weight 0 gives low exactly; weight 1 gives high up to rounding; weight 1.5 with low 10
		/// and high 20 gives 25.
		/// </summary>
		public static float interpolate(float low, float high, float weight)
		{
			return low + ((high - low) * weight);
		}

		/// <summary>
		/// A null result gets a new vector. A non-null result is passed to all three calls and
		/// returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vector3Df interpolate(Vector3Df low, Vector3Df high, float weight, Vector3Df result)
		{
			if (result == null)
			{
				result = new Vector3Df();
			}

			// The calls follow the scalar formula's order: take the difference, scale it by
			// weight, then add low.
			high.sub(low, result);
			result.mul(weight, result);
			result.add(low, result);

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LinearInterpolation()
		{
		}

		public static double interpolate(double low, double high, double weight)
		{
			return low + ((high - low) * weight);
		}

		/// <summary>
		/// Each of the sixteen elements is blended on its own into a new matrix, and the inputs are
		/// left as they are. A blend of two rotation matrices is in general not itself a rotation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Matrix4x4f interpolate(Matrix4x4f low, Matrix4x4f high, float weight)
		{
			return new Matrix4x4f(interpolate(low.m00, high.m00, weight), interpolate(low.m01, high.m01, weight), interpolate(low.m02, high.m02, weight), interpolate(low.m03, high.m03, weight), interpolate(low.m10, high.m10, weight), interpolate(low.m11, high.m11, weight), interpolate(low.m12, high.m12, weight), interpolate(low.m13, high.m13, weight), interpolate(low.m20, high.m20, weight), interpolate(low.m21, high.m21, weight), interpolate(low.m22, high.m22, weight), interpolate(low.m23, high.m23, weight), interpolate(low.m30, high.m30, weight), interpolate(low.m31, high.m31, weight), interpolate(low.m32, high.m32, weight), interpolate(low.m33, high.m33, weight));
		}

		/// <summary>
		/// Values holds key/value pairs: values[2k] is a key, values[2k + 1] its value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static float interpolate(float[] values, float weight)
		{
			// The search assumes keys ascend. A weight below the first key returns the first value
			// with no extrapolation, and an empty array throws IndexOutOfRangeException here.
			if (weight < values[0])
			{
				return values[1];
			}
			if (weight > values[values.Length - 2])
			{
				return values[values.Length - 1];
			}
			// With values {0,10, 2,20, 4,40} and weight 3, i = 2 is skipped (2 < 3), then i = 4
			// gives interpolate(20, 40, (3-2)/(4-2)) = 30.
			for (int i = 2; i < values.Length;i += 2)
			{
				if (values[i] >= weight)
				{
					return LinearInterpolation.interpolate(values[i - 1], values[i + 1], (weight - values[i - 2]) / (values[i] - values[i - 2]));
				}
			}
			// This is reached when no key compares >= weight. A NaN weight does this, because
			// every comparison with NaN is false.
			return values[values.Length - 1];
		}
	}

}
