/*
 * Provides text helpers that split a string on a character, count a character, render exceptions
 * and turn object graphs into text. The object renderer recurses through references, arrays,
 * Iterables and Maps using caller-chosen open, separator and close strings. It guards against
 * cycles with a set of the objects on the current recursion path, and its flags select string
 * quoting and number formatting. Whole arrays and offset slices share one element loop in
 * arrayToString. Each public rendering overload starts with a fresh visited set and an empty
 * prefix.
 */
namespace org.renleza.util
{
	using global::java.io;
	using global::java.lang;
	using global::java.lang.reflect;
	using global::java.nio.charset;
	using global::java.util;
	using global::org.renleza.collections;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class TextUtilities : global::java.lang.Object
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public static void ensureInitialized()
		{
		}
		
		[global::IKVM.Attributes.LineNumberTable(19)]
		static TextUtilities()
		{
			// Looked up once at class load; UTF-8 is a charset every Java platform must support,
			// so forName does not fail here.
			UTF8 = global::java.nio.charset.Charset.forName("UTF-8");
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(88)]
		public static string toString(object o)
		{
			// Default rendering uses square brackets, commas and no flags, so an int array holding
			// 1, 2 and 3 becomes [1,2,3].
			return toString("[", ",", "]", o, 0);
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 119, 66, 103, 109 })]
		public static string toString(global::System.Exception t)
		{
			// Prints the full stack trace into an in-memory stream, then puts the class name and
			// the message, joined by a slash, in front of it; a null message is appended as the
			// text null.
			global::java.io.ByteArrayOutputStream baos = new global::java.io.ByteArrayOutputStream();
			global::java.lang.Throwable.instancehelper_printStackTrace(t, new global::java.io.PrintStream(baos));
			return new global::java.lang.StringBuilder().append(global::java.lang.Object.instancehelper_getClass(t).getName()).append("/").append(global::java.lang.Throwable.instancehelper_getMessage(t)).append(baos.toString()).toString();
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 116, 161, 67, 106, 152, 104, 139, 136, 99, 100, 105, 108, 127, 0, 231, 61, 233, 69, 141, 100, 111, 103, 135, 102, 143 })]
		public static string[] split(string str, char splitchar)
		{
			// Null input yields the shared empty array from ClassUtilities, while an empty string
			// yields one empty element, even though empty pieces are otherwise stripped from the
			// end below.
			if (str == null)
				return org.renleza.util.ClassUtilities.EMPTY_StringA;
			if (global::java.lang.String.instancehelper_length(str) == 0)
				return new string[] { "" };
			int length = global::java.lang.String.instancehelper_length(str);
			// The capacity is one more than the number of separators, which is the most pieces the
			// loop and the tail can add.
			global::System.Collections.ArrayList result = new global::System.Collections.ArrayList(1 + org.renleza.util.TextUtilities.count(str, splitchar));
			int mark = 0;
			{
				for (int i = 0; i < length; ++i)
				{
					if (global::java.lang.String.instancehelper_charAt(str, i) == splitchar)
					{
						// Adjacent separators produce empty pieces, and mark then moves just past
						// the separator.
						result.Add(mark != i ? global::java.lang.String.instancehelper_substring(str, mark, i) : "");
						mark = i + 1;
					}
				}
			}
			// Adds the tail after the last separator; it is empty when the string ends with a
			// separator.
			result.Add(global::java.lang.String.instancehelper_substring(str, mark, length));
			// Only trailing empty pieces are dropped, so splitting a,,b,, on a comma gives a, an
			// empty piece and b, and a string made only of separators gives an empty array.
			while (result.Count > 0 && global::java.lang.String.instancehelper_length((string)result[result.Count - 1]) == 0)
			{
				result.RemoveAt(result.Count - 1);
			}
			return (string[])result.ToArray(typeof(string));
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 118, 129, 67, 99, 112, 107, 103 })]
		public static int count(string str, char ch)
		{
			int count = 0;
			// Walks from the last index down to 0, so an empty string returns 0 without entering
			// the loop.
			for (int i = global::java.lang.String.instancehelper_length(str); --i >= 0; )
			{
				if (global::java.lang.String.instancehelper_charAt(str, i) == ch)
				{
					count++;
				}
			}
			return count;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(29)]
		public static string toString(string gOpen, string gSep, string gClose, object o, int flags)
		{
			// Starts a fresh visited set and an empty prefix, so cycle tracking covers only this
			// one call's traversal.
			return toString(gOpen, gSep, gClose, o, flags, "", (global::java.util.Set)new org.renleza.collections.IdentityHashSet());
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 137, 130, 104, 104, 63, 13, 135 })]
		public static string toString(string gOpen, string gSep, string gClose, object array, int flags, int offset, int length)
		{
			// Renders length elements starting at offset; the indices go to
			// java.lang.reflect.Array.get, which throws for positions outside the array or for a
			// non-array argument.
			return arrayToString(gOpen, gSep, gClose, array, flags, offset, length, "", (global::java.util.Set)new org.renleza.collections.IdentityHashSet());
		}

		private static string arrayToString(string gOpen, string gSep, string gClose, object array, int flags, int offset, int length, string prefix, global::java.util.Set visited)
		{
			StringBuilder b = new StringBuilder(gOpen);
			{
				// The separator is written before every element except the first, so a zero-length
				// slice prints just the open and close strings, such as [].
				for (int i = 0; i < length; i++)
				{
					// Elements share the caller's cycle set.
					b.append(i != 0 ? gSep : "").append(toString(gOpen, gSep, gClose, global::java.lang.reflect.Array.get(array, 
						offset + i), flags, prefix, visited));
				}
			}
			return b.append(gClose).toString();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 134, 98, 106, 120, 103, 105, 153, 105, 127, 23, 105, 127, 23, 110, 118, 108, 104, 99, 124, 127, 29, 112, 108, 105, 105, 100, 127, 10, 127, 74, 113, 111, 127, 20 })]
		[global::IKVM.Attributes.Signature("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Object;ILjava/lang/String;Ljava/util/Set<Ljava/lang/Object;>;)Ljava/lang/String;")]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static)]
		private static string toString(string gOpen, string gSep, string gClose, object o, int flags, string prefix, global::java.util.Set visited)
		{
			// Null renders as <null> before any type checks are made.
			if (o == null)
				return "<null>";
			// Primitives and wrappers skip cycle tracking, so repeated boxed values are never
			// reported; any other object already on the current path returns <cycle>.
			if (!org.renleza.util.ClassUtilities.isPrimitiveOrWrapper(global::java.lang.Object.instancehelper_getClass(o)) && !visited.add(o))
			{
				return "<cycle>";
			}
			try
			{
			// Exceptions use the private chained-message renderer below rather than a stack trace.
			if (o is global::System.Exception e)
				return toString(e, new StringBuilder()).toString();
			// A Reference is unwrapped and its referent is rendered after a Ref: prefix, so a
			// cleared reference prints as Ref:<null>.
			if (o is global::java.lang.@ref.@Reference r)
				return new StringBuilder().append("Ref:").append(toString(gOpen, gSep, gClose, r.get(), flags, prefix, visited)).toString();
			// Strings are quoted only when QUOTE_STRINGS is set, with no escaping of inner quotes,
			// so abc prints as "abc" with flag 1 and as abc with flag 0.
			if (o is string s)
				return (flags & org.renleza.util.TextUtilities.QUOTE_STRINGS) == 0 ? s : new StringBuilder().append("\"").append(o).append("\"").toString();
			// Arrays are tested before Iterable and Map, and reflection covers primitive arrays as
			// well as object arrays.
			if (global::java.lang.Object.instancehelper_getClass(o).isArray())
				return arrayToString(gOpen, gSep, gClose, o, flags, 0, global::java.lang.reflect.Array.getLength(o), prefix, visited);
			// Any Iterable uses the caller's delimiters, and its elements share the current
			// visited set.
			if (o is global::java.lang.Iterable iterable)
			{
				StringBuilder b = new StringBuilder(gOpen);
				int index = 0;
				for (global::java.util.Iterator it      = iterable.iterator() ;      it.hasNext() ;      )
				{
					object element = it.next();
					b.append(index++ != 0 ? gSep : "").append(toString(gOpen, gSep, gClose, element, flags, prefix, visited));
				}
				return b.append(gClose).toString();
			}
			if (o is global::java.util.Map map)
			{
				StringBuilder b = new StringBuilder(gOpen);
				int index = 0;
				for (global::java.util.Iterator it      = map.entrySet().iterator() ;      it.hasNext() ;      )
				{
					global::java.util.Map.Entry   entry = (global::java.util.Map.Entry   )it.next();
					// Keys go through the public five-argument overload with a fresh visited set,
					// while values share the current set; with the default delimiters, a map from
					// a to 1 renders as [a=1].
					b.append(index++ != 0 ? gSep : "").append(toString(gOpen, gSep, gClose, entry.getKey(), flags)).append("=").append(toString(gOpen, gSep, gClose, entry.getValue(), 
						flags, prefix, visited));
				}
				return b.append(gClose).toString();
			}
			// Numbers that isIntegral accepts print through Long.toString, and the rest widen to
			// double first, so a non-integral Float 0.1f would print as 0.10000000149011612.
			if ((flags & org.renleza.util.TextUtilities.FORMAT_NUMBERS) != 0)
			{
				if (o is global::java.lang.Number n)
					return !org.renleza.util.ClassUtilities.isIntegral(global::java.lang.Object.instancehelper_getClass(o)) ? global::java.lang.Double.toString(n.doubleValue()) : global::java.lang.Long.toString(n.longValue());
			}
			// The fallback is the object's own toString, which is also used for numbers when
			// FORMAT_NUMBERS is clear.
			return global::java.lang.Object.instancehelper_toString(o);
			}
			finally
			{
				// Removing the object on every exit keeps the set limited to the current path, so
				// an object reached twice through siblings prints both times; the <cycle> return
				// comes before the try and leaves the ancestor's entry in place.
				visited.remove(o);
			}
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 126, 66, 105, 110, 146, 109, 114, 108, 113, 115, 123, 234, 60, 234, 70, 150, 105, 109, 105, 106, 159, 5 })]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static)]
		private static StringBuilder toString(global::System.Exception t, StringBuilder result)
		{
			if (global::java.lang.Throwable.instancehelper_getMessage(t) != null)
			{
				result.append(global::java.lang.Throwable.instancehelper_getMessage(t));
				result.append(" (");
			}
			else
			{
				// Without a message, the class name is written with its package removed and split
				// into words.
				string msg = global::java.lang.Object.instancehelper_getClass(t).getName();
				// This keeps the text after the last '.' only; 46 is the character code of '.'.
				msg = global::java.lang.String.instancehelper_substring(msg, global::java.lang.String.instancehelper_lastIndexOf(msg, 46) + 1);
				// Copies every character except the last, adding a space where a lowercase letter
				// is followed by an uppercase letter or a digit; IllegalStateException becomes
				// Illegal State Exception and Base64Error becomes Base 64Error.
				for (int i = 1; i < global::java.lang.String.instancehelper_length(msg); i++)
				{
					result.append(global::java.lang.String.instancehelper_charAt(msg, i - 1));
					if (global::java.lang.Character.isLowerCase(global::java.lang.String.instancehelper_charAt(msg, i - 1))) if (global::java.lang.Character.isUpperCase(global::java.lang.String.instancehelper_charAt(msg, i)) || global::java.lang.Character.isDigit(global::java.lang.String.instancehelper_charAt(msg, 
						i)))
					{
						result.append(' ');
					}
				}
				// The loop stops before the last character, so that character is appended here.
				result.append(global::java.lang.String.instancehelper_charAt(msg, global::java.lang.String.instancehelper_length(msg) - 1));
			}
			if (global::java.lang.Throwable.instancehelper_getMessage(t) != null)
			{
				result.append(")");
			}
			// Causes are appended after a slash by recursing into the same builder down the whole
			// chain, so a message-less IOException caused by a message-less EOFException gives
			// IOException/EOFException.
			if (global::java.lang.Throwable.instancehelper_getCause(t) != null)
			{
				result.append('/');
				toString(global::java.lang.Throwable.instancehelper_getCause(t), result);
			}
			return result;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(14)]
		public TextUtilities()
		{
		}
		
		/// <summary>
		/// The flag values are bits that are combined with OR and tested with AND, so 3 sets both
		/// QUOTE_STRINGS and FORMAT_NUMBERS.
		/// </summary>
		public const int NONE = 0;
		
		public const int QUOTE_STRINGS = 1;
		
		public const int FORMAT_NUMBERS = 2;
		
		public const int INDENT = 8;
		
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final)]
		public static global::java.nio.charset.Charset UTF8;
	}
}
