using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Provides access to Regular Expression services.
	/// </summary>
	internal static class RegexHelper
	{
		/// <overloads>
		/// Escapes a literal input string for use in a pattern.
		/// </overloads>
		/// <summary>
		/// Escapes a literal input string for use in a pattern.
		/// </summary>
		public static string Escape(string pattern)
		{
			return RegexHelper.Escape(pattern, false);
		}

		/// <summary>
		/// Escapes a literal input string for use in a pattern.
		/// </summary>
		public static string Escape(string pattern, bool isReplacePattern)
		{
			//Check arguments
			if (string.IsNullOrEmpty(pattern))
				return pattern;

			//Replacement string
			if (isReplacePattern)
			{
				// For replacement text only backslash and '$' are escaped, and "$" is doubled to
				// "$$".
				return pattern.Replace("\\", @"\\").Replace("$", "$$");
			}

			//Pattern string
			StringBuilder result = new StringBuilder();
			string localPattern = pattern;

			for (int i = 0; i < localPattern.Length; i++) 
			{
				char ch = localPattern[i];
				if (RegexHelper.IsPatternSpecialChar(ch)) 
				{
					result.Append("\\" + ch.ToString());
				} 
				else 
				{
					result.Append(ch);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Determines whether the specified character is a special character.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ch")]
		public static bool IsPatternSpecialChar(char ch)
		{
			switch (ch) 
			{
				case '$':
				case '(': 
				case ')':
				case '*':
				case '+': 
				case '.':
				case '?':
				case '[': 
				case ']':
				case '\\':
				case '^':
				case '{':
				case '|':
				// The double quote counts as special because the mask parser reads it as the start
				// of a quoted string.
				case '"':
					return true;
					
				default:
					return false;
			}
		}

		/// <summary>
		/// Converts a wildcard mask: '?' becomes any char, '#' a digit, '*' any run, and "[...]" or
		/// "[!...]" a set. Tab and newline become a space.
		/// </summary>
		public static string WildcardToRegexPattern(string wildcard)
		{
			if (wildcard == null)
				return string.Empty;

			//Translate wildcard pattern to regular expression pattern
			StringBuilder regexPattern = new StringBuilder();

			for (int i = 0; i < wildcard.Length; i++)
			{
				char ch = wildcard[i];

				switch (ch)
				{
					case '\t':
					case '\n':
					case ' ':
						regexPattern.Append(" ");
						break;

					case '?':
						regexPattern.Append(".");
						break;

					case '#':
						regexPattern.Append(@"\d");
						break;

					case '*':
						regexPattern.Append(".*");
						break;

					case '[':
						i++;
						bool negated = (i < wildcard.Length) && (wildcard[i] == '!');
						if (negated)
							i++;
						CharClass charClass = new CharClass();
						// An unclosed '[' takes the rest of the wildcard into the set. The for
						// loop's i++ then steps past the ']'.
						for (; i < wildcard.Length; i++)
						{
							ch = wildcard[i];
							if (ch == ']')
								break;
							charClass.Add(ch);
						}
						if (negated)
							charClass.IsNegated = !charClass.IsNegated;
						regexPattern.Append(charClass.ToString());
						break;

					default:
						if (RegexHelper.IsPatternSpecialChar(ch))
							regexPattern.Append(@"\" + ch.ToString());
						else
							regexPattern.Append(ch);
						break;
				}
			}

			return regexPattern.ToString();
		}
	}
}
