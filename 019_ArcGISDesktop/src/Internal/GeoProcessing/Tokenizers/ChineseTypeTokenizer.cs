using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Tokenizers
{
  /// <summary> 
  ///  Simple tokenzier for Chinese startegy
  /// 1. Any Hanzi characters would be segemnts
  /// 2. Any other characters in UTF-8 would be segemnts
  ///
  /// This principle is not difficult if we analyse Chinese expression grammer.
  /// </summary>
  internal static class ZH
  {
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/system.globalization.stringinfo
    /// </summary>
    private static IEnumerable<string> parts(string input)
    {
      var en = StringInfo.GetTextElementEnumerator(input);

      string part = string.Empty;
      while (en.MoveNext())
      {
        string ch = en.GetTextElement();
        // Only the first char of each text element is tested, so an element counts as Latin when
        // that char is below 255; such elements build up a run, and any other element flushes the
        // run and becomes its own term.
        if (ch[0] < 255)
        {
          if (!(char.IsSeparator(ch, 0)))
          {
            part += ch;
            continue;
          }

          // Consecutive separators yield empty terms, which are dropped only when remove_empty is
          // set.
          yield return part;
          part = string.Empty;
          continue;
        }

        // Flushing before the wide element keeps input order, e.g. "ab中c" gives "ab", "中", "c".
        if (!string.IsNullOrEmpty(part))
          yield return part;
        part = string.Empty;

        yield return ch;
      }

      if (!string.IsNullOrEmpty(part))
        yield return part;
    }

    /// <summary>
    /// using Chinese style taokenizer for given input
    /// </summary>
    public static IEnumerable<string> segments(string input, bool remove_empty = true)
    {
      try
      {
        var results = parts(input);

        return remove_empty ? results.Distinct().Where(it => !string.IsNullOrEmpty(it)) : results;
      }
      catch
      {
        return new[] { input };
      }
    }
  }



  internal static class EN
  {
    private const string pattern = @"\W+";

    /// <summary>
    /// English style, simplly split by non-word characters
    /// </summary>
    public static IEnumerable<string> segments(string input, bool remove_empty = true)
    {
      try
      {
        // Leading or trailing non-word characters produce empty entries, e.g. ".a b." gives "",
        // "a", "b", "".
        var results = System.Text.RegularExpressions.Regex.Split(input, pattern);
        return remove_empty ? results.Distinct().Where(it => !string.IsNullOrEmpty(it)) : results;
      }
      catch
      {
        return new[] { input };
      }
    }
  }
}
