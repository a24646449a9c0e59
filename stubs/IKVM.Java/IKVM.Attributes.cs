// Stand-in for the Java converter's runtime attributes and helpers (IKVM.Attributes, IKVM.Runtime,
// ikvm.*): plain attributes that only record what the converter wrote, and the few runtime helpers
// the converted code calls.
using System;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001, Private = 0x0002, Protected = 0x0004, Static = 0x0008, Final = 0x0010,
        Super = 0x0020, Synchronized = 0x0020, Volatile = 0x0040, Bridge = 0x0040, Transient = 0x0080,
        VarArgs = 0x0080, Native = 0x0100, Interface = 0x0200, Abstract = 0x0400, Strictfp = 0x0800,
        Synthetic = 0x1000, Annotation = 0x2000, Enum = 0x4000, AccessMask = Public | Private | Protected
    }

    [Flags]
    public enum HideFromJavaFlags
    {
        None = 0, Code = 1, Reflection = 2, StackWalk = 4, StackTrace = 8, Interfaces = 16, Overrides = 32, StubOnly = 64,
        All = Code | Reflection | StackWalk | StackTrace
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ModifiersAttribute : Attribute
    {
        public ModifiersAttribute(Modifiers modifiers) { Modifiers = modifiers; }
        public ModifiersAttribute(Modifiers modifiers, bool isInnerClass) { Modifiers = modifiers; IsInnerClass = isInnerClass; }
        public Modifiers Modifiers { get; }
        public bool IsInnerClass { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        /// <summary>
        /// Both constructors drop their argument here, so no line numbers are kept, whereas IKVM's
        /// attribute stores them to map stack trace positions to source lines.
        /// </summary>
        public LineNumberTableAttribute(ushort lineNumber) { }
        public LineNumberTableAttribute(byte[] table) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute
    {
        public SignatureAttribute(string signature) { Signature = signature; }
        public string Signature { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideFromJavaAttribute : Attribute
    {
        public HideFromJavaAttribute() { }
        public HideFromJavaAttribute(HideFromJavaFlags flags) { Flags = flags; }
        public HideFromJavaFlags Flags { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThrowsAttribute : Attribute
    {
        public ThrowsAttribute(params string[] classes) { Classes = classes; }
        /// <summary>
        /// This form keeps nothing, so Classes stays null, whereas IKVM's attribute keeps the given
        /// types.
        /// </summary>
        public ThrowsAttribute(params Type[] types) { }
        public string[] Classes { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InnerClassAttribute : Attribute
    {
        public InnerClassAttribute(string innerClassName, Modifiers modifiers) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(string[] interfaces) { Interfaces = interfaces; }
        public string[] Interfaces { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class EnclosingMethodAttribute : Attribute
    {
        public EnclosingMethodAttribute(string className, string methodName, string methodSignature) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class NameSigAttribute : Attribute
    {
        public NameSigAttribute(string name, string sig) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SourceFileAttribute : Attribute
    {
        public SourceFileAttribute(string file) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ConstantPoolAttribute : Attribute
    {
        public ConstantPoolAttribute(object[] constantPool) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class JavaModuleAttribute : Attribute
    {
        public JavaModuleAttribute() { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ConstantValueAttribute : Attribute
    {
        public ConstantValueAttribute(object value) { }
    }
}

namespace IKVM.Runtime
{
    public static class ByteCodeHelper
    {
        [Flags]
        public enum MapFlags { None = 0, NoRemapping = 1, Unused = 2 }

        /// <summary>Java's float-to-int: NaN gives 0, out-of-range values saturate.</summary>
        public static int f2i(float f) => float.IsNaN(f) ? 0 : f >= int.MaxValue ? int.MaxValue : f <= int.MinValue ? int.MinValue : (int)f;
        public static int d2i(double d) => double.IsNaN(d) ? 0 : d >= int.MaxValue ? int.MaxValue : d <= int.MinValue ? int.MinValue : (int)d;
        public static long f2l(float f) => d2l(f);
        public static long d2l(double d) => double.IsNaN(d) ? 0 : d >= long.MaxValue ? long.MaxValue : d <= long.MinValue ? long.MinValue : (long)d;

        /// <summary>
        /// Bad ranges, nulls and mismatched element types throw the .NET exceptions of Array.Copy
        /// here, not Java's IndexOutOfBoundsException, NullPointerException or ArrayStoreException.
        /// </summary>
        public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
            => Array.Copy((Array)src, srcPos, (Array)dest, destPos, length);
        public static void arraycopy_primitive_1(Array src, int srcPos, Array dest, int destPos, int length) => Array.Copy(src, srcPos, dest, destPos, length);
        public static void arraycopy_primitive_2(Array src, int srcPos, Array dest, int destPos, int length) => Array.Copy(src, srcPos, dest, destPos, length);
        public static void arraycopy_primitive_4(Array src, int srcPos, Array dest, int destPos, int length) => Array.Copy(src, srcPos, dest, destPos, length);
        public static void arraycopy_primitive_8(Array src, int srcPos, Array dest, int destPos, int length) => Array.Copy(src, srcPos, dest, destPos, length);

        /// <summary>Hands back the caught exception as the Java type a catch clause names, or null.</summary>
        public static T MapException<T>(Exception x, MapFlags mode) where T : Exception => x as T;

        public static T DynamicCast<T>(object o) => (T)o;
    }
}

namespace ikvm.@internal
{
    /// <summary>The class object of a type named in code (T.class).</summary>
    public static class ClassLiteral<T>
    {
        public static global::java.lang.Class Value => global::java.lang.Class.forType(typeof(T));
    }
}

namespace ikvm.runtime
{
    public static class Util
    {
        public static global::java.lang.Class getClassFromObject(object o) => global::java.lang.Class.forType(o.GetType());
        public static global::java.lang.Class getClassFromTypeHandle(RuntimeTypeHandle handle) => global::java.lang.Class.forType(Type.GetTypeFromHandle(handle));
    }
}

namespace ikvm.extensions
{
    public static class ExtensionMethods
    {
        public static global::java.lang.Class getClass(this object o) => global::java.lang.Class.forType(o.GetType());
        public static string getMessage(this Exception e) => global::java.lang.Throwable.instancehelper_getMessage(e);
        public static void printStackTrace(this Exception e) => global::java.lang.Throwable.instancehelper_printStackTrace(e);
    }
}

namespace ikvm.@internal
{
    /// <summary>Base of the attribute classes the converter makes from Java annotations: holds the annotation's values by name.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public abstract class AnnotationAttributeBase : Attribute
    {
        private readonly global::java.lang.Class type;
        private readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
        protected AnnotationAttributeBase(global::java.lang.Class annotationType) { type = annotationType; }
        protected void setDefinition(object[] array)
        {
            // The converter's definition array is a type tag followed by name/value pairs.
            for (int i = 1; i + 1 < array.Length; i += 2) values[(string)array[i]] = array[i + 1];
        }
        protected object getValue(string name) => values.TryGetValue(name, out object v) ? v : null;
        protected void setValue(string name, object value) => values[name] = value;
        protected double getDoubleValue(string name) => Convert.ToDouble(getValue(name) ?? 0.0);
        protected int getIntValue(string name) => Convert.ToInt32(getValue(name) ?? 0);
        protected void setDoubleValue(string name, double value) => values[name] = value;
        protected void setIntValue(string name, int value) => values[name] = value;
        public global::java.lang.Class annotationType() => type;
    }

    /// <summary>Identifies a caller to the runtime; the converter gives each class one.</summary>
    public abstract class CallerID
    {
        protected CallerID() { }
    }
}

namespace java.lang
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SafeVarargsAttribute : Attribute
    {
        public SafeVarargsAttribute(object[] definition) { }
    }
}
