using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Globalization; // validation comparisons
using System.Runtime.Versioning;
using System.IO; //Path separators used
using System.Text.RegularExpressions; //cleanup delimited text

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  #region UI concerns common to both MANAGED-CLR and WB- layers

  #region CounterViewModel

  /// <summary>
  /// View model for a sequential count ready-to-bind with any model type <typeparamref name="T"/>
  /// <para/>
  /// (When the Model is Null the view model is also presumed to be unbound)
  /// </summary>
  [SupportedOSPlatform("windows")]

  public sealed class CounterViewModel<T> : ArcGIS.Desktop.Framework.Contracts.ViewModelBase where T : class
  {
    /// <summary>
    /// A lower bound above the upper bound is lowered to it, so LowerBound never exceeds UpperBound
    /// after construction.
    /// </summary>
    public CounterViewModel(T model, int lowerBound, int upperBound) : base()
    {
      Model = model;

      if (lowerBound > upperBound)
        lowerBound = upperBound; // ceil to floor

      // Fields are written directly, so construction raises no change notifications. Count starts
      // at the lower bound.
      _count = lowerBound;
      _lowerBound = lowerBound;
      _upperBound = upperBound;
    }

    // overloads
    public CounterViewModel(T model, int lowerBound, int upperBound, int count) : this(model, lowerBound, upperBound)
    {
      // adjust to lowerBound, upperBound
      if (count < LowerBound)
        count = LowerBound;
      else if (count > UpperBound)
        count = UpperBound;
      // Count was already clamped into the bounds above; the field write raises no notification.
      _count = count;
    }

    #region Repackage Model as T

    public T ModelT
    {
      // "as" yields null rather than throwing when Model is not a T.
      get { return Model as T; }
    }

    #endregion Repackage Model as T

    public int OffsetFromMin
    {
      get
      {
        return Count - LowerBound;
      }
      set
      {
        // The Count setter clamps the sum. Example: bounds 5..10 and offset 7 give 12, stored as
        // 10, so the offset reads back 5. In an unchecked context a sum past int.MaxValue wraps
        // negative and is clamped to LowerBound.
        Count = value + LowerBound;
      }
    }

    public int MaxOffsetFromMin
    {
      get
      {
        return UpperBound - LowerBound;
      }
      set
      {
        // This setter does not move Count into the new range; SetBounds does.
        UpperBound = value + LowerBound;
      }
    }

    #region PropertyChanged (INPC)

    private int _count;
    public int Count
    {
      get { return _count; }
      set
      {
        // ADJUST TO UPPER/LOWER BOUNDS
        if (value < LowerBound)
          value = LowerBound;
        else if (value > UpperBound)
          value = UpperBound;

        if (SetProperty(ref _count, value)) // implies NotifyPropertyChanged("Count");
        {
          // NOTE: virtual synthesized properties need to "borrow" these notifications based on their definitions
          this.NotifyPropertyChanged("OffsetFromMin");
          this.NotifyPropertyChanged("MaxOffsetFromMin");
        }
      }
    }
    #endregion PropertyChanged (INPC)

    #region PropertyChanged (INPC)

    private int _lowerBound;
    public int LowerBound
    {
      get { return _lowerBound; }
      set
      {
        if (SetProperty(ref _lowerBound, value)) // implies NotifyPropertyChanged("LowerBound");
        {
          // NOTE: virtual synthesized properties need to "borrow" these notifications based on their definitions
          this.NotifyPropertyChanged("OffsetFromMin");
          this.NotifyPropertyChanged("MaxOffsetFromMin");
        }
      }
    }
    #endregion PropertyChanged (INPC)

    #region PropertyChanged (INPC)

    private int _upperBound;
    public int UpperBound
    {
      get { return _upperBound; }
      set
      {
        if (SetProperty(ref _upperBound, value)) // implies NotifyPropertyChanged("UpperBound");
        {
          // NOTE: virtual synthesized properties need to "borrow" these notifications based on their definitions
          this.NotifyPropertyChanged("MaxOffsetFromMin");
        }
      }
    }
    #endregion PropertyChanged (INPC)

    /// <summary>
    /// Sets new lower and upper bounds and clips the Count into them if it lies outside.
    /// </summary>
    /// <param name="lowerBound">new lower bound (clipped to the upper bound)</param>
    /// <param name="upperBound">new upper bound</param>
    internal void SetBounds(int lowerBound, int upperBound)
    {
      if (lowerBound > upperBound)
        lowerBound = upperBound; // clip floor to ceiling

      #region Set new limits - might clip

      this.LowerBound = lowerBound;
      this.UpperBound = upperBound;

      #endregion Set new limits - might clip

      #region Adjust Count if beyond these limits

      // Bounds are set first, because the Count setter clamps against the current properties.
      // Count is only moved when it lies outside, so it notifies only then.
      if (this.Count < lowerBound)
      {
        this.Count = this.LowerBound;
        return;
      }
      else if (this.Count > upperBound)
      {
        this.Count = this.UpperBound;
        return;
      }

      #endregion Adjust Count if beyond these limits
    }
  }

  #endregion CounterViewModel

  #region StringUtility

  /// <summary>
  /// General string formating/massaging statics.
  /// </summary>
  [SupportedOSPlatform("windows")]
  public static class StringUtility
  {
    #region Parenthetical or Degrees

    ///<summary>True if the string starts with ( and ends with ), also when a directional mark (LRM or RLM) stands outside the parenthesis.
    ///</summary>
    public static bool IsParenthetical(string text)
    {
      int textLen = text?.Length ?? 0;
      // If we have a null string or a string that can't even fit "(" + ")", cut out early.
      if (textLen < 2)
        return false;

      char firstChar = text.First();
      char lastChar = text.Last();

      char firstRealChar = text[1];
      char lastRealChar = text[text.Length - 2];

      bool hasSurrogatePair = textLen > 2;

      var TBD_ParentheticalWhiteSpace = new HashSet<char>(new char[]
        {
          '\u200E',
          '\u200F',
        });

      bool isStartParenOK = (
        firstChar == '('
        || (hasSurrogatePair && firstRealChar == '(' && TBD_ParentheticalWhiteSpace.Contains(firstChar))
        );

      bool isEndParenOK = (
        lastChar == ')'
        || (hasSurrogatePair && lastRealChar == ')' && TBD_ParentheticalWhiteSpace.Contains(lastChar))
        );

      return (isStartParenOK && isEndParenOK);
    }

    public static string AdornBidirectionalPunctuation(string text, bool forceRTL = false)
    {
      if (string.IsNullOrWhiteSpace(text))
        return text;

      // Early-OUT: Might be customized already
      if (text.Any(c => (c == '\u200E' || c == '\u200F'))) // 200E:LRM, 200F:RLM
        return text;

      // The mark check above makes a second call return the text unchanged, so marks are never
      // doubled. Without forceRTL, only right-to-left UI cultures get marks. Example: "(a)"
      // becomes "(" RLM "a)" RLM, which IsParenthetical still accepts.
      var ci = System.Globalization.CultureInfo.CurrentUICulture;
      if (!forceRTL && !ci.TextInfo.IsRightToLeft)
      {
        return text;
      }

      // Suffix: mark each opening parenthesis with RLM
      text = text.Replace("(", string.Format(@"({0}", '\u200F'));

      // Suffix: mark each closing parenthesis with RLM
      text = text.Replace(")", string.Format(@"){0}", '\u200F'));

      return text;
    }

    #endregion Parenthetical or Degrees

    #region PATH

    /// <summary>
    /// Anchor from the start of the given path and query all but the last given suffix parts count.
    /// <para/>
    /// i.e. Your intent is not to also query the last d path parts d>=0: pass 0 or default.
    /// </summary>
    /// <param name="fullPath">Seeds a simple query from the start of a simple relative or absolute path as is.</param>
    /// <param name="skipEndPartsCount">Does not include this many number of segments from the end of the path</param>
    public static string QueryPartialPathFromStart(string fullPath, int skipEndPartsCount = 0)
    {
      fullPath = fullPath?.Trim();
      if (string.IsNullOrWhiteSpace(fullPath))
        return string.Empty;

      char[] pathSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
      // Leading separators are cut off here and put back in front at the end, so a UNC prefix like
      // "\\" survives the split below.
      string fromRootPath = new string(
        fullPath.TakeWhile(c => pathSeparators.Contains(c)).ToArray()
        );
      if (!string.IsNullOrWhiteSpace(fromRootPath))
      {
        fullPath = new string(
          fullPath.Skip(fromRootPath.Length).ToArray()
          );
        if (string.IsNullOrWhiteSpace(fullPath))
          return string.Empty;
      }

      // Negative counts are treated as 0.
      skipEndPartsCount = Math.Max(skipEndPartsCount, 0);
      // When skipEndPartsCount is at least the number of parts, nothing is combined and the result
      // is empty, root included. Empty segments are dropped by the split, so doubled or trailing
      // separators in the input disappear.
      string q = Path.Combine(
        fullPath.Split(pathSeparators, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .SkipLast(skipEndPartsCount)
        .ToArray()
        );

      if (q.Length > 0)
      {
        char lastChar = q.Last();
        // A trailing separator is added only when parts were skipped, so the result reads as a
        // folder prefix. Example: @"\\srv\share\dir\f.txt" with 1 gives @"\\srv\share\dir\", while
        // with 0 there is no trailing separator.
        if (skipEndPartsCount > 0 && !pathSeparators.Contains(lastChar))
          q += Path.DirectorySeparatorChar;

        if (!string.IsNullOrWhiteSpace(fromRootPath))
          q = fromRootPath + q;
      }

      return q ?? string.Empty;
    }

    #endregion PATH

    #region String+String+String.Split for Decoupled Templates

    /// <summary>
    /// Sanitize output as a string representing a lines of words.
    /// </summary>
    /// <param name="subjectString"></param>
    /// <returns></returns>
    public static string StripEmptyLines(string subjectString)
    {
      if (subjectString == null)
        return null;

      return Regex.Replace(subjectString, @"^\s+$[\r\n]*", "", RegexOptions.Multiline)
                  .TrimEnd();
    }

    public static int CountLines(string text)
    {
      bool endsInNewLine;
      return CountLinesEx(text, out endsInNewLine);
    }
    /// <summary>
    /// Counts the lines of the text: each line break, plus the last line if it doesn't end in a break.
    /// </summary>
    /// <param name="text">Counts lines of raw words (in that it does not check for implication of directionality such as: mixed writing directions, etc)</param>
    /// <param name="endsInNewLine"></param>
    /// <returns></returns>
    public static int CountLinesEx(string text, out bool endsInNewLine)
    {
      // On Output: "" counts 0 lines

      string breakString = string.Format("{0}", '\n');
      endsInNewLine = false;

      int breaks = 0;
      if (!string.IsNullOrEmpty(text))
      {
        // Only '\n' counts, so "\r\n" is one break and a lone '\r' is none. Example: "a\nb" gives
        // 2, "a\n" gives 1 with endsInNewLine true, null or "" gives 0.
        breaks = text.Count(c => c.Equals('\n'));

        endsInNewLine = (text.Last() == '\n');
        if (!endsInNewLine)
          breaks++; // last line must still be counted if it doesn't end in a break
      }
      return breaks;
    }

    /// <summary>
    /// Indents each line of the text by the given number of spaces.
    /// <para/>
    /// This is a naive implementation, but can serve for modest outputs and spacing.
    /// </summary>
    public static string IndentLines(string text, uint nIndentSpaces = 2)
    {
      // Whitespace-only text returns empty rather than unchanged.
      if (string.IsNullOrWhiteSpace(text))
        return string.Empty;

      if (nIndentSpaces == 0 || nIndentSpaces > 80) //nonsense
        return text;

      string breakString = string.Format("{0}", '\n');
      string indentPrefix = string.Format("{0}", new string(' ', (int)nIndentSpaces));
      // The prefix follows every '\n', so text ending in a break gets a trailing run of spaces.
      // "\r\n" works too, since '\r' precedes '\n'. Example: "a\nb" with 2 gives "  a\n  b".
      return (indentPrefix + text.Replace(breakString, breakString + indentPrefix));
    }

    /// <summary>
    /// Remove accessKey formatting (_) from string
    /// </summary>
    /// <param name="strWithAccessKey"></param>
    /// <returns></returns>
    public static string StripAccessKey(string strWithAccessKey)
    {
      if (strWithAccessKey == null)
        return null;

      // Only the first underscore is removed, so an escaped "__" becomes a single literal "_".
      // Example: "_Open" gives "Open", "a_b_c" gives "ab_c".
      int accessPos = strWithAccessKey.IndexOf('_');
      if (accessPos < 0)
        return strWithAccessKey;
      string line1 = strWithAccessKey.Substring(0, accessPos); // 0..accessPos-1
      string line2 = strWithAccessKey.Substring(accessPos + 1, strWithAccessKey.Length - (accessPos + 1)); // accessPos+1 .. {n-1} (chars until end)
      return line1 + line2;
    }

    /// <summary>
    /// Preserve underscores (Stripped by Access key.) from string
    /// </summary>
    /// <param name="strWithUnderscore"></param>
    /// <returns></returns>
    public static string PreserveUnderscores(string strWithUnderscore)
    {
      if (strWithUnderscore == null)
        return null;
      // A doubled underscore shows as one literal underscore in WPF access text instead of marking
      // an access key.
      return strWithUnderscore.Replace("_", "__");
    }

    /// <summary>
    /// Aligns "header:item" lines so that the items start in the same column.
    /// </summary>
    /// <param name="strWithHeaderItemPairLines"></param>
    /// <returns></returns>
    public static string AlignHeaderItemLines(string strWithHeaderItemPairLines)
    {
      if (string.IsNullOrEmpty(strWithHeaderItemPairLines))
        return string.Empty;

      string[] lines = strWithHeaderItemPairLines.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);  // param : "header:item"

      int maxChars = 0;
      List<(string, string)> items = new List<(string, string)>();
      foreach (var line in lines)
      {
        var matched = line.Split(':');
        // Lines without exactly one ':' are dropped, including items holding times or paths.
        if (matched.Length != 2)
          continue;

        string header = matched.First().Trim();
        string item = matched.Last().Trim();
        var headerItem = (header, item);
        items.Add(headerItem);
        maxChars = Math.Max(header.Length, maxChars);
      }
      // If every header is empty, the result is empty even when items exist.
      if (maxChars <= 0)
        return string.Empty;

      // The width fits the longest header, its colon and one space, so the Substring never cuts.
      // Example: headers "Name" and "ID" give width 6, "Name: x" and "ID:   y".
      maxChars += 2; // add padding

      var sb = new StringBuilder();
      foreach (var pair in items)
      {
        string header = pair.Item1;
        string item = pair.Item2;

        string part = header + ":";
        part = part.PadRight(maxChars).Substring(0, maxChars);
        part += item;
        sb.AppendLine(part);
      }
      return sb.ToString().Trim();
    }

    #endregion String+String+String.Split for Decoupled Templates


    #region GENERIC ENCODINGS

    /// <summary>
    /// Notification name for an added or removed collection change.
    /// </summary>
    /// <param name="added"></param>
    /// <returns></returns>
    public static string CollectionChangedNotifyName(bool added)
    {
      char addOrRemove = (added) ? '+' : '-';
      string eventName = $"{addOrRemove}CollectionChanged";
      return eventName;
    }

    /// <summary>
    /// Order is invariant, current, then UI culture, and entries may repeat when the cultures
    /// coincide.
    /// </summary>
    public static CultureInfo[] GetLocalizeNameMatchCultures()
    {
      // Invariant proxies the parsed-value to allow a static (non-localized) name
      CultureInfo SuggestedValueInvariant = CultureInfo.InvariantCulture;

      CultureInfo SuggestedValueCurrent = CultureInfo.CurrentCulture;
      CultureInfo SuggestedValueUI = CultureInfo.CurrentUICulture;

      return new CultureInfo[] { SuggestedValueInvariant, SuggestedValueCurrent, SuggestedValueUI };
    }

    /// <summary>
    /// The set ignores case, so cultures giving the same name add it once, leaving one to three
    /// names.
    /// </summary>
    public static HashSet<string> GetDayOfWeekNameMatchParts(DayOfWeek dow, bool isAbbreviated = false)
    {
      // invariant is sufficient but localized is commonly associated with this enum's values
      var dowNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      foreach (var c in GetLocalizeNameMatchCultures())
      {
        var dtf = c?.DateTimeFormat;
        if (dtf != null)
        {
          dowNames.Add(
            (isAbbreviated) ? dtf.GetAbbreviatedDayName(dow) : dtf.GetDayName(dow)
            );
        }
      }
      return (dowNames);
    }

    /// <summary>
    /// Matches only as a case-insensitive prefix or suffix, never in the middle: "Mon" and "day"
    /// match "Monday", "nda" does not. Neither value is trimmed.
    /// </summary>
    public static bool IsNamePartMatch(string namePart, string compareName)
    {
      // An empty/whitespace value for either is considered not-equal.
      if (string.IsNullOrWhiteSpace(namePart))
        return false;

      if (string.IsNullOrWhiteSpace(compareName))
        return false;

      // Substring parts include left
      if (compareName.StartsWith(namePart, StringComparison.OrdinalIgnoreCase))
        return true;

      // Substring parts from right (last K characters)
      if (compareName.EndsWith(namePart, StringComparison.OrdinalIgnoreCase))
        return true;

      return false;
    }

    #endregion GENERIC ENCODINGS

    #region Delimited Strings

    #region String Splitting

    /// <summary>
    /// Default list-delimiter for splitting or joining strings based on the current culture.
    /// </summary>
    /// <param name="forceSpaceAtEnd">Adds a final space-end if the delimiter does not already end in whitespace, e.g. "New; York" rather than "New;York".</param>
    /// <param name="allowWhiteSpace">When false, a list separator containing whitespace is replaced by the hard-coded "," or ";".</param>
    /// <returns></returns>
    public static string DefaultListDelimiter(bool forceSpaceAtEnd = true, bool allowWhiteSpace = true)
    {
      var ci = CultureInfo.CurrentCulture;
      string listSep = ci?.TextInfo.ListSeparator;
      string numSep = ci?.NumberFormat.NumberDecimalSeparator;

      // Disallowing whitespace also turns off the forced space, so the result never contains
      // whitespace.
      if (!allowWhiteSpace)
      {
        forceSpaceAtEnd = false;
        if (listSep != null)
        {
          if (listSep.Any(char.IsWhiteSpace))
            listSep = null; // default delimiter
        }
      }

      if (string.IsNullOrEmpty(listSep))
        listSep = ",";
      // A list separator equal to the decimal separator would split numbers. Example: with "," as
      // both, ";" is used, giving "; " when a space is forced.
      if (listSep == numSep)
      {
        if (numSep != ",")
          listSep = ",";
        else
          listSep = ";";
      }

      if (forceSpaceAtEnd && !char.IsWhiteSpace(listSep.Last()))
        return listSep += " ";

      return listSep;
    }

    /// <summary>
    /// Splits a user-formatted text string into distinct words separated by the
    /// current regional list separator (and optionally basic whitespace).
    /// </summary>
    public static string[] ParseToStrings(string delimitedText, bool includeBasicWhiteSpaceDelimiters = true)
    {
      string[] listStrings = null;
      if (!string.IsNullOrEmpty(delimitedText))
      {
        var delimiterChars = TextParseDelimiterCandidateChars(includeBasicWhiteSpaceDelimiters);

        // With whitespace delimiters included, "New York" yields two words. Distinct is
        // case-sensitive, so "a" and "A" both stay. Null or empty input gives an empty array,
        // never null.
        listStrings = delimitedText
                        .Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Where(s => !string.IsNullOrEmpty(s))
                        .Distinct()
                        .ToArray();
      }
      return listStrings ?? Array.Empty<string>();
    }

    private static readonly char[] BasicWhiteSpaceDelimiterChars = new char[] { ' ', '\0', '\t' };
    /// <summary>
    /// Combines and returns distinct delimiters: the first char of "DefaultListDelimiter()" and basic whitespace (if included)
    /// </summary>
    /// <param name="includeBasicWhiteSpaceDelimiters"></param>
    /// <returns></returns>
    private static char[] TextParseDelimiterCandidateChars(bool includeBasicWhiteSpaceDelimiters)
    {
      // Only the first char of the delimiter is used. With whitespace delimiters excluded, a
      // whitespace list separator is replaced by "," or ";", so splitting never happens on
      // whitespace.
      var delimiterChars = new List<char>()
                              {
                                DefaultListDelimiter(false, includeBasicWhiteSpaceDelimiters).First(),
                              };
      if (includeBasicWhiteSpaceDelimiters)
      {
        delimiterChars.AddRange(BasicWhiteSpaceDelimiterChars);
        return delimiterChars.Distinct().ToArray();
      }
      return delimiterChars.ToArray();
    }

    #endregion String Splitting
    #endregion Delimited Strings
  }

  #endregion StringUtility

  #endregion UI concerns common to both MANAGED-CLR and WB- layers
}
