using ArcGIS.Desktop.Core;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class NaturalSortComparerTests
  {
    // Two names of the same number that differ only in their count of leading zeros sort one way,
    // whichever is asked first: the one with more zeros first.
    [Fact]
    public void NamesDifferingInLeadingZerosCompareOppositeWaysRound()
    {
      using var comparer = new NaturalSortComparer<string>();

      Assert.True(comparer.Compare("Map007", "Map07") < 0);
      Assert.True(comparer.Compare("Map07", "Map007") > 0);
    }
  }
}
