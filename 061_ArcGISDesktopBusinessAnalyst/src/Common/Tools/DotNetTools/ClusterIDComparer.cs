using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.DotNetTools
{
  /// <summary>
  /// Orders segment (cluster) IDs the way the dataset sorts its segments: as text, as numbers, or
  /// by their leading number and then by the text after it.
  /// </summary>
  internal class ClusterIDComparer : IComparer<string>
  {
    private readonly ClustersSortType _sortType;

    private ClusterIDComparer(ClustersSortType sortType)
    {
      _sortType = sortType;
    }

    public static IComparer<string> Create(ClustersSortType sortType)
    {
      return new ClusterIDComparer(sortType);
    }

    public int Compare(string x, string y)
    {
      switch (_sortType)
      {
        case ClustersSortType.Numeric:
          return CompareNumbers(ParseNumber(x), ParseNumber(y), x, y);
        case ClustersSortType.NumPlusString:
          string xNumber = new string((x ?? string.Empty).TakeWhile(char.IsDigit).ToArray());
          string yNumber = new string((y ?? string.Empty).TakeWhile(char.IsDigit).ToArray());
          int result = CompareNumbers(ParseNumber(xNumber), ParseNumber(yNumber), xNumber, yNumber);
          return result != 0 ? result : string.CompareOrdinal(x?.Substring(xNumber.Length), y?.Substring(yNumber.Length));
        default:
          return string.CompareOrdinal(x, y);
      }
    }

    private static double? ParseNumber(string text)
    {
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : null;
    }

    /// <summary>Numbers first, in their order; IDs that are no numbers after them, as text.</summary>
    private static int CompareNumbers(double? x, double? y, string xText, string yText)
    {
      if (x.HasValue && y.HasValue)
        return x.Value.CompareTo(y.Value);
      if (x.HasValue != y.HasValue)
        return x.HasValue ? -1 : 1;
      return string.CompareOrdinal(xText, yText);
    }
  }
}
