using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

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

    private readonly string _format;
    private readonly List<char> _letters;

    /// <summary>A helper for one lettering format (a <see cref="LetteringFormat"/> sample) without the omitted letters.</summary>
    public NumbersLettersHelper(string letteringFormat, string omitLetters)
    {
      _format = letteringFormat;
      var omitted = GetOmitCharFromString(omitLetters ?? string.Empty);
      _letters = new List<char>();
      for (char c = 'A'; c <= 'Z'; c++)
        if (!omitted.Contains(c))
          _letters.Add(c);
    }

    /// <summary>
    /// The label of a position (1 the first): A,B,C..Z,AA,AB.. for the A,B,C format; AA,AB..AZ,BA.. for AA,AB,AC
    /// (three letters after ZZ); AA,BB..ZZ,AAA,BBB.. for AA,BB,CC. Empty for a position below 1.
    /// </summary>
    public string NumberToLetter(int number)
    {
      int n = _letters.Count;
      if (number < 1 || n == 0)
        return string.Empty;
      if (_format == LetteringFormat.LetteringFormatAltGrid)
        return new string(_letters[(number - 1) % n], 2 + (number - 1) / n);
      var label = new StringBuilder();
      if (_format == LetteringFormat.LetteringFormatGrid)
      {
        int value = number - 1, width = 2, count = n * n;
        while (value >= count) { value -= count; width++; count *= n; }
        for (int i = 0; i < width; i++, value /= n)
          label.Insert(0, _letters[value % n]);
        return label.ToString();
      }
      for (int value = number; value > 0; value = (value - 1) / n)
        label.Insert(0, _letters[(value - 1) % n]);
      return label.ToString();
    }

    /// <summary>The position of a label (the inverse of <see cref="NumberToLetter"/>); 0 for a label that is not one.</summary>
    public int LetterToNumber(string label)
    {
      if (!ValidAlpha(label))
        return 0;
      int n = _letters.Count;
      if (_format == LetteringFormat.LetteringFormatAltGrid)
        return (label.Length - 2) * n + _letters.IndexOf(label[0]) + 1;
      int value = 0;
      foreach (char c in label)
        value = _format == LetteringFormat.LetteringFormatGrid ? value * n + _letters.IndexOf(c) : value * n + _letters.IndexOf(c) + 1;
      if (_format != LetteringFormat.LetteringFormatGrid)
        return value;
      for (int width = 2, count = n * n; width < label.Length; width++, count *= n)
        value += count;
      return value + 1;
    }

    /// <summary>True when the label is made of the format's letters in the format's shape.</summary>
    public bool ValidAlpha(string label)
    {
      if (string.IsNullOrEmpty(label) || label.Any(c => !_letters.Contains(c)))
        return false;
      if (_format == LetteringFormat.LetteringFormatAltGrid)
        return label.Length >= 2 && label.All(c => c == label[0]);
      return _format != LetteringFormat.LetteringFormatGrid || label.Length >= 2;
    }
  }
}
