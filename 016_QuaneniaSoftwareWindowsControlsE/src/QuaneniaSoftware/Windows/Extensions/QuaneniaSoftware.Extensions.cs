/*
 * Checks strings for a numeric character or a given substring at an offset, returning false for
 * null or empty input.
 */
using System;

namespace QuaneniaSoftware.Windows.Extensions
{
    internal static class StringExtensions
    {
        public static bool IsNumberAt(this string text, int offset)
        {
            // Char.IsNumber accepts any Unicode numeric character, not only 0 to 9.
            return !string.IsNullOrEmpty(text) && offset < text.Length && Char.IsNumber(text[offset]);
        }

        public static bool IsSubstringAt(this string text, string substring, int offset, StringComparison comparisonType)
        {
            // The length check comes before Substring, so a match running past the end returns
            // false instead of throwing; for example, "abc" with "bc" at offset 1 gives 3 <= 3.
            return !string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(substring) && (offset + (substring?.Length ?? 0)) <= text.Length && String.Compare(text.Substring(offset, substring.Length), substring, comparisonType) == 0;
        }
    }
}
