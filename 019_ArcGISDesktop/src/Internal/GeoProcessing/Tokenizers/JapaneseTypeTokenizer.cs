using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Tokenizers
{
  /// <summary>
  /// Simple tokenizer for Japanese: the text is cut where the kind of script changes (kanji, hiragana,
  /// katakana, other), every kanji is a segment of its own (as in the Chinese tokenizer), and separators
  /// end a segment.
  /// </summary>
  internal static class JA
  {
    private enum kind { other, kanji, hiragana, katakana }

    private static kind kind_of(string ch)
    {
      var c = ch[0];
      if (c >= '\u3040' && c <= '\u309F')
        return kind.hiragana;
      // The long vowel mark goes with the katakana it follows.
      if (c >= '\u30A0' && c <= '\u30FF' || c >= '\u31F0' && c <= '\u31FF' || c >= '\uFF66' && c <= '\uFF9F')
        return kind.katakana;
      if (c >= '\u4E00' && c <= '\u9FFF' || c >= '\u3400' && c <= '\u4DBF' || c >= '\uF900' && c <= '\uFAFF' || char.IsSurrogate(c))
        return kind.kanji;
      return kind.other;
    }

    private static IEnumerable<string> parts(string input)
    {
      var en = StringInfo.GetTextElementEnumerator(input);
      string part = string.Empty;
      var current = kind.other;
      while (en.MoveNext())
      {
        string ch = en.GetTextElement();
        if (char.IsSeparator(ch, 0) || char.IsWhiteSpace(ch, 0) || char.IsPunctuation(ch, 0))
        {
          yield return part;
          part = string.Empty;
          continue;
        }
        var k = kind_of(ch);
        if (k == kind.kanji)
        {
          if (!string.IsNullOrEmpty(part))
            yield return part;
          part = string.Empty;
          yield return ch;
          continue;
        }
        if (k != current && !string.IsNullOrEmpty(part))
        {
          yield return part;
          part = string.Empty;
        }
        current = k;
        part += ch;
      }
      if (!string.IsNullOrEmpty(part))
        yield return part;
    }

    /// <summary>
    /// using Japanese style tokenizer for given input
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
}
