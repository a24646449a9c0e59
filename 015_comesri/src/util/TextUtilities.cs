/*
 * Provides string helpers. A recursive ToString renders nulls, cycles, exceptions, weak
 * references, strings, points, arrays, dictionaries, enumerables and key-value pairs, using
 * caller-supplied open, separator and close tokens, and it threads an identity set through the
 * recursion to detect cycles. Split keeps inner empty segments and drops trailing ones, and Tokens
 * splits on runs of whitespace. The rest handle hex, byte encoding and joining.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using com.esri.nio;
using com.esri.lang;
namespace com.esri.util
{
	/// <summary>
	/// String manipulation utilities.
    /// <p>
    /// Code was written with java.lang.String semantic in mind.
	/// </summary>
	static class TextUtilities
	{
		//   Data:
		internal const int NONE = 0;
		/// <summary>
		/// Bit flags for the flags argument; QUOTE_STRINGS puts strings inside double quotes.
		/// </summary>
		internal const int QUOTE_STRINGS = 1;
		internal const int FORMAT_NUMBERS = 2;
		internal const int INDENT = 0x08;

		internal static readonly Encoding UTF8 = Encoding.UTF8;
		/// <summary>
		/// Points are formatted with this culture so the decimal separator stays a period whatever
		/// the current culture is.
		/// </summary>
		internal static readonly CultureInfo EN_US = CultureInfo.CreateSpecificCulture("en-US");
		private const string HEXTAB = "0123456789ABCDEF";

		/// <summary>
		/// Joins elements offset..offset+length-1 of an array, each formatted on its own with a
		/// fresh copy of the enclosing cycle set, so an object repeated in the array is printed
		/// again rather than shown as a cycle, while an array that contains itself is.
		/// </summary>
		internal static string ToString(string gOpen, string gSep, string gClose, object array, int flags, int offset, int length)
		{
			return ToString(gOpen, gSep, gClose, array, flags, offset, length, "", new com.esri.collections.IdentityHashSet<object>());
		}
		private static string ToString(string gOpen, string gSep, string gClose, object array, int flags, int offset, int length, string prefix, ISet<object> visited)
		{
			StringBuilder sb = new StringBuilder(gOpen);
			for (int i = 0; i < length; i++)
			{
				ISet<object> seen = new com.esri.collections.IdentityHashSet<object>();
				seen.UnionWith(visited);
				sb.Append(i == 0 ? "" : gSep).Append(ToString(gOpen, gSep, gClose, ((Array) array).GetValue(offset + i), flags, prefix, seen));
			}
			return sb.Append(gClose).ToString();
		}
		internal static string ToString(string gOpen, string gSep, string gClose, object o, int flags)
		{
			return ToString(gOpen, gSep, gClose, o, flags, "", new com.esri.collections.IdentityHashSet<object>());
		}

		/// <summary>
		/// Non-primitive values go into visited before formatting, and finding one already there
		/// means the value contains itself, giving "&lt;cycle&gt;". Primitives are not tracked.
		/// </summary>
		private static string ToString(string gOpen, string gSep, string gClose, object o, int flags, string prefix, ISet<object> visited)
		{
			if (o == null)
				return "<null>";
			if (!ClassUtilities.IsPrimitive(o.GetType()))
				if (!visited.Add(o))
					return "<cycle>";

			if (o is Exception)
				return o.ToString();

			if (o is WeakReference)
				return "Ref:" + ToString(gOpen, gSep, gClose, ((WeakReference) o).Target, flags, prefix, visited);

			if (o is string)
				return (flags & QUOTE_STRINGS) == 0 ? o.ToString() : "\"" + o + "\"";

			if (o is Point)
			{
				Point pt = (Point) o;
				return "(" + pt.X.ToString("0.00", EN_US) + "," + pt.Y.ToString("0.00", EN_US) + ")";
			}

			if (o.GetType().IsArray)
				return ToString(gOpen, gSep, gClose, o, flags, 0, ((Array) o).Length, prefix, visited);

			// Only objects that implement IDictionary<object, object> take this branch. A
			// Dictionary<string, int> holding a to 1 falls to the enumerable branch, whose
			// KeyValuePair items print as "a=1", giving "[a=1]".
			IDictionary<object, object> d = o as IDictionary<object, object>;
			if (d != null)
			{
				StringBuilder buf = new StringBuilder(gOpen);
				int i = 0;
				foreach (KeyValuePair<object, object> e in d)
				{
					// Keys are formatted with a fresh cycle set and values with the shared one.
					buf.Append((i++ == 0 ? "" : gSep) + ToString(gOpen, gSep, gClose, e.Key, flags) + "=" + ToString(gOpen, gSep, gClose, e.Value, flags, prefix, visited));
				}
				return buf.Append(gClose).ToString();
			}

			IEnumerable dorc = o as IEnumerable;
			if (dorc != null)
			{
				StringBuilder buf = new StringBuilder(gOpen);
				int i = 0;
				foreach (object eo in dorc)
				{
					buf.Append((i++ == 0 ? "" : gSep) + ToString(gOpen, gSep, gClose, eo, flags, prefix, visited));
				}
				return buf.Append(gClose).ToString();
			}

			object k;
			object v;
			if (IsKeyValuePair(o, out k, out v))
			{
				StringBuilder buf = new StringBuilder();
				buf.Append(ToString(gOpen, gSep, gClose, k, flags) + "=" + ToString(gOpen, gSep, gClose, v, flags, prefix, visited));
				return buf.ToString();
			}

			if ((flags & FORMAT_NUMBERS) != 0)
			{
				ClassUtilities.IsNumber(o);
				return o.ToString();
			}

			return o.ToString();
		}

		/// <summary>
		/// Matches any closed KeyValuePair&lt;,&gt; by its generic definition and reads Key and
		/// Value through reflection.
		/// </summary>
		private static bool IsKeyValuePair(object o, out object key, out object value)
		{
			key = null;
			value = null;
			if (o != null)
			{
				Type tr = o.GetType();
				if (tr.IsGenericType && tr.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
				{
					key = tr.GetProperty("Key").GetValue(o, null);
					value = tr.GetProperty("Value").GetValue(o, null);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses square brackets, commas and no flags, so a list of 1 and 2 prints "[1,2]".
		/// </summary>
		internal static string ToString(object o)
		{
			return ToString("[", ",", "]", o, NONE);
		}

		internal static int Count(string str, char ch)
		{
			int n = 0;
			int i = str.Length;
			while ((--i) >= 0)
			{
				if (str[i] == ch)
				{
					n++;
				}
			}
			return n;
		}

		/// <summary>
		/// A null string gives an empty array and an empty string gives one empty element. "a,,b,,"
		/// counts 4 separators, fills 5 slots ("a", "", "b", "", ""), then drops the 2 trailing
		/// empties to give ["a", "", "b"]; a leading separator keeps its empty first element.
		/// </summary>
		internal static string[] Split(string str, char splitchar)
		{
			if (str == null)
				return ClassUtilities.EMPTY_StringA;
			if (str.Length == 0)
				return new string[] { "" };

			int strLen = str.Length;
			int segs = 1 + Count(str, splitchar);
			string[] splits = new string[segs];
			segs = 0;

			int s0 = 0;
            for (int i = 0; i < strLen; i++)
			{
				if (str[i] == splitchar)
				{
                    splits[segs++] = (s0 != i) ? str.Substring(s0, (i) - s0) : "";
					s0 = (i) + 1;
				}
			}
            splits[segs] = (s0 != strLen) ? str.Substring(s0, strLen - s0) : "";

			int empty = 0;
			while (segs >= 0 && splits[segs].Length == 0)
			{
				segs--;
				empty++;
			}
			if (empty > 0)
			{
				splits = ArrayUtilities.DropLast<string>(empty, splits);
			}
			return splits;
		}

		internal static string CreateString(byte[] bytes, Encoding encoding)
		{
			return CreateString(bytes, 0, bytes.Length, encoding);
		}

		internal static string CreateString(byte[] bytes, int index, int count, Encoding encoding)
		{
			return encoding.GetString((byte[]) bytes, index, count);
		}

		/// <summary>
		/// Only the low 8 bits are used: 0x1F4 gives "F4".
		/// </summary>
		internal static string ByteToHex(int b)
		{
			return new string(new char[] { HEXTAB[(b & 0xF0) >> 4], HEXTAB[(b & 0x0F)] });
		}
		
		/// <summary>
		/// Always UTF-8, whatever the platform default is.
		/// </summary>
		internal static byte[] GetBytes(this string self)
		{
			return GetBytesForEncoding(Encoding.UTF8, self);
		}

		private static byte[] GetBytesForEncoding(Encoding encoding, string s)
		{
			byte[] b = new byte[encoding.GetByteCount(s)];
			encoding.GetBytes(s, 0, s.Length, b, 0);
			return b;
		}

		/// <summary>
		/// The array is sized (n + 1) / 2, the most tokens n characters can hold, and is then
		/// trimmed to the count found. " ab  c " gives ["ab", "c"], and an all-whitespace string
		/// gives an empty array, unlike "", which gives [""].
		/// </summary>
		internal static string[] Tokens(string str)
		{
			if (str == null)
				return ClassUtilities.EMPTY_StringA;
			if (str.Length == 0)
				return new string[] { "" };

			string[] tokens = new string[(str.Length + 1) / 2];
			int n = str.Length;
			int start = 0;
			int offs = 0;
			bool wsp = char.IsWhiteSpace(str[0]);

			for (int i = 0; i < n; i++)
			{
				if (wsp)
				{
					if (char.IsWhiteSpace(str[i]))
					{
						start++;
					}
					else
					{
						wsp = false;
					}
				}
				else if (char.IsWhiteSpace(str[i]))
				{
					tokens[offs++] = str.Substring(start, (i) - start);
					start = (i) + 1;
					wsp = true;
				}
			}
			if ((!wsp) && (start < str.Length))
			{
				tokens[offs++] = str.Substring(start);
			}
			return ArrayUtilities.CopyOf<string>(tokens, offs);
		}

        internal static string Cat(string[] strings, char catchar)
        {
            return Cat(strings, 0, strings.Length, catchar);
        }

		internal static string Cat(string[] strings, int start, char catchar)
		{
			return Cat(strings, start, strings.Length - start, catchar);
		}

		/// <summary>
		/// Joins count elements from start with catchar between them; a count of 0 returns "".
		/// </summary>
		internal static string Cat(string[] strings, int start, int count, char catchar)
		{
			string s = "";
            for (int i = start; i < start + count; i++)
            {
                s += (i == start ? "" : catchar.ToString()) + strings[i];
            }
            return s;
		}
	}
}
