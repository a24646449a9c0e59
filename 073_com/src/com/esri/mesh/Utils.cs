/*
 * Holds shared tolerance constants, tolerance-based double comparisons and the enum that places
 * geometry against a plane. The comparisons treat values within EPSILON (1e-10) of each other, or
 * of zero, as equal. The static constructor sets the constants before any method uses them.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using global::System;
using global::System.Collections.Generic;
using global::java.lang;

namespace com.esri.mesh
{
	[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 125, 108, 98, 105, 151, 96, 9, 100, 138 })]
	internal sealed class Utils : global::java.lang.Object
	{
		// Java-style enum for where geometry lies against a plane; ON, FRONT, BACK and STRADDLE
		// carry ordinals 0 to 3 in that order.
		[global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lcom/esri/mesh/Utils$Relation;>;")]
		[global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
		[Serializable]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 160, 238, 141, 34, 230, 141, 114 })]
		internal sealed class Relation : global::java.lang.Enum
		{
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static Relation ON;

			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static Relation FRONT;

			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static Relation BACK;

			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static Relation STRADDLE;

			// Backing array for values(), filled in declaration order by the static constructor.
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
			private static Relation[] ca;

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[global::IKVM.Attributes.LineNumberTable(7)]
			public static Relation[] values()
			{
				// Returns a copy, so callers may change the array without altering the enum's own
				// list.
				return (Relation[])ca.Clone();
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[global::IKVM.Attributes.LineNumberTable(7)]
			public static Relation valueOf(string name)
			{
				// Looks a constant up by its exact name, such as "FRONT"; Java's Enum.valueOf
				// throws for an unknown name.
				return (Relation)global::java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<com.esri.mesh.Utils.Relation>.Value, name);
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[global::IKVM.Attributes.Signature("()V")]
			[global::IKVM.Attributes.LineNumberTable(7)]
			private Relation(string name, int ordinal)
				: base(name, ordinal)
			{
				global::System.GC.KeepAlive(this);
			}

			static Relation()
			{
				ON = new Relation("ON", 0);
				FRONT = new Relation("FRONT", 1);
				BACK = new Relation("BACK", 2);
				STRADDLE = new Relation("STRADDLE", 3);
				ca = new Relation[] { ON, FRONT, BACK, STRADDLE };
			}
		}

		// Absolute tolerance of 1e-10, the same size however large the compared values are.
		internal static double EPSILON;

		// Tolerance for squared quantities, 1e-20. A squared length of 1e-20 belongs to a length
		// of 1e-10, so isZeroSq on a squared length agrees with isZero on the length.
		internal static double SQEPSILON;

		internal static double PLANE_EPSILON;

		// Snaps x to a bound when it lies within EPSILON of it, and returns the bound when x is
		// beyond it. With min 0 and max 1, 5e-11 gives 0, -0.3 gives 0, 1 - 1e-11 gives 1, and 0.5
		// stays 0.5. The min test runs first, so it wins when the range is narrower than
		// 2·EPSILON.
		[global::IKVM.Attributes.LineNumberTable(17)]
		internal static double clampEpsilon(double x, double min, double max)
		{
			if (x < min + EPSILON)
			{
				return min;
			}
			if (x > max - EPSILON)
			{
				return max;
			}
			return x;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(24)]
		private static bool isEqualAbs(double x, double y)
		{
			// Inclusive: a difference of exactly EPSILON still counts as equal.
			return global::System.Math.Abs(x - y) <= EPSILON;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(22)]
		internal Utils()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(28)]
		internal static bool isZero(double x)
		{
			return global::System.Math.Abs(x) <= EPSILON;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(32)]
		internal static bool isZeroSq(double x)
		{
			return global::System.Math.Abs(x) <= SQEPSILON;
		}

		// Three-way compare returning 0 when x and y are within EPSILON, else 1 or -1 by plain
		// order. This equality does not chain: 0 and 0.6e-10 compare equal, as do 0.6e-10 and
		// 1.2e-10, yet 0 against 1.2e-10 gives -1.
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 19, 66, 108, 131, 103, 131 })]
		internal static int compareAbs(double x, double y)
		{
			if (isEqualAbs(x, y))
			{
				return 0;
			}
			if (x > y)
			{
				return 1;
			}
			return -1;
		}

		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 141, 162, 144, 146 })]
		static Utils()
		{
			EPSILON = 1E-10;
			// Derived from EPSILON, so EPSILON must be assigned first.
			SQEPSILON = EPSILON * EPSILON;
			PLANE_EPSILON = 1E-10;
		}
	}
}
