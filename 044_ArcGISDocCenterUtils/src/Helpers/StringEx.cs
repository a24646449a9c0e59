using System.Text.RegularExpressions;

namespace ArcGIS.DocCenter.Utils.Helpers;

/// <summary>
/// Extension helpers for pulling values out of text lines and splitting topic links.
/// </summary>
internal static class StringEx
{
    private static readonly string _pattern = "[\"']";
    private static readonly string _replacement = "";

    /// <summary>
    /// Splits string and trying to find value by provided key
    /// </summary>
    /// <param name="strings">String to split</param>
    /// <param name="key">key</param>
    /// <returns>String value by provided key</returns>
    internal static string GetValue(this string[] strings, string key)
    {
        string keyValue = null;
        string result = null;

        for (int i = 0; i < strings.Length; i++)
        {
            // The first line that contains the key anywhere wins, even when the key appears only
            // inside another key or a value.
            if (strings[i].Contains(key))
            {
                keyValue = strings[i];
                break;
            }
        }

        if (keyValue != null)
        {
            // Splitting on "key": with the quotes around the key means a match found unquoted
            // yields the whole line as one piece, so quotes stripped from it are returned.
            var values = keyValue.Split($"\"{key}\":", System.StringSplitOptions.RemoveEmptyEntries);
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (!string.IsNullOrEmpty(values[i].Trim()))
                    {
                        // Every single and double quote is removed, so for a line "title":
                        // "Intro", the result is Intro; a trailing comma is kept.
                        result = Regex.Replace(values[i], _pattern, _replacement).Trim();
                        break;
                    }

                }
            }
        }

        // Null when no line contains the key or nothing but whitespace follows it.
        return result;
    }

    /// <summary>
    /// Determines whether the specified value contains a '#' fragment marker.
    /// Extracts the part before the first '#' into <paramref name="id"/> and the part starting with that '#' into <paramref name="fragment"/>.
    /// </summary>
    /// <param name="value">Source string to parse.</param>
    /// <param name="id">Output part before the first '#' if parsing succeeds; otherwise empty.</param>
    /// <param name="fragment">Output part starting with the first '#' if parsing succeeds; otherwise empty.</param>
    /// <returns>
    /// True when the string contains a '#'; otherwise false.
    /// </returns>
    internal static bool TryParseFragment(this string value, out string id, out string fragment)
    {
        id = string.Empty;
        fragment = string.Empty;

        if (string.IsNullOrEmpty(value))
            return false;

        int first = value.IndexOf('#');
        if (first < 0)
            return false;

        // For "topic#anchor" the id is "topic" and the fragment is "#anchor"; a leading '#' gives
        // an empty id.
        id = value[..first];
        fragment = value[first..];

        return true;
    }
}
