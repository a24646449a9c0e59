/*
 * Helpers for quoting and splitting argument-like text. to_literal puts backslashes before quotes
 * and un_literal removes them. check_qoutes reports whether a string needs quoting and which quote
 * kinds are involved, and quote_and_escape uses that result to choose the wrapping quote. split
 * breaks text on a separator and leaves quoted or backslash-escaped separators inside the token.
 */
using System.Collections.Generic;
using System.Linq;

namespace Geoprocessing.Controls;

static class gp_string_ext
{
    public static string to_literal(this string str)
    {
        if (string.IsNullOrEmpty(str))
            return str;
        // If a quote is not preceded by a backslash, then a backslash must be inserted
        // before it.
        System.Text.StringBuilder sb = new();
        // True only right after a backslash that is not itself escaped, so the quote that follows
        // keeps its existing escape: a"b becomes a\"b, but a\"b stays as it is.
        bool not_escaped = false;
        foreach (var ch in str)
        {
            switch (ch)
            {
                case '\"':
                    if (!not_escaped)
                        sb.Append('\\');
                    break;
                case '\'':
                    if (!not_escaped)
                        sb.Append('\\');
                    break;
            }
            sb.Append(ch);
            // A second backslash resets the flag, so \\" is treated as an escaped backslash
            // followed by a bare quote, and becomes \\\".
            not_escaped = !not_escaped && ch == '\\';
        }
        return sb.ToString();
    }
    public static string un_literal(this string str)
    {
        if (string.IsNullOrEmpty(str))
            return str;
        // The replacement does not look at what comes before the backslash, so \\' becomes \'.
        str = str.Replace(@"\'", "'");
        str = str.Replace(@"\""", "\"");
        return str;
    }

    /// <summary>
    /// When the string is not wrapped in a matching pair of quotes, it returns true if it holds a
    /// space, a semicolon or any quote, and q1 and q2 report ' and ". When it is wrapped, quotes
    /// inside the pair set both flags; otherwise only the flag for the outer kind is set, so 'ab'
    /// gives q1 only.
    /// </summary>
    public static bool check_qoutes(this string str, out bool q1, out bool q2)
    {
        q1 = false;
        q2 = false;
        if (string.IsNullOrEmpty(str))
            return false;
        char chf = str.First(), chl = str.Last();
        if (chf != '\'' && chf != '"' || chf != chl)
        {
            // Not matching pair of quotes.
            var m = str.IndexOf(' ') >= 0 || str.IndexOf(';') >= 0;
            q1 = str.IndexOf('\'') >= 0;
            q2 = str.IndexOf('"') >= 0;
            return m || q1 || q2;
        }
        else
        {
            // There are quotes, but there are also some quotes inside?
            if (str.Length > 2)
            {
                q1 = str.IndexOf('\'', 1, str.Length - 2) >= 0;
                q2 = str.IndexOf('"', 1, str.Length - 2) >= 0;
            }

            if (chf == '\'')
            {
                if (q1 || q2)
                    q1 = q2 = true;
                else
                    q1 = true;
            }
            else
            {
                if (q1 || q2)
                    q1 = q2 = true;
                else
                    q2 = true;
            }
            return q1 || q2;
        }
    }
    public static string quote_and_escape(this string str)
    {
        // A lone trailing backslash is doubled so it cannot escape the closing quote added below.
        if (is_backslash_last(str))
            str += @"\";
        if (!check_qoutes(str, out var q1, out var q2))
            return str;
        // Example: a b gets single quotes, it's gets double quotes, and text holding both kinds
        // gets double quotes plus escaping.
        if (!q1 && !q2)
            str=$"'{str}'";
        else if (q1 && q2)
            str = $"\"{str.to_literal()}\"";
        else if (q1 && !q2)
            str=$"\"{str}\"";
        else if (!q1 && q2)
            str=$"'{str}'";
        return str;
    }
	/// <summary>
	/// Any value with Length and a char indexer works here: a\ gives true, a\\ gives false.
	/// </summary>
	public static bool is_backslash_last(in dynamic x)
	{
        return (x.Length == 1 && x[x.Length - 1] == '\\')
            || (x.Length > 1 && x[x.Length - 1] == '\\'
            && x[x.Length - 2] != '\\');
	}
    public static bool is_escaped_backslash_last(this string str)
    {
        var m = str.Length;
        return m > 1 && str[m - 1] == '\\' && str[m - 2] == '\\';
    }

    public static bool trim_pair(ref string str, char left, char right)
    {
        if (string.IsNullOrEmpty(str))
            return false;
        // Needs at least two characters, and removes only one outer layer: 'x' becomes x.
        if (str.Length > 1 && str.First() == left && str.Last() == right)
        {
            str = str.Substring(1, str.Length - 2);
            return true;
        }
        return false;
    }
    public static string trim_pair_any(this string str)
    {
        // Single quotes are tried first, and double quotes only if no single pair was removed.
        if (trim_pair(ref str, '\'', '\''))
            return str;
        trim_pair(ref str, '"', '"');
        return str;
    }
    internal static IEnumerable<string> split(this string src, char separator = ' ')
    {
        if (string.IsNullOrEmpty(src))
            yield break;
        System.Text.StringBuilder sb = new(src.Length);
        bool q1 = false, q2 = false;
        bool escaped = false; // Whether current character is escaped.

        foreach (var ch in src)
        {
            switch (ch)
            {
                case '\"':
                    if (!escaped && !q1)
                        q2 = !q2;
                    break;
                case '\'':
                    if (!escaped && !q2)
                        q1 = !q1;
                    break;
                default:
                    // Quote characters stay in the token, so a 'b c' yields a and 'b c'. Adjacent
                    // separators yield empty tokens.
                    if (!q1 && !q2 && ch == separator)
                    {
                        yield return sb.ToString();
                        sb.Clear();
                        continue;
                    }
                    break;
            }
            sb.Append(ch);
            escaped = !escaped && ch == '\\';
        }
        // The last token is always returned, even when it is empty after a trailing separator.
        yield return sb.ToString();
    }
}
