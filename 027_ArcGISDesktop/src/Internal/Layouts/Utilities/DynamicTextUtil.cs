using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  static class DynamicTextUtil
  {
    /// <summary>The value of a parsed dynamic text tag's property; null when the tag lacks it.</summary>
    internal static string GetSafeValue(this Dictionary<string, string> props, string key) =>
      props != null && key != null && props.TryGetValue(key, out string value) ? value : null;

    internal static bool IsDynamicText(string text)
    {
      List<string> tokens = Parse(text);
      // Parse also returns static text, so any non-empty text gives true here, not only text with
      // tags.
      return (tokens != null && tokens.Any());
    }

    internal static bool ContainsDynamicText(string text, string type)
    {
      List<string> tokens = Parse(text);
      if (tokens == null || !tokens.Any())
        return false;

      foreach (string token in tokens)
      {
        Dictionary<string, string> props = ParseSingle(token);
        if (props != null && props.Any() &&
          props.ContainsKey("type") && string.Equals(props["type"], type, StringComparison.OrdinalIgnoreCase))
          return true;
      }
      return false;
    }

    internal static bool ReferencesMapFrame(string text, string mapFrameName)
    {
      if (string.IsNullOrEmpty(text))
        return false;
      List<string> tokens = Parse(text);
      if (tokens == null || !tokens.Any())
        return false;

      foreach (string token in tokens)
      {
        Dictionary<string, string> props = ParseSingle(token);
        if (props != null && props.Any())
        {
          // A frame is referenced either directly by a mapframe tag's name or by a table tag's
          // mapframe attribute; both comparisons ignore case.
          if (props.ContainsKey("type") && string.Equals(props["type"], "mapframe", StringComparison.OrdinalIgnoreCase) && 
            props.ContainsKey("name") && string.Equals(props["name"], mapFrameName, StringComparison.OrdinalIgnoreCase))
            return true;
          if (props.ContainsKey("type") && string.Equals(props["type"], "table", StringComparison.OrdinalIgnoreCase) &&
            props.ContainsKey("mapframe") && string.Equals(props["mapframe"], mapFrameName, StringComparison.OrdinalIgnoreCase))
            return true;
        }
      }
      return false;
    }

    internal static string GetCaption(string dynamicText)
    {
      var dict = ParseSingle(dynamicText);
      // Keys are tried in this order, so "srproperty" wins over "attribute", "property" and then
      // "type" when several are present.
      string[] testArray = new [] { "srproperty", "attribute", "property", "type" };
      foreach (string test in testArray)
      {
        if (dict.ContainsKey(test))
          return dict[test];
      }
      return Resources.Unknown;
    }

    private static int FindFirstOf(string s, string filter, int startIdx = 0)
    {
      for (int idx = startIdx; idx < s.Length; idx++)
      {
        if (0 <= filter.IndexOf(s[idx]))
          return idx;
      }
      return -1;
    }

    private static int FindFirstNotOf(string s, string filter, int startIdx = 0)
    {
      for (int idx = startIdx; idx < s.Length; idx++)
      {
        if (filter.IndexOf(s[idx]) < 0)
          return idx;
      }
      return -1;
    }

    /// <summary>
    /// Given a string that only contains a SINGLE tag, convert all name
    /// members to a lower case dictionary key. The associated string
    /// for a name is left intact
    /// eg "&lt;dyn type="mapframe" name="Map Frame 1" field="Name" /&gt;" will give
    /// {"type", "mapframe"}, {"name", "Map Frame 1"}, {"field", "Name"}
    /// </summary>
    internal static Dictionary<string, string> ParseSingle(string xml)
    {
      var dict = new Dictionary<string, string>();
      if (string.IsNullOrEmpty(xml))
        return dict;
      try
      {
        int idx = xml.IndexOf("<dyn");
        if (idx < 0)
          return dict;
        // Attribute scanning starts right after "<dyn"; any text before the first tag is ignored.
        idx += 4; //skip <dyn
        while ((0 <= idx) && (idx < xml.Length))
        {
          // find start of next name
          idx = FindFirstOf(xml, "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", idx);
          if (idx < 0)
            return dict;
          // find end of name
          int idx2 = FindFirstOf(xml, " =", idx + 1);
          if (idx2 < 0)
            return dict;
          string name = xml.Substring(idx, idx2 - idx);
          // check for valid name
          if (string.IsNullOrEmpty(name) || !char.IsLetter(name[0]))
            return dict;
          // find start of text
          bool singleQuote = false;
          int idx4 = FindFirstOf(xml, "\"", idx2 + 1);
          if (idx4 < 0)
          {
            // Double quotes are searched first across the rest of the string, so a single-quoted
            // value is only recognised when no double quote follows the name.
            idx4 = FindFirstOf(xml, "'", idx2 + 1);
            if (idx4 < 0)
              return dict;
            singleQuote = true;
          }
          // skip the quote
          idx4++;
          // find end of text
          string q = singleQuote ? "'" : "\"";
          // loop through in case its an escaped quote
          int idx5 = idx4 - 1;
          do
          {
            // A quote preceded by a backslash does not end the value, so the search keeps going
            // past it.
            idx5 = FindFirstOf(xml, q, idx5 + 1);
          } while ((0 <= idx5) && xml[idx5 - 1] == '\\');
          if (idx5 < 0)
            return dict;

          // find next name
          idx = idx5 + 1;
          // set up the pair
          name = name.ToLower();
          string text = xml.Substring(idx4, idx5 - idx4);
          // The first occurrence of a name wins; later duplicates are ignored. Names are
          // lower-cased below, so lookups must use lower-case keys, which ReadProp does.
          if (!dict.ContainsKey(name))
            dict.Add(name, text);
          }
      }
      catch (Exception)
      {
      }
      return dict;
    }

    /// <summary>
    /// Given a string, return a list of dynamic text tokens and static text
    /// in the original sequence they appear in the "text". 
    /// </summary>
    internal static List<string> Parse(string text)
    {
      var result = new List<string>();
      if (string.IsNullOrEmpty(text))
        return result;

      int idx = 0;
      do
      {
        // The search for "<dyn" is case-sensitive, so upper-case tags are returned as static text.
        int tagStart = text.IndexOf("<dyn", idx);
        if (tagStart < 0)
        {
          if (0 < text.Length - idx)
            result.Add(text.Substring(idx, (text.Length - idx)));
          break;
        }

        if (0 < tagStart - idx)
          result.Add(text.Substring(idx, (tagStart - idx)));
        // A tag ends at the first "/>" after "<dyn"; a ">" alone does not close it. When no "/>"
        // is found, the tag and all text after it are dropped.
        int tagEnd = text.IndexOf("/>", tagStart);
        if (tagEnd < 0)
          break; // we have a badly formed token so discard

        tagEnd += 2;
        result.Add(text.Substring(tagStart, (tagEnd - tagStart)));
        idx = tagEnd;
      }
      while ((0 <= idx) && (idx < text.Length));

      return result;
    }

    /// <summary>
    /// Consults the given dictionary of XML properties for the specified property key (insensitive)
    /// </summary>
    /// <param name="key">property to read</param>
    /// <returns>property value</returns>
    internal static string ReadProp(Dictionary<string, string> props, string key)
    {
      if (props == null)
        return null;
      // Keys are stored lower-cased by ParseSingle, so the lookup lower-cases the key to match.
      var lkey = key.ToLower();
      if (!props.ContainsKey(lkey))
        return null;
      return props[lkey];
    }

    internal static int ReadIntProp(Dictionary<string, string> props, string prop, int defaultValue)
    {
      var valstring = ReadProp(props, prop);
      // A missing property gives null, which TryParse rejects, so the default is returned.
      if (!int.TryParse(valstring, out int retVal))
        retVal = defaultValue;
      return retVal;
    }

    internal static bool ReadBoolProp(Dictionary<string, string> props, string prop, bool defaultValue)
    {
      var valstring = ReadProp(props, prop);
      if (!bool.TryParse(valstring, out bool retVal))
        retVal = defaultValue;
      return retVal;
    }

    internal static string EncodeXml(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return xml;
      // "&" is replaced first so the ampersands added by the later replacements are not encoded
      // twice.
      return xml.Replace("&", "&amp;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;")
                .Replace(">", "&gt;")
                .Replace("<", "&lt;");
    }

    internal static string DecodeXml(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return xml;
      // "&amp;" is decoded last so that text like "&amp;lt;" becomes "&lt;" rather than "<", the
      // reverse of EncodeXml.
      return xml.Replace("&apos;", "'")
                .Replace("&quot;", "\"")
                .Replace("&gt;", ">")
                .Replace("&lt;", "<")
                .Replace("&amp;", "&");
    }

    internal static string DecodeDynamicTags(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return xml;
      // Only the tag openings are decoded; attribute values and "&gt;" stay encoded.
      return xml.Replace("&lt;dyn", "<dyn")
                .Replace("&lt;DYN", "<DYN")
                .Replace("&lt;/dyn", "</dyn")
                .Replace("&lt;/DYN", "</DYN");
    }

    internal static string CreateExpressionToken(BasicExpressionViewModel vm, bool partial = false)
    {
      // With partial set, only the attributes are produced and the closing quote of arcade is left
      // off, so the caller supplies the rest. The title is inserted without encoding, only the
      // expression is encoded.
      string token = (partial) ? "exTitle=\"" : "<dyn type=\"expression\" exTitle=\"";
      token += vm.Title;
      token += "\" arcade=\"";
      token += EncodeXml(vm.Expression);
      if (!partial)
        token += "\"/>";
      return token;
    }

    internal static string ParseToken(string token, string prop)
    {
      if (string.IsNullOrEmpty(token))
        return null;
      var index = token.IndexOf(prop);
      if (index < 0)
        return null;
      index = token.IndexOf('"', index) + 1;
      if (index <= 0)
        return null;
      int end = -1;
      for (var idx = index; idx < token.Length; idx++)
      {
        // A quote preceded by a backslash is treated as part of the value, so an escaped quote
        // does not end it. Index starts past the opening quote, so idx - 1 is always in range.
        if (token[idx] == '"' && token[idx - 1] != '\\')
        {
          end = idx;
          break;
        }
      }
      return token.Substring(index, end - index);
    }

    internal static string UpdateToken(string token, string prop, string newValue)
    {
      if (string.IsNullOrEmpty(token))
        return null;
      var index = token.IndexOf(prop);
      if (index < 0)
        return token; //no prop
      index = token.IndexOf('"', index) + 1;
      if (index <= 0)
        return token;
      int end = -1;
      for (var idx = index; idx < token.Length; idx++)
      {
        if (token[idx] == '"' && token[idx - 1] != '\\')
        {
          end = idx;
          break;
        }
      }
      // Only the text between the quotes is replaced; the prop name, quotes and the rest of the
      // token are kept. Because IndexOf(prop) is a plain substring search, a prop name that
      // appears inside an earlier name or value is matched first.
      return (token.Substring(0, index) + newValue) + token.Substring(end, token.Length - end);
    }
  }
}
