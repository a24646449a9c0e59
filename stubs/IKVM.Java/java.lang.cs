// Stand-in for the Java class library's java.lang package, as far as the Java-converted parts
// call it; each member hands the work on to .NET's own types.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace java.lang
{
    /// <summary>Java's root class: equals/hashCode/toString feed .NET's Equals/GetHashCode/ToString.</summary>
    public class Object
    {
        public virtual bool equals(object obj) => ReferenceEquals(this, obj);
        public virtual int hashCode() => RuntimeHelpers.GetHashCode(this);
        public virtual string toString() => getClass().getName() + "@" + hashCode().ToString("x");
        public Class getClass() => Class.forType(GetType());
        public virtual object clone() => MemberwiseClone();
        public override bool Equals(object obj) => equals(obj);
        public override int GetHashCode() => hashCode();
        public override string ToString() => toString();

        public static Class instancehelper_getClass(object o) => Class.forType(o.GetType());
        public static string instancehelper_toString(object o) => o is Object j ? j.toString() : Convert.ToString(o, CultureInfo.InvariantCulture);
        public static int instancehelper_hashCode(object o) => o.GetHashCode();
        public static bool instancehelper_equals(object o, object other) => o.Equals(other);
        public static object instancehelper_clone(object o) => o is Array a ? a.Clone() : ((Object)o).clone();
        public static void instancehelper_notifyAll(object o) => global::System.Threading.Monitor.PulseAll(o);
        public static void instancehelper_notify(object o) => global::System.Threading.Monitor.Pulse(o);
    }

    /// <summary>Java's Comparable; the converter also hands it to .NET as IComparable.</summary>
    public interface Comparable : IComparable { int compareTo(object o); }
    public interface Runnable { void run(); }
    public interface Cloneable { }
    public interface Iterable { global::java.util.Iterator iterator(); }
    /// <summary>Lets C# foreach walk a Java Iterable.</summary>
    public static class IterableExtensions
    {
        public static global::System.Collections.Generic.IEnumerator<object> GetEnumerator(this Iterable iterable)
        {
            for (global::java.util.Iterator it = iterable.iterator(); it.hasNext();) yield return it.next();
        }
    }
    public interface CharSequence
    {
        int length();
        char charAt(int index);
        /// <summary>The converter's view of a string as a CharSequence.</summary>
        static CharSequence Cast(object o) => o as CharSequence ?? new StringSequence(o.ToString());
        private sealed class StringSequence : CharSequence
        {
            private readonly string s;
            internal StringSequence(string s) { this.s = s; }
            public int length() => s.Length;
            public char charAt(int index) => s[index];
            public override string ToString() => s;
        }
    }

    /// <summary>The class object of a .NET type: its Java-style name and assignability.</summary>
    public sealed class Class : Object
    {
        private static readonly ConcurrentDictionary<Type, Class> classes = new ConcurrentDictionary<Type, Class>();
        private readonly Type type;
        private Class(Type type) { this.type = type; }
        public static Class forType(Type type) => classes.GetOrAdd(type, t => new Class(t));
        public static implicit operator Class(Type type) => type == null ? null : forType(type);
        public Type Type => type;
        /// <summary>
        /// Nested types come out with "+" (Outer+Inner) and arrays under .NET names such as
        /// "System.Int32[]", where Java's getName gives "Outer$Inner" and "[I".
        /// </summary>
        public string getName() => type.FullName ?? type.Name;
        public string getSimpleName() => type.IsArray ? forType(type.GetElementType()).getSimpleName() + "[]" : type.Name;
        public bool isAssignableFrom(Class cls) => type.IsAssignableFrom(cls.type);
        public bool isInstance(object o) => o != null && type.IsInstanceOfType(o);
        public bool isArray() => type.IsArray;
        public bool isEnum() => typeof(Enum).IsAssignableFrom(type);
        public bool isInterface() => type.IsInterface;
        public Class getComponentType() => type.IsArray ? forType(type.GetElementType()) : null;
        public Class getSuperclass() => type.BaseType == null ? null : forType(type.BaseType);
        public int getModifiers()
        {
            int m = type.IsPublic || type.IsNestedPublic ? 1 : 0;
            if (type.IsAbstract && type.IsSealed) m |= 0x8;
            else if (type.IsSealed) m |= 0x10;
            if (type.IsInterface) m |= 0x200;
            if (type.IsAbstract) m |= 0x400;
            return m;
        }
        public object[] getEnumConstants()
        {
            MethodInfo values = type.GetMethod("values", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
            return values == null ? null : (object[])values.Invoke(null, null);
        }
        public override string toString() => (type.IsInterface ? "interface " : "class ") + getName();
    }

    /// <summary>Base of the converted Java enums: a name and an ordinal.</summary>
    [Serializable]
    public abstract class Enum : Object, Comparable
    {
        private readonly string _name;
        private readonly int _ordinal;
        protected Enum(string name, int ordinal) { _name = name; _ordinal = ordinal; }
        public string name() => _name;
        public int ordinal() => _ordinal;
        public override string toString() => _name;
        public int compareTo(object o) => _ordinal - ((Enum)o)._ordinal;
        int IComparable.CompareTo(object o) => compareTo(o);
        public Class getDeclaringClass() => getClass();

        /// <summary>
        /// A null name matches no constant and ends in IllegalArgumentException here, where Java's
        /// Enum.valueOf throws NullPointerException.
        /// </summary>
        public static Enum valueOf(Class cls, string name)
        {
            foreach (FieldInfo f in cls.Type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (f.FieldType == cls.Type && f.GetValue(null) is Enum e && e._name == name) return e;
            }
            throw new IllegalArgumentException("No enum constant " + cls.getName() + "." + name);
        }
    }

    /// <summary>Java's string helpers over .NET strings.</summary>
    public sealed class String
    {
        private String() { }
        public static int instancehelper_length(string s) => s.Length;
        public static char instancehelper_charAt(string s, int i) => s[i];
        public static string instancehelper_substring(string s, int begin) => s.Substring(begin);
        public static string instancehelper_substring(string s, int begin, int end) => s.Substring(begin, end - begin);
        public static string instancehelper_concat(string s, string t) => s + t;
        public static bool instancehelper_equals(string s, object o) => o is string t && string.Equals(s, t, StringComparison.Ordinal);
        public static bool instancehelper_equalsIgnoreCase(string s, string t) => t != null && string.Equals(s, t, StringComparison.OrdinalIgnoreCase);
        public static int instancehelper_indexOf(string s, string t) => s.IndexOf(t, StringComparison.Ordinal);
        public static int instancehelper_indexOf(string s, int c) => s.IndexOf((char)c);
        public static int instancehelper_indexOf(string s, string t, int from) => s.IndexOf(t, from, StringComparison.Ordinal);
        public static int instancehelper_indexOf(string s, int c, int from) => s.IndexOf((char)c, from);
        public static int instancehelper_lastIndexOf(string s, string t) => s.LastIndexOf(t, StringComparison.Ordinal);
        public static int instancehelper_lastIndexOf(string s, int c) => s.LastIndexOf((char)c);
        public static bool instancehelper_startsWith(string s, string t) => s.StartsWith(t, StringComparison.Ordinal);
        public static bool instancehelper_endsWith(string s, string t) => s.EndsWith(t, StringComparison.Ordinal);
        /// <summary>
        /// Uses the invariant culture, where Java's no-argument toUpperCase uses the default
        /// locale; Java also turns "ß" into "SS", which invariant upper-casing leaves as it is.
        /// </summary>
        public static string instancehelper_toUpperCase(string s) => s.ToUpperInvariant();
        public static string instancehelper_toLowerCase(string s) => s.ToLowerInvariant();
        /// <summary>
        /// .NET Trim strips Unicode white space such as U+00A0 but not control characters like
        /// U+0000, while Java's trim strips every char up to U+0020 and nothing else.
        /// </summary>
        public static string instancehelper_trim(string s) => s.Trim();
        public static string instancehelper_replace(string s, char a, char b) => s.Replace(a, b);
        /// <summary>
        /// An empty target throws ArgumentException in .NET, where Java inserts the replacement
        /// between every character, e.g. "ab".replace("", "-") gives "-a-b-".
        /// </summary>
        public static string instancehelper_replace(string s, object a, object b) => s.Replace(a.ToString(), b.ToString());
        public static bool instancehelper_isEmpty(string s) => s.Length == 0;
        public static int instancehelper_hashCode(string s)
        {
            int h = 0;
            foreach (char c in s) h = 31 * h + c;
            return h;
        }
        public static int instancehelper_compareTo(string s, string t) => string.CompareOrdinal(s, t);
        public static byte[] instancehelper_getBytes(string s) => global::System.Text.Encoding.UTF8.GetBytes(s);
        public static byte[] instancehelper_getBytes(string s, string charsetName) => global::System.Text.Encoding.GetEncoding(charsetName).GetBytes(s);
        public static byte[] instancehelper_getBytes(string s, global::java.nio.charset.Charset charset) => charset.Encoding.GetBytes(s);
        public static char[] instancehelper_toCharArray(string s) => s.ToCharArray();
        /// <summary>
        /// Regex.Split keeps trailing empty strings, so "a,b,," split on "," gives four parts here
        /// against Java's two, and the pattern is read with .NET regex syntax.
        /// </summary>
        public static string[] instancehelper_split(string s, string regex) => global::System.Text.RegularExpressions.Regex.Split(s, regex);
        public static string newhelper(byte[] bytes) => global::System.Text.Encoding.UTF8.GetString(bytes);
        public static string newhelper(byte[] bytes, string charsetName) => global::System.Text.Encoding.GetEncoding(charsetName).GetString(bytes);
        public static string newhelper(byte[] bytes, global::java.nio.charset.Charset charset) => charset.Encoding.GetString(bytes);
        public static string newhelper(byte[] bytes, int offset, int length) => global::System.Text.Encoding.UTF8.GetString(bytes, offset, length);
        public static string newhelper(char[] chars) => new string(chars);
        public static string newhelper(char[] chars, int offset, int count) => new string(chars, offset, count);
        public static string valueOf(object o) => o == null ? "null" : Object.instancehelper_toString(o);
        public static string valueOf(int i) => i.ToString(CultureInfo.InvariantCulture);
        public static string valueOf(float f) => Float.toString(f);
        public static string valueOf(double d) => Double.toString(d);
        public static string valueOf(bool b) => b ? "true" : "false";
        public static string valueOf(char c) => c.ToString();
        public static string format(string format, params object[] args) => global::java.util.Formatting.format(format, args);
        public static string join(string sep, params string[] parts) => string.Join(sep, parts);
    }

    public sealed class StringBuilder : Object, CharSequence
    {
        private readonly global::System.Text.StringBuilder sb;
        public StringBuilder() { sb = new global::System.Text.StringBuilder(); }
        public StringBuilder(int capacity) { sb = new global::System.Text.StringBuilder(capacity); }
        public StringBuilder(string s) { sb = new global::System.Text.StringBuilder(s); }
        public StringBuilder append(string s) { sb.Append(s ?? "null"); return this; }
        public StringBuilder append(object o) { sb.Append(String.valueOf(o)); return this; }
        public StringBuilder append(int i) { sb.Append(i.ToString(CultureInfo.InvariantCulture)); return this; }
        public StringBuilder append(long l) { sb.Append(l.ToString(CultureInfo.InvariantCulture)); return this; }
        public StringBuilder append(float f) { sb.Append(Float.toString(f)); return this; }
        public StringBuilder append(double d) { sb.Append(Double.toString(d)); return this; }
        public StringBuilder append(bool b) { sb.Append(b ? "true" : "false"); return this; }
        public StringBuilder append(char c) { sb.Append(c); return this; }
        public StringBuilder append(char[] c) { sb.Append(c); return this; }
        /// <summary>
        /// A null string inserts nothing here; Java's insert puts in the four characters "null".
        /// </summary>
        public StringBuilder insert(int offset, string s) { sb.Insert(offset, s); return this; }
        public StringBuilder insert(int offset, char c) { sb.Insert(offset, c); return this; }
        /// <summary>
        /// Reverses char by char, so a surrogate pair ends up with its halves swapped, while Java's
        /// reverse keeps each pair in order.
        /// </summary>
        public StringBuilder reverse()
        {
            char[] a = sb.ToString().ToCharArray();
            global::System.Array.Reverse(a);
            sb.Clear().Append(a);
            return this;
        }
        public StringBuilder deleteCharAt(int i) { sb.Remove(i, 1); return this; }
        public StringBuilder delete(int start, int end) { sb.Remove(start, global::System.Math.Min(end, sb.Length) - start); return this; }
        public void setLength(int len) { sb.Length = len; }
        public void setCharAt(int i, char c) { sb[i] = c; }
        public int length() => sb.Length;
        public char charAt(int index) => sb[index];
        public int indexOf(string s) => sb.ToString().IndexOf(s, StringComparison.Ordinal);
        public string substring(int start) => sb.ToString(start, sb.Length - start);
        public string substring(int start, int end) => sb.ToString(start, end - start);
        public override string toString() => sb.ToString();
    }

    public sealed class StringBuffer : Object, CharSequence
    {
        /// <summary>
        /// Unlike Java's StringBuffer, none of these methods are synchronized.
        /// </summary>
        private readonly StringBuilder sb = new StringBuilder();
        public StringBuffer append(object o) { sb.append(o); return this; }
        public StringBuffer append(string s) { sb.append(s); return this; }
        public StringBuffer append(char c) { sb.append(c); return this; }
        public StringBuffer append(int i) { sb.append(i); return this; }
        public StringBuffer append(float f) { sb.append(f); return this; }
        public StringBuffer append(double d) { sb.append(d); return this; }
        public int length() => sb.length();
        public char charAt(int index) => sb.charAt(index);
        public override string toString() => sb.toString();
    }

    public static class Math
    {
        public const double PI = global::System.Math.PI;
        public const double E = global::System.Math.E;
        public static int abs(int a) => a < 0 ? -a : a;
        public static long abs(long a) => a < 0 ? -a : a;
        public static float abs(float a) => global::System.Math.Abs(a);
        public static double abs(double a) => global::System.Math.Abs(a);
        public static int max(int a, int b) => global::System.Math.Max(a, b);
        public static long max(long a, long b) => global::System.Math.Max(a, b);
        public static float max(float a, float b) => float.IsNaN(a) || float.IsNaN(b) ? float.NaN : global::System.Math.Max(a, b);
        public static double max(double a, double b) => double.IsNaN(a) || double.IsNaN(b) ? double.NaN : global::System.Math.Max(a, b);
        public static int min(int a, int b) => global::System.Math.Min(a, b);
        public static long min(long a, long b) => global::System.Math.Min(a, b);
        public static float min(float a, float b) => float.IsNaN(a) || float.IsNaN(b) ? float.NaN : global::System.Math.Min(a, b);
        public static double min(double a, double b) => double.IsNaN(a) || double.IsNaN(b) ? double.NaN : global::System.Math.Min(a, b);
        public static float signum(float f) => f > 0 ? 1f : f < 0 ? -1f : f;
        public static double signum(double d) => d > 0 ? 1.0 : d < 0 ? -1.0 : d;
        public static double sqrt(double a) => global::System.Math.Sqrt(a);
        public static double cbrt(double a) => global::System.Math.Cbrt(a);
        public static double sin(double a) => global::System.Math.Sin(a);
        public static double cos(double a) => global::System.Math.Cos(a);
        public static double tan(double a) => global::System.Math.Tan(a);
        public static double asin(double a) => global::System.Math.Asin(a);
        public static double acos(double a) => global::System.Math.Acos(a);
        public static double atan(double a) => global::System.Math.Atan(a);
        public static double atan2(double y, double x) => global::System.Math.Atan2(y, x);
        public static double floor(double a) => global::System.Math.Floor(a);
        public static double ceil(double a) => global::System.Math.Ceiling(a);
        public static double rint(double a) => global::System.Math.Round(a, MidpointRounding.ToEven);
        /// <summary>
        /// Java rounds 0.49999997f to 0, but here 0.49999997f + 0.5f rounds up to exactly 1f in
        /// float arithmetic, so the result is 1; round(double) does the same for
        /// 0.49999999999999994.
        /// </summary>
        public static int round(float a) => (int)global::System.Math.Floor(a + 0.5f);
        public static long round(double a) => (long)global::System.Math.Floor(a + 0.5);
        public static double pow(double a, double b) => global::System.Math.Pow(a, b);
        public static double exp(double a) => global::System.Math.Exp(a);
        public static double log(double a) => global::System.Math.Log(a);
        public static double log10(double a) => global::System.Math.Log10(a);
        /// <summary>
        /// x * x overflows to Infinity for inputs near 1e200, where Java's hypot avoids the
        /// intermediate overflow and returns the true result.
        /// </summary>
        public static double hypot(double x, double y) => global::System.Math.Sqrt(x * x + y * y);
        public static double toRadians(double deg) => deg / 180.0 * global::System.Math.PI;
        public static double toDegrees(double rad) => rad * 180.0 / global::System.Math.PI;
        public static float ulp(float f) => global::System.MathF.BitIncrement(global::System.Math.Abs(f)) - global::System.Math.Abs(f);
        /// <summary>
        /// For Infinity, BitIncrement stays Infinity and Infinity minus Infinity is NaN, and for
        /// MAX_VALUE the step is Infinity, where Java gives Infinity and 2^971; the float overload
        /// above behaves alike.
        /// </summary>
        public static double ulp(double d) => global::System.Math.BitIncrement(global::System.Math.Abs(d)) - global::System.Math.Abs(d);
        public static double random() => global::System.Random.Shared.NextDouble();
    }

    public abstract class Number : Object
    {
        public abstract int intValue();
        public abstract long longValue();
        public abstract float floatValue();
        public abstract double doubleValue();
    }

    /// <summary>Java's boxed number and boolean types: immutable holders compared by value.</summary>
    public sealed class Integer : Number, Comparable
    {
        public const int MAX_VALUE = int.MaxValue;
        public const int MIN_VALUE = int.MinValue;
        public static readonly Class TYPE = Class.forType(typeof(int));
        private static readonly Integer[] cache = CreateCache();
        private readonly int value;
        public Integer(int value) { this.value = value; }
        private static Integer[] CreateCache()
        {
            var c = new Integer[256];
            for (int i = 0; i < c.Length; i++) c[i] = new Integer(i - 128);
            return c;
        }
        public static Integer valueOf(int i) => i >= -128 && i <= 127 ? cache[i + 128] : new Integer(i);
        public static Integer valueOf(string s) => valueOf(parseInt(s));
        public static int parseInt(string s) => int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        /// <summary>
        /// Convert.ToInt32 takes only radix 2, 8, 10 or 16 and reads non-decimal digits as two's
        /// complement, so ("ffffffff", 16) gives -1 here where Java throws NumberFormatException;
        /// Java takes any radix from 2 to 36.
        /// </summary>
        public static int parseInt(string s, int radix) => global::System.Convert.ToInt32(s, radix);
        public static string toString(int i) => i.ToString(CultureInfo.InvariantCulture);
        public static string toHexString(int i) => i.ToString("x");
        public static string toBinaryString(int i) => Convert.ToString(i, 2);
        public static int rotateLeft(int i, int distance) => (int)global::System.Numerics.BitOperations.RotateLeft((uint)i, distance);
        public static int bitCount(int i) => global::System.Numerics.BitOperations.PopCount((uint)i);
        public static int compare(int a, int b) => a < b ? -1 : a == b ? 0 : 1;
        public static int signum(int i) => global::System.Math.Sign(i);
        public static int hashCode(int i) => i;
        public override int intValue() => value;
        public override long longValue() => value;
        public override float floatValue() => value;
        public override double doubleValue() => value;
        public int compareTo(object o) => compare(value, ((Integer)o).value);
        int IComparable.CompareTo(object o) => compareTo(o);
        public override bool equals(object obj) => obj is Integer i && i.value == value;
        public override int hashCode() => value;
        public override string toString() => toString(value);
    }

    public sealed class Long : Number, Comparable
    {
        public const long MAX_VALUE = long.MaxValue;
        public const long MIN_VALUE = long.MinValue;
        public static readonly Class TYPE = Class.forType(typeof(long));
        private readonly long value;
        public Long(long value) { this.value = value; }
        /// <summary>
        /// Always a new box; Java caches -128 to 127, so there valueOf(5) == valueOf(5) by
        /// reference, but not here. Short, Byte and Character valueOf below likewise never cache.
        /// </summary>
        public static Long valueOf(long l) => new Long(l);
        public static string toString(long l) => l.ToString(CultureInfo.InvariantCulture);
        public static string toHexString(long l) => l.ToString("x");
        public static long parseLong(string s) => long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        public static int compare(long a, long b) => a < b ? -1 : a == b ? 0 : 1;
        public static int hashCode(long l) => (int)(l ^ (long)((ulong)l >> 32));
        public override int intValue() => (int)value;
        public override long longValue() => value;
        public override float floatValue() => value;
        public override double doubleValue() => value;
        public int compareTo(object o) => compare(value, ((Long)o).value);
        int IComparable.CompareTo(object o) => compareTo(o);
        public override bool equals(object obj) => obj is Long l && l.value == value;
        public override int hashCode() => hashCode(value);
        public override string toString() => toString(value);
    }

    public sealed class Short : Number
    {
        public static readonly Class TYPE = Class.forType(typeof(short));
        private readonly short value;
        public Short(short value) { this.value = value; }
        public static Short valueOf(short s) => new Short(s);
        public override int intValue() => value;
        public override long longValue() => value;
        public override float floatValue() => value;
        public override double doubleValue() => value;
        public override bool equals(object obj) => obj is Short s && s.value == value;
        public override int hashCode() => value;
        public override string toString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Byte : Number
    {
        public static readonly Class TYPE = Class.forType(typeof(sbyte));
        private readonly sbyte value;
        public Byte(sbyte value) { this.value = value; }
        public static Byte valueOf(sbyte b) => new Byte(b);
        public override int intValue() => value;
        public override long longValue() => value;
        public override float floatValue() => value;
        public override double doubleValue() => value;
        public override bool equals(object obj) => obj is Byte b && b.value == value;
        public override int hashCode() => value;
        public override string toString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Character : Object
    {
        public static readonly Class TYPE = Class.forType(typeof(char));
        private readonly char value;
        public Character(char value) { this.value = value; }
        public static Character valueOf(char c) => new Character(c);
        public char charValue() => value;
        /// <summary>
        /// Java's isWhitespace is false for non-breaking spaces such as U+00A0, which
        /// char.IsWhiteSpace counts as white space.
        /// </summary>
        public static bool isWhitespace(char c) => char.IsWhiteSpace(c);
        public static bool isDigit(char c) => char.IsDigit(c);
        public static bool isLetter(char c) => char.IsLetter(c);
        public static bool isLetterOrDigit(char c) => char.IsLetterOrDigit(c);
        public static bool isUpperCase(char c) => char.IsUpper(c);
        public static bool isLowerCase(char c) => char.IsLower(c);
        public static char toUpperCase(char c) => char.ToUpperInvariant(c);
        public static char toLowerCase(char c) => char.ToLowerInvariant(c);
        public override bool equals(object obj) => obj is Character c && c.value == value;
        public override int hashCode() => value;
        public override string toString() => value.ToString();
    }

    public sealed class Boolean : Object, Comparable
    {
        public static readonly Boolean TRUE = new Boolean(true);
        public static readonly Boolean FALSE = new Boolean(false);
        public static readonly Class TYPE = Class.forType(typeof(bool));
        private readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public static Boolean valueOf(bool b) => b ? TRUE : FALSE;
        public static Boolean valueOf(string s) => valueOf(parseBoolean(s));
        public static bool parseBoolean(string s) => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        public static string toString(bool b) => b ? "true" : "false";
        public bool booleanValue() => value;
        public int compareTo(object o) => value == ((Boolean)o).value ? 0 : value ? 1 : -1;
        int IComparable.CompareTo(object o) => compareTo(o);
        public override bool equals(object obj) => obj is Boolean b && b.value == value;
        public override int hashCode() => value ? 1231 : 1237;
        public override string toString() => toString(value);
    }

    public sealed class Float : Number, Comparable
    {
        public const float NaN = float.NaN;
        public const float MAX_VALUE = float.MaxValue;
        public const float MIN_VALUE = float.Epsilon;
        public const float POSITIVE_INFINITY = float.PositiveInfinity;
        public const float NEGATIVE_INFINITY = float.NegativeInfinity;
        public static readonly Class TYPE = Class.forType(typeof(float));
        private readonly float value;
        public Float(float value) { this.value = value; }
        public static Float valueOf(float f) => new Float(f);
        public static Float valueOf(string s) => new Float(parseFloat(s));
        public static bool isNaN(float f) => float.IsNaN(f);
        public static bool isInfinite(float f) => float.IsInfinity(f);
        /// <summary>
        /// .NET's CompareTo ranks NaN below every number and -0.0f equal to 0.0f, while Java's
        /// compare puts NaN above POSITIVE_INFINITY and -0.0f below 0.0f; Double.compare does the
        /// same.
        /// </summary>
        public static int compare(float a, float b) => a.CompareTo(b);
        /// <summary>
        /// float.Parse here allows thousands separators, so "1,000" gives 1000, and rejects
        /// suffixes like "1.5f" and hex floats, both of which Java accepts; parseDouble works
        /// alike.
        /// </summary>
        public static float parseFloat(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        public static int floatToIntBits(float f) => float.IsNaN(f) ? 0x7fc00000 : BitConverter.SingleToInt32Bits(f);
        public static int floatToRawIntBits(float f) => BitConverter.SingleToInt32Bits(f);
        public static float intBitsToFloat(int i) => BitConverter.Int32BitsToSingle(i);
        public static int hashCode(float f) => floatToIntBits(f);
        public static string toString(float f)
        {
            if (float.IsNaN(f)) return "NaN";
            if (float.IsInfinity(f)) return f > 0 ? "Infinity" : "-Infinity";
            string s = f.ToString("R", CultureInfo.InvariantCulture);
            return s.Contains('.') || s.Contains('E') ? s : s + ".0";
        }
        public bool isNaN() => float.IsNaN(value);
        public override int intValue() => (int)value;
        public override long longValue() => (long)value;
        public override float floatValue() => value;
        public override double doubleValue() => value;
        public int compareTo(object o) => compare(value, ((Float)o).value);
        int IComparable.CompareTo(object o) => compareTo(o);
        public override bool equals(object obj) => obj is Float f && floatToIntBits(f.value) == floatToIntBits(value);
        public override int hashCode() => floatToIntBits(value);
        public override string toString() => toString(value);
    }

    public sealed class Double : Number, Comparable
    {
        public const double NaN = double.NaN;
        public const double MAX_VALUE = double.MaxValue;
        public const double MIN_VALUE = double.Epsilon;
        public const double POSITIVE_INFINITY = double.PositiveInfinity;
        public const double NEGATIVE_INFINITY = double.NegativeInfinity;
        public static readonly Class TYPE = Class.forType(typeof(double));
        private readonly double value;
        public Double(double value) { this.value = value; }
        public static Double valueOf(double d) => new Double(d);
        public static Double valueOf(string s) => new Double(parseDouble(s));
        public static bool isNaN(double d) => double.IsNaN(d);
        public static bool isInfinite(double d) => double.IsInfinity(d);
        public static int compare(double a, double b) => a.CompareTo(b);
        public static double parseDouble(string s) => double.Parse(s, CultureInfo.InvariantCulture);
        public static long doubleToLongBits(double d) => double.IsNaN(d) ? 0x7ff8000000000000L : BitConverter.DoubleToInt64Bits(d);
        public static long doubleToRawLongBits(double d) => BitConverter.DoubleToInt64Bits(d);
        public static double longBitsToDouble(long l) => BitConverter.Int64BitsToDouble(l);
        public static int hashCode(double d)
        {
            long bits = doubleToLongBits(d);
            return (int)(bits ^ (long)((ulong)bits >> 32));
        }
        /// <summary>
        /// The "R" format writes 1e7 as "10000000" (so "10000000.0") and 1e-5 as "1E-05", where
        /// Java gives "1.0E7" and "1.0E-5"; Float.toString shows the same kind of difference.
        /// </summary>
        public static string toString(double d)
        {
            if (double.IsNaN(d)) return "NaN";
            if (double.IsInfinity(d)) return d > 0 ? "Infinity" : "-Infinity";
            string s = d.ToString("R", CultureInfo.InvariantCulture);
            return s.Contains('.') || s.Contains('E') ? s : s + ".0";
        }
        public override int intValue() => (int)value;
        public override long longValue() => (long)value;
        public override float floatValue() => (float)value;
        public override double doubleValue() => value;
        public int compareTo(object o) => compare(value, ((Double)o).value);
        int IComparable.CompareTo(object o) => compareTo(o);
        public override bool equals(object obj) => obj is Double d && doubleToLongBits(d.value) == doubleToLongBits(value);
        public override int hashCode() => hashCode(value);
        public override string toString() => toString(value);
    }

    public sealed class Void : Object
    {
        public static readonly Class TYPE = Class.forType(typeof(void));
    }

    public static class System
    {
        public static readonly global::java.io.PrintStream @out = new global::java.io.PrintStream(Console.OpenStandardOutput());
        public static readonly global::java.io.PrintStream err = new global::java.io.PrintStream(Console.OpenStandardError());
        public static long currentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public static long nanoTime() => global::System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / global::System.Diagnostics.Stopwatch.Frequency);
        public static int identityHashCode(object o) => o == null ? 0 : RuntimeHelpers.GetHashCode(o);
        /// <summary>
        /// Array.Copy widens primitives, e.g. int[] into long[], where Java throws
        /// ArrayStoreException.
        /// </summary>
        public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
            => Array.Copy((Array)src, srcPos, (Array)dest, destPos, length);
        /// <summary>
        /// Reads an environment variable of that name, not a Java system property, so keys such as
        /// "line.separator" or "user.home" give null unless such a variable is set.
        /// </summary>
        public static string getProperty(string key) => Environment.GetEnvironmentVariable(key);
        public static string lineSeparator() => Environment.NewLine;
    }

    public class Thread : Object
    {
        private readonly global::System.Threading.Thread thread;
        public Thread(Runnable target) { thread = new global::System.Threading.Thread(target.run); }
        public void setDaemon(bool on) => thread.IsBackground = on;
        public void start() => thread.Start();
        public static void sleep(long millis) => global::System.Threading.Thread.Sleep((int)millis);
    }

    /// <summary>Java's Throwable over .NET's Exception; the instancehelpers take any .NET exception.</summary>
    public class Throwable : global::System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, global::System.Exception cause) : base(message, cause) { }
        public Throwable(global::System.Exception cause) : base(cause?.ToString(), cause) { }
#pragma warning disable SYSLIB0051
        protected Throwable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
#pragma warning restore SYSLIB0051
        /// <summary>
        /// With no message given, .NET's Message returns a default text naming the exception type,
        /// so getMessage is not null here as it is in Java.
        /// </summary>
        public virtual string getMessage() => Message;
        public string getLocalizedMessage() => Message;
        public global::System.Exception getCause() => InnerException;
        public void printStackTrace() => instancehelper_printStackTrace(this);
        public override string ToString() => GetType().FullName + (Message == null ? "" : ": " + Message);

        public static string instancehelper_getMessage(global::System.Exception e) => e is Throwable t ? t.getMessage() : e.Message;
        public static global::System.Exception instancehelper_getCause(global::System.Exception e) => e.InnerException;
        /// <summary>
        /// Console.Error.WriteLine calls ToString, which Throwable overrides without stack frames,
        /// so for Throwable and its subclasses only type and message are printed, unlike Java's
        /// full trace.
        /// </summary>
        public static void instancehelper_printStackTrace(global::System.Exception e) => Console.Error.WriteLine(e);
        public static void instancehelper_printStackTrace(global::System.Exception e, global::java.io.PrintStream s) => s.println(e.ToString());
        public static string instancehelper_toString(global::System.Exception e) => e.ToString();
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, global::System.Exception cause) : base(message, cause) { }
        public Exception(global::System.Exception cause) : base(cause) { }
        protected Exception(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public class Error : Throwable
    {
        public Error() { }
        public Error(string message) : base(message) { }
        public Error(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
        public RuntimeException(global::System.Exception cause) : base(cause) { }
        protected RuntimeException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
        public IllegalArgumentException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
        public IllegalStateException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException() { }
        public UnsupportedOperationException(string message) : base(message) { }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException() { }
        public IndexOutOfBoundsException(string message) : base(message) { }
    }

    public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException
    {
        public ArrayIndexOutOfBoundsException() { }
        public ArrayIndexOutOfBoundsException(string message) : base(message) { }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException() { }
        public ClassCastException(string message) : base(message) { }
    }

    public class InterruptedException : Exception
    {
        public InterruptedException() { }
        public InterruptedException(string message) : base(message) { }
    }

    public class CloneNotSupportedException : Exception
    {
        public CloneNotSupportedException() { }
        public CloneNotSupportedException(string message) : base(message) { }
    }

    public class NoSuchFieldError : Error
    {
        public NoSuchFieldError() { }
        public NoSuchFieldError(string message) : base(message) { }
    }
}

namespace java.lang.reflect
{
    public static class Array
    {
        public static int getLength(object array) => ((global::System.Array)array).Length;
        /// <summary>
        /// Elements of primitive arrays come back as boxed .NET values such as System.Int32, not as
        /// java.lang.Integer as in Java.
        /// </summary>
        public static object get(object array, int index) => ((global::System.Array)array).GetValue(index);
        public static object newInstance(global::java.lang.Class componentType, int length) => global::System.Array.CreateInstance(componentType.Type, length);
    }
}

namespace java.lang.@ref
{
    public abstract class Reference : global::java.lang.Object
    {
        public abstract object get();
        public abstract void clear();
    }

    public class WeakReference : Reference
    {
        private readonly global::System.WeakReference<object> target;
        public WeakReference(object referent) { target = new global::System.WeakReference<object>(referent); }
        public override object get() => target.TryGetTarget(out object o) ? o : null;
        public override void clear() => target.SetTarget(null);
    }
}
