/*
 * Holds shared Type constants and zero-length arrays for the built-in value types, object, string
 * and BitSet, plus two type sets filled once by the static constructor. IsPrimitive answers by
 * membership in IS_PRIMITIVE, so it covers exactly the nine types added there, while IsNumber
 * tests a boxed value instead.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lang
{

	using BitSet = com.esri.util.BitSet;

	internal sealed class ClassUtilities
	{
		internal static readonly Type CLS_Object = typeof(object);
		internal static readonly Type CLS_ObjectA = typeof(object[]);
		/// <summary>
		/// Zero-length arrays are shared so callers can return an empty result without allocating a
		/// new one.
		/// </summary>
		internal static readonly object[] EMPTY_ObjectA = new object [0];
		internal static readonly Type CLS_void = typeof(void);
		internal static readonly Type CLS_Class = typeof(Type);
		internal static readonly Type[] EMPTY_ClassA = new Type [0];
		internal static readonly Type CLS_boolean = typeof(bool);
		internal static readonly Type CLS_booleanA = typeof(bool[]);
		internal static readonly bool[] EMPTY_booleanA = new bool [0];
		internal static readonly Type CLS_byte = typeof(byte);
		internal static readonly Type CLS_byteA = typeof(byte[]);
		internal static readonly byte[] EMPTY_byteA = new byte [0];
		internal static readonly Type CLS_char = typeof(char);
		internal static readonly Type CLS_charA = typeof(char[]);
		internal static readonly char[] EMPTY_charA = new char [0];
		internal static readonly Type CLS_short = typeof(short);
		internal static readonly Type CLS_shortA = typeof(short[]);
		internal static readonly Type CLS_int = typeof(int);
		internal static readonly Type CLS_intA = typeof(int[]);
		internal static readonly int[] EMPTY_intA = new int [0];
		internal static readonly Type CLS_long = typeof(long);
		internal static readonly Type CLS_longA = typeof(long[]);
		internal static readonly Type CLS_float = typeof(float);
		internal static readonly Type CLS_floatA = typeof(float[]);
		internal static readonly float[] EMPTY_floatA = new float [0];
		internal static readonly Type CLS_double = typeof(double);
		internal static readonly double[] EMPTY_doubleA = new double [0];
		internal static readonly Type CLS_doubleA = typeof(double[]);
		internal static readonly Type CLS_String = typeof(string);
		internal static readonly Type CLS_StringA = typeof(string[]);
		internal const string EMPTY_String = "";
		internal static readonly string[] EMPTY_StringA = new string [0];
		internal static readonly Type CLS_BitSet = typeof(BitSet);
		/// <summary>
		/// Integral here means byte, char, short, int and long only; bool, float, double, sbyte and
		/// the unsigned widths are left out.
		/// </summary>
		internal static readonly System.Collections.Generic.ISet<Type> IS_INTEGRAL;
		/// <summary>
		/// Holds void and bool besides char and the numeric types, but not sbyte, ushort, uint,
		/// ulong or decimal, so IsPrimitive(typeof(uint)) is false.
		/// </summary>
		internal static readonly System.Collections.Generic.ISet<Type> IS_PRIMITIVE;

		/// <summary>
		/// Static field initializers run before this body, so every CLS_ field read here already
		/// holds its Type.
		/// </summary>
		static ClassUtilities()
		{
			IS_INTEGRAL = new com.esri.collections.IdentityHashSet<Type>();
			IS_PRIMITIVE = new com.esri.collections.IdentityHashSet<Type>();
			IS_INTEGRAL.Add(CLS_byte);
			IS_INTEGRAL.Add(CLS_char);
			IS_INTEGRAL.Add(CLS_short);
			IS_INTEGRAL.Add(CLS_int);
			IS_INTEGRAL.Add(CLS_long);
			IS_PRIMITIVE.Add(CLS_boolean);
			IS_PRIMITIVE.Add(CLS_void);
			IS_PRIMITIVE.Add(CLS_byte);
			IS_PRIMITIVE.Add(CLS_char);
			IS_PRIMITIVE.Add(CLS_short);
			IS_PRIMITIVE.Add(CLS_int);
			IS_PRIMITIVE.Add(CLS_long);
			IS_PRIMITIVE.Add(CLS_float);
			IS_PRIMITIVE.Add(CLS_double);
		}

		/// <summary>
		/// Answers only for the exact Type objects added in the static constructor; array types
		/// such as CLS_intA give false.
		/// </summary>
		internal static bool IsPrimitive(Type cls)
		{
			return IS_PRIMITIVE.Contains(cls);
		}

		internal static bool IsNumber(object o)
		{
			// Unlike IsPrimitive, this checks boxed values and includes signed and unsigned
			// integer widths; char, bool and decimal are excluded.
			return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong || o is float || o is double;
		}

		/// <summary>
		/// Dbg method.
		/// </summary>
		internal static void dumpStack()
		{
		}
	}

}
