/*
 * Caches the Class objects for Object, Class, String and BitSet, for every primitive type with its
 * wrapper and array class, and keeps zero-length arrays that callers can share. The static
 * constructor fills all of these once, then builds three sets from them: integral types, primitive
 * types and wrapper types. isPrimitiveOrWrapper and isIntegral only test membership in those sets.
 * identityHashCode hashes strings and numbers by value and every other object by identity.
 */
using System;
using IKVM.Attributes;
using ikvm.runtime;
using java.io;
using java.lang;
using java.util;
using org.renleza.collections;
using Class = java.lang.Class;
using StringBuffer = java.lang.StringBuffer;

namespace org.renleza.util
{
    /// <summary>
    /// Every member is static; C# runs the static constructor before any of them is first used, so
    /// the sets are already filled when a query reaches them.
    /// </summary>
    [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
    internal class ClassUtilities : global::java.lang.Object
    {
        /// <summary>
        /// Field names follow one pattern: a lower-case type name holds the primitive class taken
        /// from the wrapper's TYPE field, a capitalised name holds the wrapper or reference class,
        /// and a trailing A marks the matching array class.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Object;>;")]
        public static Class CLS_Object;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[Ljava/lang/Object;>;")]
        public static Class CLS_ObjectA;

        /// <summary>
        /// A zero-length array has no elements to overwrite, so one shared instance can be returned
        /// wherever an empty result is needed, without allocating a new one.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static object[] EMPTY_ObjectA;

        /// <summary>
        /// This is the primitive-style class from Void.TYPE, not the java.lang.Void class. It sits
        /// in IS_PRIMITIVE, and no Void class is added to IS_WRAPPER.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_void;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_Class;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("[Ljava/lang/Class<*>;")]
        public static Class[] EMPTY_ClassA;

        /// <summary>
        /// CLS_boolean and CLS_Boolean are different Class objects. The sets below list each one on
        /// its own, so a test on one says nothing about the other.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_boolean;

        /// <summary>
        /// For example, this holds the class of a Java boolean array, which belongs to none of the
        /// three sets, so isPrimitiveOrWrapper returns false for it.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[Z>;")]
        public static Class CLS_booleanA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Boolean;>;")]
        public static Class CLS_Boolean;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static bool[] EMPTY_booleanA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_byte;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[B>;")]
        public static Class CLS_byteA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static byte[] EMPTY_byteA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Byte;>;")]
        public static Class CLS_Byte;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_char;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[C>;")]
        public static Class CLS_charA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static char[] EMPTY_charA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Character;>;")]
        public static Class CLS_Character;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_short;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[S>;")]
        public static Class CLS_shortA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Short;>;")]
        public static Class CLS_Short;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_int;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[I>;")]
        public static Class CLS_intA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static int[] EMPTY_intA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Integer;>;")]
        public static Class CLS_Integer;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_long;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[J>;")]
        public static Class CLS_longA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Long;>;")]
        public static Class CLS_Long;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_float;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[F>;")]
        public static Class CLS_floatA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static float[] EMPTY_floatA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Float;>;")]
        public static Class CLS_Float;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<*>;")]
        public static Class CLS_double;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static double[] EMPTY_doubleA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[D>;")]
        public static Class CLS_doubleA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/Double;>;")]
        public static Class CLS_Double;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/lang/String;>;")]
        public static Class CLS_String;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<[Ljava/lang/String;>;")]
        public static Class CLS_StringA;

        /// <summary>
        /// This is a const, not a static field, so C# copies its value into each caller at compile
        /// time rather than reading it here.
        /// </summary>
        public const string EMPTY_String = "";

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static string[] EMPTY_StringA;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/lang/Class<Ljava/util/BitSet;>;")]
        public static Class CLS_BitSet;

        /// <summary>
        /// Holds byte, char, short, int and long as both primitive and wrapper classes, ten entries
        /// in all. char counts as integral; boolean, float and double do not.
        /// </summary>
        [Modifiers(Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/util/Set<Ljava/lang/Class<*>;>;")]
        internal static Set IS_INTEGRAL;

        /// <summary>
        /// Holds nine entries: the eight primitive classes plus the void class.
        /// </summary>
        [Modifiers(Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/util/Set<Ljava/lang/Class<*>;>;")]
        internal static Set IS_PRIMITIVE;

        /// <summary>
        /// Holds the eight wrapper classes that match the primitive entries, with nothing for void.
        /// </summary>
        [Modifiers(Modifiers.Static | Modifiers.Final)]
        [Signature("Ljava/util/Set<Ljava/lang/Class<*>;>;")]
        internal static Set IS_WRAPPER;

        /// <summary>
        /// The constructor is empty; instances have no state of their own.
        /// </summary>
        [LineNumberTable(8)]
        public ClassUtilities()
        {
        }

        /// <summary>
        /// Returns true if the class is in either set. For example, Integer.TYPE matches
        /// IS_PRIMITIVE and Integer matches IS_WRAPPER, so both return true, while the int array
        /// class and the String class return false.
        /// </summary>
        [Signature("(Ljava/lang/Class<*>;)Z")]
        [LineNumberTable(88)]
        public static bool isPrimitiveOrWrapper(Class cls)
        {
            return ClassUtilities.IS_PRIMITIVE.contains(cls) || ClassUtilities.IS_WRAPPER.contains(cls);
        }

        /// <summary>
        /// Covers primitive and wrapper forms alike. For example, char and Long return true, while
        /// double and Boolean return false.
        /// </summary>
        [Signature("(Ljava/lang/Class<*>;)Z")]
        [LineNumberTable(92)]
        public static bool isIntegral(Class cls)
        {
            return ClassUtilities.IS_INTEGRAL.contains(cls);
        }

        /// <summary>
        /// Strings and Number subclasses are hashed by value: two distinct Integer objects holding
        /// 5, or two string instances with the same text, give the same result. Every other object
        /// gets System.identityHashCode, which can differ for distinct objects that compare equal.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public static int identityHashCode(object x)
        {
            // A string or Number instance takes the value-based branch; anything else falls
            // through to the identity hash.
            if (x is string || x is java.lang.Number)
            {
                return java.lang.Object.instancehelper_hashCode(x);
            }
            return java.lang.System.identityHashCode(x);
        }

        /// <summary>
        /// Assignment order matters: every CLS_ field must be set before the set-building block at
        /// the end reads it. If the add calls moved above the assignments, they would add null
        /// entries.
        /// </summary>
        static ClassUtilities()
        {
            ClassUtilities.CLS_Object = ikvm.@internal.ClassLiteral<java.lang.Object>.Value;
            ClassUtilities.CLS_ObjectA = ikvm.@internal.ClassLiteral<object[]>.Value;
            ClassUtilities.EMPTY_ObjectA = new object[0];
            // The primitive classes come from the TYPE fields of the wrappers, because a class
            // literal of the wrapper type would give the wrapper class instead.
            ClassUtilities.CLS_void = java.lang.Void.TYPE;
            ClassUtilities.CLS_Class = ikvm.@internal.ClassLiteral<java.lang.Class>.Value;
            ClassUtilities.EMPTY_ClassA = new Class[0];
            ClassUtilities.CLS_boolean = java.lang.Boolean.TYPE;
            ClassUtilities.CLS_booleanA = ikvm.@internal.ClassLiteral<bool[]>.Value;
            ClassUtilities.CLS_Boolean = ikvm.@internal.ClassLiteral<java.lang.Boolean>.Value;
            ClassUtilities.EMPTY_booleanA = new bool[0];
            ClassUtilities.CLS_byte = java.lang.Byte.TYPE;
            ClassUtilities.CLS_byteA = ikvm.@internal.ClassLiteral<byte[]>.Value;
            ClassUtilities.EMPTY_byteA = new byte[0];
            ClassUtilities.CLS_Byte = ikvm.@internal.ClassLiteral<java.lang.Byte>.Value;
            ClassUtilities.CLS_char = java.lang.Character.TYPE;
            ClassUtilities.CLS_charA = ikvm.@internal.ClassLiteral<char[]>.Value;
            ClassUtilities.EMPTY_charA = new char[0];
            ClassUtilities.CLS_Character = ikvm.@internal.ClassLiteral<java.lang.Character>.Value;
            ClassUtilities.CLS_short = java.lang.Short.TYPE;
            ClassUtilities.CLS_shortA = ikvm.@internal.ClassLiteral<short[]>.Value;
            ClassUtilities.CLS_Short = ikvm.@internal.ClassLiteral<java.lang.Short>.Value;
            ClassUtilities.CLS_int = java.lang.Integer.TYPE;
            ClassUtilities.CLS_intA = ikvm.@internal.ClassLiteral<int[]>.Value;
            ClassUtilities.EMPTY_intA = new int[0];
            ClassUtilities.CLS_Integer = ikvm.@internal.ClassLiteral<java.lang.Integer>.Value;
            ClassUtilities.CLS_long = java.lang.Long.TYPE;
            ClassUtilities.CLS_longA = ikvm.@internal.ClassLiteral<long[]>.Value;
            ClassUtilities.CLS_Long = ikvm.@internal.ClassLiteral<java.lang.Long>.Value;
            ClassUtilities.CLS_float = java.lang.Float.TYPE;
            ClassUtilities.CLS_floatA = ikvm.@internal.ClassLiteral<float[]>.Value;
            ClassUtilities.EMPTY_floatA = new float[0];
            ClassUtilities.CLS_Float = ikvm.@internal.ClassLiteral<java.lang.Float>.Value;
            ClassUtilities.CLS_double = java.lang.Double.TYPE;
            ClassUtilities.EMPTY_doubleA = new double[0];
            ClassUtilities.CLS_doubleA = ikvm.@internal.ClassLiteral<double[]>.Value;
            ClassUtilities.CLS_Double = ikvm.@internal.ClassLiteral<java.lang.Double>.Value;
            ClassUtilities.CLS_String = ikvm.@internal.ClassLiteral<java.lang.String>.Value;
            ClassUtilities.CLS_StringA = ikvm.@internal.ClassLiteral<string[]>.Value;
            ClassUtilities.EMPTY_StringA = new string[0];
            ClassUtilities.CLS_BitSet = ikvm.@internal.ClassLiteral<BitSet>.Value;
            // The three sets start empty and are filled only in the statements that follow;
            // nothing else in this class adds to them.
            ClassUtilities.IS_INTEGRAL = new IdentityHashSet();
            ClassUtilities.IS_PRIMITIVE = new IdentityHashSet();
            ClassUtilities.IS_WRAPPER = new IdentityHashSet();
            // Each integral type is added twice, as primitive and as wrapper, so isIntegral also
            // accepts boxed values' classes.
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_byte);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_Byte);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_char);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_Character);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_short);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_Short);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_int);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_Integer);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_long);
            ClassUtilities.IS_INTEGRAL.add(ClassUtilities.CLS_Long);
            // void is counted as primitive here, so isPrimitiveOrWrapper(Void.TYPE) is true.
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_boolean);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_void);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_byte);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_char);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_short);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_int);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_long);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_float);
            ClassUtilities.IS_PRIMITIVE.add(ClassUtilities.CLS_double);
            // The wrapper list stops at Double; the void class has no entry, so the Void class
            // itself tests false.
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Boolean);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Byte);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Character);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Short);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Integer);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Long);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Float);
            ClassUtilities.IS_WRAPPER.add(ClassUtilities.CLS_Double);
        }
    }
}
