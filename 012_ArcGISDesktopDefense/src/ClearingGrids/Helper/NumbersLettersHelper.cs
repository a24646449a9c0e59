using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper
{
  /// <summary>Numbering and lettering of grid cells: the letters the options omit.</summary>
  internal partial class NumbersLettersHelper
  {
    /// <summary>
    /// The letters of an omit-letters option (letters A-Z, optionally separated by commas or spaces); throws when it
    /// holds anything else. With <paramref name="distinct"/> each letter is given once.
    /// </summary>
    public static List<char> GetOmitCharFromString(string omitLetters, bool distinct = true)
    {
      var letters = new List<char>();
      foreach (char c in omitLetters)
      {
        if (c == ',' || char.IsWhiteSpace(c))
          continue;
        if (c < 'A' || c > 'Z')
          throw new ArgumentException($"'{c}' is not a letter to omit.", nameof(omitLetters));
        if (!distinct || !letters.Contains(c))
          letters.Add(c);
      }
      return letters;
    }
  }
}
