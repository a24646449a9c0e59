/*
 * Three-component double vector used both as point and as direction. set, add, sub, scale, mult,
 * div, moveBy and normalize change this vector and return it for chaining. get, the AndCopy
 * methods, subToVector and cross return a new vector and leave their inputs alone. Ordering goes
 * through Utils.compareAbs, so components within EPSILON compare equal, while hashCode uses each
 * component's exact bits; two vectors can compare as 0 yet hash differently.
 */
using System;

namespace com.esri.mesh;

[global::IKVM.Attributes.Signature("Ljava/lang/Object;Ljava/lang/Comparable<Lcom/esri/mesh/Vector;>;")]
[global::IKVM.Attributes.Implements(new string[] { "java.lang.Comparable" })]
internal class Vector : global::java.lang.Object, global::java.lang.Comparable
{
	// Components are writable, so every holder of a reference sees changes made through the
	// in-place methods.
	internal double x;

	internal double y;

	internal double z;

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal Vector()
	{
		// The chained assignments leave all three components at 0.
		double num = 0.0;
		double num2 = num;
		z = num;
		num = num2;
		num2 = num;
		y = num;
		x = num2;
	}

	[global::IKVM.Attributes.LineNumberTable(45)]
	internal virtual void set(double x, double y, double z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	// Returns a copy, not this instance.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(51)]
	internal virtual Vector get()
	{
		return new Vector(x, y, z);
	}

	// z keeps its default of 0.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(37)]
	internal Vector(double x, double y)
	{
		this.x = x;
		this.y = y;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(38)]
	internal Vector(double x, double y, double z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	// Euclidean length; mag2 gives its square without the square root.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(135)]
	private double mag()
	{
		return global::System.Math.Sqrt(x * x + y * y + z * z);
	}

	[global::IKVM.Attributes.LineNumberTable(48)]
	internal virtual void set(Vector v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	// In place: a.add(b) changes a, while addAndCopy leaves a unchanged.
	[global::IKVM.Attributes.LineNumberTable(121)]
	internal virtual Vector add(Vector p)
	{
		x += p.x;
		y += p.y;
		z += p.z;
		return this;
	}

	[global::IKVM.Attributes.LineNumberTable(126)]
	internal virtual Vector sub(Vector v)
	{
		x -= v.x;
		y -= v.y;
		z -= v.z;
		return this;
	}

	[global::IKVM.Attributes.LineNumberTable(132)]
	internal virtual Vector scale(double f)
	{
		x *= f;
		y *= f;
		z *= f;
		return this;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(118)]
	internal virtual Vector addAndCopy(Vector p)
	{
		return new Vector(x + p.x, y + p.y, z + p.z);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(96)]
	internal virtual Vector subAndCopy(Vector p)
	{
		return new Vector(x - p.x, y - p.y, z - p.z);
	}

	// Same result as subAndCopy: this minus p, as a new vector.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(107)]
	internal virtual Vector subToVector(Vector p)
	{
		return new Vector(x - p.x, y - p.y, z - p.z);
	}

	// Same as scale, so it changes this vector, unlike multAndCopy.
	[global::IKVM.Attributes.LineNumberTable(117)]
	internal virtual Vector mult(double f)
	{
		return scale(f);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(111)]
	internal virtual Vector multAndCopy(double f)
	{
		return new Vector(x * f, y * f, z * f);
	}

	// Multiplies by 1/f in place. With f of 0 the reciprocal is infinity under IEEE doubles, so
	// nonzero components become infinite and zero components become NaN.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(115)]
	internal virtual Vector div(double f)
	{
		return mult(1.0 / f);
	}

	[global::IKVM.Attributes.LineNumberTable(130)]
	internal virtual double mag2()
	{
		return x * x + y * y + z * z;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(124)]
	internal virtual double dot(Vector p)
	{
		return p.x * x + p.y * y + p.z * z;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(161)]
	internal virtual Vector moveBy(Vector v)
	{
		x += v.x;
		y += v.y;
		z += v.z;
		return this;
	}

	// Right-handed cross product into a new vector, e.g. X() with Y() gives (0,0,1); parallel
	// inputs give (0,0,0).
	[global::IKVM.Attributes.LineNumberTable(167)]
	internal static Vector cross(Vector p, Vector q)
	{
		return new Vector(p.y * q.z - p.z * q.y, p.z * q.x - p.x * q.z, p.x * q.y - p.y * q.x);
	}

	// Scales to unit length in place and returns the length before scaling: (3,0,4) becomes
	// (0.6,0,0.8) and returns 5. A length within EPSILON of zero sets the vector to (0,0,0)
	// instead of dividing, but still returns that small length.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(137)]
	internal virtual double normalize()
	{
		double num = mag();
		if (global::com.esri.mesh.Utils.isZero(num))
		{
			set(0.0, 0.0, 0.0);
		}
		else
		{
			set(x / num, y / num, z / num);
		}
		return num;
	}

	// Same fold as Java's Double.hashCode: the 64 bits XORed with their upper 32, truncated to
	// int. doubleToLongBits maps every NaN to one pattern, but 0.0 and -0.0 have different bits
	// and so different hashes.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(155)]
	private static int hashCode(double x)
	{
		long num = global::java.lang.Double.doubleToLongBits(x);
		return (int)(num ^ (long)((ulong)num >> 32));
	}

	// This and the other axis factories return a fresh instance on each call, so changing one in
	// place does not affect later calls.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(41)]
	internal static Vector ZERO()
	{
		return new Vector(0.0, 0.0, 0.0);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(36)]
	internal static Vector X()
	{
		return new Vector(1.0, 0.0, 0.0);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(40)]
	internal static Vector Y()
	{
		return new Vector(0.0, 1.0, 0.0);
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(44)]
	internal static Vector Z()
	{
		return new Vector(0.0, 0.0, 1.0);
	}

	// Copies components, so later changes to v do not reach this vector.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal Vector(Vector v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	// Starts at 17, then for x, y and z in turn multiplies by 37 and adds the component hash. For
	// (0,0,0) each component hash is 0, giving 17·37³ = 861101.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override int hashCode()
	{
		int num = 17;
		num = hashCode(x) + num * 37;
		num = hashCode(y) + num * 37;
		return hashCode(z) + num * 37;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(122)]
	internal virtual Vector add(double x, double y, double z)
	{
		this.x += x;
		this.y += y;
		this.z += z;
		return this;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(178)]
	public virtual double distance(Vector v)
	{
		return global::System.Math.Sqrt((x - v.x) * (x - v.x) + (y - v.y) * (y - v.y) + (z - v.z) * (z - v.z));
	}

	// Writes "(x,y,z)" with no spaces, each value formatted by Java's
	// StringBuilder.append(double).
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(186)]
	public override string toString()
	{
		return new global::java.lang.StringBuilder().append("(").append(x).append(",")
			.append(y)
			.append(",")
			.append(z)
			.append(")")
			.toString();
	}

	// Orders by x, then y, then z, each with EPSILON tolerance. (1,2,3) against (1+5e-11,1,9) ties
	// on x and returns 1 on y without looking at z.
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.LineNumberTable(104)]
	public virtual int compareTo(Vector otherXYZ)
	{
		int num = global::com.esri.mesh.Utils.compareAbs(x, otherXYZ.x);
		if (num != 0)
		{
			return num;
		}
		num = global::com.esri.mesh.Utils.compareAbs(y, otherXYZ.y);
		if (num != 0)
		{
			return num;
		}
		num = global::com.esri.mesh.Utils.compareAbs(z, otherXYZ.z);
		return num;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Bridge | global::IKVM.Attributes.Modifiers.Synthetic)]
	[global::IKVM.Attributes.LineNumberTable(6)]
	public virtual int compareTo(object obj)
	{
		// Casts its argument to Vector, so a non-Vector argument throws InvalidCastException.
		return compareTo((Vector)obj);
	}

	// .NET IComparable entry point, so .NET sorting uses the same tolerance ordering.
	int global::System.IComparable.CompareTo(object A_1)
	{
		return compareTo(A_1);
	}
}
