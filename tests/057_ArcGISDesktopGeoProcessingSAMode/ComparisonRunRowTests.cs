/*
 * Checks how GroupedComparisonParameters finds the run row of the chosen statistic.
 * RunStatisticRows maps a group name to its rows, and the lookup reports the matching row and an
 * index through out parameters. The selected item carries only a StatisticName, so the rows are
 * matched on that name.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class ComparisonRunRowTests
  {
    // Job: the comparison's charts find the chosen statistic's run (in whichever group holds it) and the output it shows.
    [Fact]
    public void SelectedStatistic_FindsItsRunRowAndActiveOutput()
    {
      var gcp = new GroupedComparisonParameters();
      var similar = new GroupedComparisonParameters.RunStatisticRow { StatisticName = "Similar", StatisticKey = "KEY_SIMILAR_BET_MODELS", ActiveIndex = 1 };
      gcp.RunStatisticRows["Compare"] = new List<GroupedComparisonParameters.RunStatisticRow>
      {
        new GroupedComparisonParameters.RunStatisticRow { StatisticName = "Difference", ActiveIndex = 0 }, similar
      };
      gcp.SelectedStatistic = new GroupedComparisonParameters.CompareStatisticItem { StatisticName = "Similar" };

      gcp.GetSelectedRunStatisticRowAndIndex(out var row, out int index);
      Assert.Same(similar, row);
      // The expected 1 is both the row's place in its list and its ActiveIndex, so this check does
      // not tell the two apart.
      Assert.Equal(1, index);

      gcp.SelectedStatistic = null;
      // With no selection, the lookup gives a null row and -1.
      gcp.GetSelectedRunStatisticRowAndIndex(out row, out index);
      Assert.Null(row);
      Assert.Equal(-1, index);
    }
  }
}
