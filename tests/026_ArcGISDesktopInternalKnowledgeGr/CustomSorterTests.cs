/*
 * Sorts numeric rows with CustomSorter by Value, checking that two positive infinities compare
 * equal in both orders and land after the finite numbers.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class CustomSorterTests
  {
    [Fact]
    public void TwoInfinityRowsCompareEqualAndSortAfterTheNumbers()
    {
      var sorter = new CustomSorter { SortMemberPath = "Value" };
      var first = new NumericItemInfoModel { Value = double.PositiveInfinity, DisplayText = "∞" };
      var second = new NumericItemInfoModel { Value = double.PositiveInfinity, DisplayText = "∞" };
      var rows = new List<NumericItemInfoModel> { first, new NumericItemInfoModel { Value = 3, DisplayText = "3" }, second };

      // Compare is passed as the comparison delegate, so List.Sort sees the sorter's own ordering.
      rows.Sort(sorter.Compare);

      Assert.Equal(0, sorter.Compare(first, second));
      Assert.Equal(0, sorter.Compare(second, first));
      Assert.Equal(new[] { "3", "∞", "∞" }, rows.Select(row => row.DisplayText));
    }
  }
}
