using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Comparers
{
  /// <summary>
  /// Orders names as the file explorer does: letters without regard to case, and runs of digits by
  /// their value ("Project 2" before "Project 10"). Null sorts first.
  /// </summary>
  internal sealed class NaturalStringComparer : IComparer<string>
  {
    public int Compare(string x, string y)
    {
      if (ReferenceEquals(x, y)) return 0;
      if (x == null) return -1;
      if (y == null) return 1;

      int i = 0, j = 0;
      while (i < x.Length && j < y.Length)
      {
        if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
        {
          int startX = i, startY = j;
          while (i < x.Length && char.IsDigit(x[i])) i++;
          while (j < y.Length && char.IsDigit(y[j])) j++;

          // Leading zeros don't change a number's value; a longer run of significant digits is larger.
          var digitsX = x.AsSpan(startX, i - startX).TrimStart('0');
          var digitsY = y.AsSpan(startY, j - startY).TrimStart('0');
          if (digitsX.Length != digitsY.Length)
            return digitsX.Length.CompareTo(digitsY.Length);
          int byDigits = digitsX.SequenceCompareTo(digitsY);
          if (byDigits != 0)
            return byDigits;
          continue;
        }

        int byChar = string.Compare(x, i, y, j, 1, StringComparison.CurrentCultureIgnoreCase);
        if (byChar != 0)
          return byChar;
        i++;
        j++;
      }

      return (x.Length - i).CompareTo(y.Length - j);
    }
  }
}
