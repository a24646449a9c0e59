using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  /// <summary>
  /// A collection of helper methods and members related to numbers.
  /// </summary>
  internal static class NumberHelper
  {
    #region Private Members

    /// <summary>
    /// The Unicode digit ZERO characters of the supported non-Latin numeral systems.
    /// </summary>
    /// <remarks>
    /// These are:
    /// - U+FF10 FULLWIDTH DIGIT ZERO
    /// - U+0660 ARABIC-INDIC DIGIT ZERO
    /// - U+06F0 EXTENDED ARABIC-INDIC DIGIT ZERO
    /// </remarks>
    private static readonly char[] UnicodeDigitZeroCharacters = { '０', '٠', '۰' };

    /// <summary>
    /// Standard numeric format strings are single '[b]C[/b]', '[b]D[/b]', '[b]E[/b]', '[b]F[/b]', '[b]G[/b]', '[b]N[/b]', '[b]P[/b]', '[b]R[/b]' or
    /// '[b]X[/b]' characters (case insensitive) optionally followed by a series of digits.
    /// </summary>
    private const string StandardNumericFormatStringPrefixes = "cCdDeEfFgGnNpPrRxX";

    /// <summary>
    /// Removes the literal prefix and suffix text of a custom format from the text so that it can be parsed.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="format">The format.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private static string CoerceTextForParsingCustomFormatCore(string text, string format)
    {
      // Null or empty text or format returns the text unchanged.
      if ((string.IsNullOrEmpty(text) == false) && (string.IsNullOrEmpty(format) == false))
      {
        // Do not handle standard formats
        if (!NumberHelper.IsStandardFormat(format))
        {
          // To iterate over the format and determine char positions
          int? firstNumericFormatChar = null;
          // This holds the index just after the last consumed numeric character, so a numeric
          // specifier counts as part of the number only when it directly follows the previous one.
          int lastWasNumericFormatChar = -1;

          // Strings for the custom format filler text
          StringBuilder prefixFillerSB = null;
          StringBuilder postfixFillerSB = null;

          // For each char in the format
          for (int i = 0; i < format.Length; i++)
          {
            // Char
            char c = format[i];
            // Filler goes to the prefix until the first numeric specifier is seen, and to the
            // suffix after that.
            bool isEvaluatingPrefix = (firstNumericFormatChar.HasValue == false);

            switch (c)
            {
              // Digit specifier
              case '0':

              // Digit or nothing specifier
              case '#':

              // Thousands separator
              case ',':

              // Decimal point
              case '.':

              // Per mille specifier
              case '‰':

              // Percent specifier
              case '%':
                {
                  // The first numeric format char!
                  if (!firstNumericFormatChar.HasValue)
                  {
                    // Store the first numeric format char index
                    firstNumericFormatChar = i;
                  }

                  // Not directly following the previous numeric format char
                  else if (i != lastWasNumericFormatChar)
                  {
                    // Treat as filler
                    break;
                  }

                  // We're going to consume this char
                  lastWasNumericFormatChar = i + 1;

                  // End of the part just consumed
                  continue;
                }

              // Escape character
              //
              // The next char is displayed as-is
              case '\\':
                {
                  // If still evaluating prefix, get next char from format
                  if (isEvaluatingPrefix)
                  {
                    // For next chars position in loop
                    i++;

                    // Was there a next char?
                    if (i < format.Length)
                    {
                      // Lazy initialization of SB
                      if (prefixFillerSB == null)
                        prefixFillerSB = new StringBuilder();

                      // Append filler
                      prefixFillerSB.Append(format[i]);
                    }
                  }
                  else
                  {
                    // For next chars position in loop
                    i++;

                    // Was there a next char?
                    if (i < format.Length)
                    {
                      // Lazy initialization of SB
                      if (postfixFillerSB == null)
                        postfixFillerSB = new StringBuilder();

                      // Append filler
                      postfixFillerSB.Append(format[i]);
                    }
                  }

                  // End of the part just consumed
                  continue;
                }

              // Custom chars that will end up getting displayed as-is
              case '\'':
              // A quoted run is copied without its quotes; an unterminated quote runs to the end
              // of the format.
              case '"':
                {
                  // Temp variable to get hold of our start
                  int tempCharPosition = i + 1;
                  int indexOfEndSeparatorChar = format.Length;

                  for (i = tempCharPosition; i < format.Length; i++)
                  {
                    if (format[i] == c)
                    {
                      indexOfEndSeparatorChar = i;
                      break;
                    }
                  }

                  // Is the quoted text empty?
                  if (tempCharPosition >= indexOfEndSeparatorChar)
                  {
                    // An empty pair such as '' contributes no filler.
                    continue;   // We're going to ignore the pair
                  }
                  else
                  {
                    // Should be displayed as-is
                    if (firstNumericFormatChar.HasValue)
                    {
                      // Lazy initialization of SB
                      if (postfixFillerSB == null)
                        postfixFillerSB = new StringBuilder();

                      // Append filler
                      // Grab substring w/o separators
                      postfixFillerSB.Append(format.Substring(tempCharPosition, (indexOfEndSeparatorChar - tempCharPosition)));
                    }
                    else
                    {
                      // Lazy initialization of SB
                      if (prefixFillerSB == null)
                        prefixFillerSB = new StringBuilder();

                      // Append filler
                      // Grab substring w/o separators
                      prefixFillerSB.Append(format.Substring(tempCharPosition, (indexOfEndSeparatorChar - tempCharPosition)));
                    }

                    continue;
                  }
                }

              // Exponential
              case 'E':
              // Breaking out of the switch sends E or e down to the shared filler code below, so
              // it is removed from the text like a literal.
              case 'e':
                {
                  // Exponential is not handled, treat as filler
                  break;
                }
            }

            // A numeric specifier that is not adjacent to the run, such as the second '0' in "0 x
            // 0", also lands here as filler.
            if (firstNumericFormatChar.HasValue)
            {
              // Lazy initialization of SB
              if (postfixFillerSB == null)
                postfixFillerSB = new StringBuilder();

              // Append filler
              postfixFillerSB.Append(c);
            }
            else
            {
              // Lazy initialization of SB
              if (prefixFillerSB == null)
                prefixFillerSB = new StringBuilder();
            
              // Append filler
              prefixFillerSB.Append(c);
            }  
          }

          // Trim text using filler strings
          if (prefixFillerSB != null)
          {
            // Trimming the inner side lets spaces between a literal and the digits stay optional
            // in the text; for "$ 0", "$5" is stripped to "5".
            string prefixFiller = prefixFillerSB.ToString().TrimEnd();

            // Matching ignores case, and the filler is removed only when the text actually starts
            // with it; otherwise the text stays as entered.
            if (text.StartsWith(prefixFiller, StringComparison.OrdinalIgnoreCase))
              text = text.Substring(prefixFiller.Length);
          }

          if (postfixFillerSB != null)
          {
            string postfixFiller = postfixFillerSB.ToString().TrimStart();

            if (text.EndsWith(postfixFiller, StringComparison.OrdinalIgnoreCase))
              text = text.Substring(0, text.Length - postfixFiller.Length);
          }
        }
      }
      
      // Return text
      return text;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets a value converted to a <see cref="string"/> in which supported non-Latin digit characters are replaced by Latin digits.
    /// </summary>
    /// <param name="text">The <see cref="string"/> to convert.</param>
    /// <returns>A <see cref="string"/>.</returns>
    public static string CoerceTextForNonLatinDigits(string text)
    {
      if (!string.IsNullOrEmpty(text))
      {
        // Going from the end lets each replacement rewrite the string without shifting the
        // positions still to be visited.
        for (int i = text.Length - 1; i >= 0; i--)
        {
          char c = text[i];
          // Digits at 255 or below are left alone, so ASCII digits pass through untouched.
          if (c > 255 && char.IsDigit(c))
          {
            foreach (char z in UnicodeDigitZeroCharacters)
            {
              // Each supported numeral system has ten digits in a row starting at its zero; for
              // example U+0663 minus U+0660 gives 3.
              if (c >= z && c <= (z + 9))
              {
                text = text.Substring(0, i) + ((int)(c - z)).ToString() + text.Substring(i + 1);
                break;
              }
            }
          }
        }
      }

      return text;
    }

    /// <summary>
    /// Coerces the value so that custom format strings can be parsed
    /// </summary>
    /// <param name="text">The <see cref="string"/> to convert.</param>
    /// <param name="format">The format.</param>
    /// <returns>A <see cref="string"/>.</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public static string[] CoerceTextForParsingCustomFormat(string text, string format)
    {
      // If parts need to be processed differently
      if (!string.IsNullOrEmpty(format))
      {
        // Skip standard formats
        if( !IsStandardFormat(format) || format.Contains(";") )
        {
          // Can't start escape on last char or before sep
          string escapedFormat = format.Replace("\\\\",  "  ").Replace("\\;",  "  ");  // To preserve position of string

          // Pieces of the custom string that need to be replaced such that parsing can take place per each part
          string positivePart = null;
          // Sections split on ';' as in .NET custom formats: positive;negative;zero.
          string negativePart = null;
          string zeroPart = null;

          // Get sep position
          int firstSeparator = escapedFormat.IndexOf(';');

          // If we have a first sep
          if (firstSeparator != -1)
          {
            // Get first part
            positivePart = format.Substring(0, firstSeparator);

            // Get sep position
            int secondSeparator = escapedFormat.IndexOf(';', (firstSeparator + 1));

            // If we have a second sep
            if (secondSeparator != -1)
            {
              // Get second part
              negativePart = format.Substring((firstSeparator + 1), (secondSeparator - firstSeparator - 1));

              // Get third part
              zeroPart = format.Substring(secondSeparator + 1);
            }
            else
            {
              // Get second part
              negativePart = format.Substring(firstSeparator + 1);
            }
          }
          else
          {
            // Get first part
            positivePart = format;
          }

          // Is the text zero?
          //
          // If so we just want to use this part of the format since parsing
          // cannot be applied properly and the result should be zero
          if (!string.IsNullOrEmpty(zeroPart))
          {
            // Text equal to the zero section, ignoring case, is reported as "0" with no negative
            // reading.
            if (string.Compare(text, zeroPart, StringComparison.OrdinalIgnoreCase) == 0)
            {
              // Rather than processing what was entered, the value is zero
              return new string[] { "0", null };
            }
          }

          // Return value to use for parsing that uses the positive format or any other part of the format
          string positiveValue = null;
          string negativeValue = null;

          // Is there a negative part we need to evaluate?
          if (!string.IsNullOrEmpty(negativePart))
          {
            negativeValue = NumberHelper.CoerceTextForParsingCustomFormatCore(text, negativePart);
          }

          // Is there a positive part we need to evaluate?
          if (!string.IsNullOrEmpty(positivePart))
          {
            positiveValue = NumberHelper.CoerceTextForParsingCustomFormatCore(text, positivePart);
          }

          // If there is no positive section, as with a format starting with ';', the raw text is
          // returned as the positive piece.
          return new string[] { (positiveValue ?? text), negativeValue };
        }
      }

      // Standard formats without ';' are returned unchanged and never yield a negative piece.
      return new string[] { text, null };
    }

    /// <summary>
    /// Returns a value indicating whether the given format string is in the standard format.
    /// </summary>
    /// <param name="format">The format string.</param>
    /// <returns><see langword="true "/>if the given format string is in the standard format; otherwise, <see langword="false"/>.</returns>
    public static bool IsStandardFormat(string format) {
      // A null or empty format is not standard, so callers treat it as custom.
      if (string.IsNullOrEmpty(format) || (NumberHelper.StandardNumericFormatStringPrefixes.IndexOf(format[0]) == -1))
        return false;

      // The letter may only be followed by precision digits
      for (int i = 1; i < format.Length; i++)
      {
        if ((format[i] < '0') || (format[i] > '9'))
          return false;
      }

      return true;
    }

    #endregion
  }
}
