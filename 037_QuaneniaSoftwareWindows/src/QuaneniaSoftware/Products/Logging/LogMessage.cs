using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// Provides helper methods to format various log messages.
	/// </summary>
	public static class LogMessage
	{
		// The minimum length character count at which we consider a multi-line layout.
		private const int NamedValuesWrapPoint = 100;

		internal const string NullText = "<null>";

		/// <summary>
		/// Returns a string for the specified value, quoting it and escaping special characters.
		/// </summary>
		/// <param name="value">The value to format as a value only string.</param>
		internal static string FormatValueAsString(string value)
		{
			// A value already equal to "<null>" is returned unquoted, so it renders the same as a
			// null reference.
			if (value == null || value == NullText)
				return NullText;

			// Return a C#-style string that is quoted and has special characters escaped
			return "\"" + value
				.Replace("\\", @"\\")
				.Replace("\t", @"\t")
				.Replace("\n", @"\n")
				.Replace("\r", @"\r")
				.Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// For null input, it returns null and reports Automatic as the effective style.
		/// </summary>
		internal static string CreateListOfKeyValuePairs<TKey, TValue>(ValueListStyle style, IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, out ValueListStyle effectiveStyle)
		{
			// A common pattern of use is to pass null and have this method return null
			if (keyValuePairs == null)
			{
				effectiveStyle = ValueListStyle.Automatic;
				return null;
			}

			IEnumerable<KeyValuePair<object, object>> data;

			// Determine what the effective layout style will be before we iterate
			if (style == ValueListStyle.Automatic)
			{
				// Automatic mode enumerates the source once into a list, so the length count and
				// the output use the same snapshot. The other styles enumerate lazily while
				// appending.
				int characterCount = 0;
				var list = new List<KeyValuePair<object, object>>();

				foreach (var entry in keyValuePairs)
				{
					string entryKeyAsString = CoerceAsString(entry.Key);
					string entryValueAsString = CoerceAsString(entry.Value);

					// Ensure neither the key or value would cause a null reference exception (normally they won't)
					int entryKeyCharactersCount = entryKeyAsString?.Length ?? 0;
					// Only key and value lengths are counted, not separators or quotes. For
					// example, three entries totalling 120 characters become MultiLine, while a
					// single 500-character entry stays SingleLine because more than one entry is
					// required.
					int entryValueCharactersCount = entryValueAsString?.Length ?? 0;

					// The key will be used as a property name
					characterCount += entryKeyCharactersCount + entryValueCharactersCount;

					// The key is stored already coerced to a string, and the value is stored raw
					// so that strings can be quoted later by FormatValue.
					list.Add(new KeyValuePair<object, object>(
						entryKeyAsString,

						// NOTE: Lazily format the value separately later for clarity and consistency
						entry.Value));
				}

				// If the full list of values is long, the list will be wrapped over multiple lines
				effectiveStyle = ((list.Count > 1) && (characterCount > NamedValuesWrapPoint)) ? ValueListStyle.MultiLine : ValueListStyle.SingleLine;

				data = list;
			}
			else
			{
				effectiveStyle = style;

				data = keyValuePairs.Select(kvp => new KeyValuePair<object, object>(kvp.Key, kvp.Value));
			}

			// Strings and StringBuilders are quoted and escaped. Everything else goes through
			// CoerceAsString, which doubles braces.
			string FormatValue(object value)
			{
				if (value is string valueString)
				{
					return FormatValueAsString(valueString);
				}

				if (value is StringBuilder valueStringBuilder)
				{
					return FormatValueAsString(valueStringBuilder.ToString());
				}

				return CoerceAsString(value);
			}

			var sb = new StringBuilder();

			// A local method to keep style-specific and repetitive code out of a switch case
			void AppendAsSingleLine(string delimiter, string keyValueSeparator)
			{
				foreach (var entry in data)
				{
					// Because of this check, the delimiter goes before every entry except the
					// first.
					if (sb.Length > 0)
						sb.Append(delimiter);

					// NOTE: The key should already have any string delimiters applied as needed
					sb.Append(CoerceAsString(entry.Key)).Append(keyValueSeparator).Append(FormatValue(entry.Value));
				}
			}

			// A local method to keep style-specific and repetitive code out of a switch case
			void AppendAsMultiLine(string lineIndent, string keyValueSeparator)
			{
				foreach (var entry in data)
				{
					if (sb.Length > 0)
						sb.AppendLine();

					// NOTE: The key should already have any string delimiters applied as needed
					sb.Append(lineIndent).Append(CoerceAsString(entry.Key)).Append(keyValueSeparator).Append(FormatValue(entry.Value));
				}
			}

			// SingleLine gives 'a: 1, b: "x"'. MultiLine gives one line per entry, such as '    a
			// = 1', separated by newlines with no trailing newline.
			switch (effectiveStyle)
			{
				case ValueListStyle.Automatic:
					// The automatic style is coerced above (should never happen)
					throw new InvalidOperationException("The automatic style must be coerced to another style.");

				case ValueListStyle.SingleLine:
					AppendAsSingleLine(", ", ": ");
					break;

				case ValueListStyle.MultiLine:
					AppendAsMultiLine("    ", " = ");
					break;
				default: // Throw rather than silently ignore an expanded range of enum values
					throw new NotImplementedException($"The style '{style}' has not been implemented.");
			}

			return sb.ToString();
		}

		private static string CreateMethodCallMessage(object callerInstance, string callerMemberName, IEnumerable<KeyValuePair<string, object>> argumentData)
		{
			// NOTE: We continue to create a single-line message unless the layout code has determined we have enough
			//       parameters and/or data to be reasonably readable in a multi-line layout

			string argumentList = CreateListOfKeyValuePairs<string, object>(ValueListStyle.Automatic, argumentData, out var effectiveStyle);

			// When the instance is null, there is no message to append (and there's no point in using "this.")
			string callerInstanceMessage = ((callerInstance == null) ? string.Empty : " on " + CoerceAsString(callerInstance));

			// The MultiLine result looks like 'Foo(...) on Bar', followed by one indented line per
			// argument.
			if (effectiveStyle == ValueListStyle.MultiLine)
			{
				// Arguments are listed on the lines following the method call
				return $"{callerMemberName}(...){callerInstanceMessage}{Environment.NewLine}{argumentList}";
			}
			else
			{
				// When argumentData is null, argumentList is null and interpolates as empty,
				// giving 'Foo()'.
				return $"{callerMemberName}({argumentList}){callerInstanceMessage}";
			}
		}

		/// <summary>
		/// Appends one or more named values to the specified message.
		/// </summary>
		/// <param name="message">A message to prepend any named values to.</param>
		/// <param name="args">An array of name and value pairs ordered by name first, then by value.</param>
		public static string AppendNamedValues(string message, params object[] args)
		{
			return AppendNamedValues(message, ValueListStyle.Automatic, CoerceAsKeyValuePairs(args));
		}

		/// <summary>
		/// Appends a list of <see cref="KeyValuePair{TKey, TValue}"/> instances to the specified message.
		/// </summary>
		/// <typeparam name="TKey">The type of data for the key.</typeparam>
		/// <typeparam name="TValue">The type of data for the value.</typeparam>
		/// <param name="message">A message to prepend any key value pairs to.</param>
		/// <param name="keyValuePairs">A list of key value pair instances.</param>
		public static string AppendNamedValues<TKey, TValue>(string message, IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
		{
			return AppendNamedValues(message, ValueListStyle.Automatic, keyValuePairs);
		}

		/// <summary>
		/// Appends a list of <see cref="KeyValuePair{TKey, TValue}"/> instances to the specified message.
		/// </summary>
		/// <typeparam name="TKey">The type of data for the key.</typeparam>
		/// <typeparam name="TValue">The type of data for the value.</typeparam>
		/// <param name="message">A message to prepend any key value pairs to.</param>
		/// <param name="style">The <see cref="ValueListStyle"/> to use when formatting.</param>
		/// <param name="keyValuePairs">A list of key value pair instances.</param>
		public static string AppendNamedValues<TKey, TValue>(string message, ValueListStyle style, IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
		{
			string namedValues = CreateListOfKeyValuePairs(style, keyValuePairs, out var effectiveStyle);
			// A null or whitespace-only message is dropped, and only the list is returned, which
			// is null when there are no pairs.
			if (string.IsNullOrWhiteSpace(message))
				return namedValues;

			// The SingleLine result looks like 'Saved - id: 3, name: "a"'. Any other style puts
			// the list on the following lines.
			return (effectiveStyle == ValueListStyle.SingleLine)
				? message + " - " + namedValues
				: message + Environment.NewLine + namedValues;
		}

		/// <summary>
		/// Converts an array <see cref="Object"/> instances to a list of <see cref="KeyValuePair{TKey, TValue}"/> instances.
		/// </summary>
		/// <param name="args">An array of <see cref="Object"/> instances.</param>
		/// <returns>A list of <see cref="KeyValuePair{TKey, TValue}"/> instances.</returns>
		public static IEnumerable<KeyValuePair<object, object>> CoerceAsKeyValuePairs(params object[] args)
		{
			// This is an iterator, so the null and odd-length checks run at first enumeration, not
			// when the method is called.
			if (args == null)
				yield break;

			// Even number required because we interpret uneven variable argument list as Keys + Values coupling
			if (args.Length % 2 != 0)
				throw new ArgumentException("An even number of arguments must be provided where each subsequent entry alternates from key to value (e.g., key0, value0, key1, value1)", nameof(args));

			// For example, {"x", 1, "y", null} yields (x, 1) and (y, null).
			for (var i = 0; i < args.Length - 1; i += 2)
				yield return new KeyValuePair<object, object>(args[i], args[i + 1]);
		}

		/// <summary>
		/// Returns a string for the specified value, handling special cases as necessary (such as generic values).
		/// </summary>
		/// <param name="value">The object to format as a string.</param>
		public static string CoerceAsString(object value)
		{
			// Types in namespaces starting with "QuaneniaSoftware." are shown by their short name.
			static bool IsQuaneniaType(Type type) => type.Namespace?.StartsWith("QuaneniaSoftware.") == true;

			if (value == null)
				return NullText;

			string result;
			Type type;

			// Strings are returned as they are, so their braces are not doubled, unlike ToString
			// results below.
			if (value is string valueString)
				return valueString;

			if (value is Type valueAsType)
				return (!IsQuaneniaType(valueAsType))
					? valueAsType.FullName
					: valueAsType.Name;

			result = value.ToString();

			// Escape any brace characters
			result = result.Replace("{", "{{").Replace("}", "}}");

			type = value.GetType();

			// In the case where the string is the fully-qualified name of the value (e.g., for an enum type), don't show the namespace
			if ((IsQuaneniaType(type)) && (result?.Contains(type.FullName) == true))
				result = result.Replace(type.FullName, type.Name);

			return result;
		}

		/// <summary>
		/// Formats a string with one or more placeholders.
		/// </summary>
		/// <param name="message">A message with placeholders.</param>
		/// <param name="args">The value(s) to format a message with.</param>
		public static string FormatStringWithNullTextReplacement(string message, params object[] args)
		{
			// Return the null text when there is no message
			if (message == null)
				return NullText;

			// Without arguments there is nothing to format
			if (args == null)
				return message;

			// Nulls are replaced in the caller's array, so "<null>" appears where string.Format
			// would render nothing.
			for (var i = 0; i < args.Length; i++)
				if (args[i] == null)
					args[i] = LogMessage.NullText;

			// string.Format throws FormatException when a placeholder index has no matching
			// argument or the braces are unbalanced.
			return string.Format(message, args);
		}

		/// <summary>
		/// Logs a method call (or a property set).
		/// </summary>
		/// <param name="callerInstance">The calling class instance (e.g., "this").</param>
		/// <param name="callerMemberName">The name of the calling method (e.g., "MyMethod" or "set_PropertyName"; for the latter, use nameof).</param>
		/// <param name="argumentData">An array of the named arguments that were provided to the method.</param>
		public static string MethodCall(object callerInstance, string callerMemberName, params object[] argumentData)
		{
			var data = CoerceAsKeyValuePairs(argumentData);
			// Keys are coerced to strings. An odd-length argumentData throws ArgumentException
			// only when the list is enumerated inside CreateListOfKeyValuePairs.
			return CreateMethodCallMessage(callerInstance, callerMemberName, data.Select(kvp => new KeyValuePair<string, object>(CoerceAsString(kvp.Key), kvp.Value)));
		}

		/// <summary>
		/// Logs a method call (or a property set).
		/// </summary>
		/// <param name="callerInstance">The calling class instance (e.g., "this").</param>
		/// <param name="callerMemberName">The name of the calling method (e.g., "MyMethod" or "set_PropertyName"; for the latter, use nameof).</param>
		/// <param name="argumentData">A list of <see cref="KeyValuePair{String, Object}"/> instances (names and plain old C# objects as values).</param>
		public static string MethodCall(object callerInstance, string callerMemberName, IEnumerable<KeyValuePair<string, object>> argumentData)
		{
			return CreateMethodCallMessage(callerInstance, callerMemberName, argumentData);
		}

		/// <summary>
		/// Returns a plain old string of the specified key and value pairs (i.e., a list of named values).
		/// </summary>
		/// <param name="args">An array of key and value pairs.</param>
		public static string NamedValues(params object[] args)
		{
			// A null message means only the named values are returned, without a prefix.
			return AppendNamedValues(null, ValueListStyle.Automatic, CoerceAsKeyValuePairs(args));
		}

		/// <summary>
		/// Returns a plain old string of a list of <see cref="KeyValuePair{TKey, TValue}"/> instances (i.e., a list of named values).
		/// </summary>
		/// <typeparam name="TKey">The type of data for the key.</typeparam>
		/// <typeparam name="TValue">The type of data for the value.</typeparam>
		/// <param name="keyValuePairs">An <see cref="IEnumerable{KeyValuePair{TKey, TValue}}"/> instances.</param>
		public static string NamedValues<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
		{
			return AppendNamedValues<TKey, TValue>(null, ValueListStyle.Automatic, keyValuePairs);
		}

		/// <summary>
		/// Returns a plain old string of a list of <see cref="KeyValuePair{TKey, TValue}"/> instances (i.e., a list of named values).
		/// </summary>
		/// <typeparam name="TKey">The type of data for the key.</typeparam>
		/// <typeparam name="TValue">The type of data for the value.</typeparam>
		/// <param name="style">The <see cref="ValueListStyle"/> to use when formatting.</param>
		/// <param name="keyValuePairs">An <see cref="IEnumerable{KeyValuePair{TKey, TValue}}"/> instances.</param>
		public static string NamedValues<TKey, TValue>(ValueListStyle style, IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
		{
			return AppendNamedValues<TKey, TValue>(null, style, keyValuePairs);
		}
	}
}
