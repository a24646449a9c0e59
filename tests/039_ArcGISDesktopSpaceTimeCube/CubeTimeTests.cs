/*
 * Checks how cube metadata turns into map time and restored view-model state. GenerateTheme.Range
 * picks the time range a cube layer shows, and CubeViewModel, built from a metadata dictionary,
 * restores its variable, grid type and time settings. Two tests switch the current culture and put
 * it back in finally, so later tests don't run under German number formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube;
using Xunit;

namespace Tests.SpaceTimeCube
{
  // The map time that a cube layer shows, read from the cube's metadata, and the ribbon state a cached cube view model
  // restores from the metadata that the project saved with its layer.
  public class CubeTimeTests
  {
    [Fact]
    public void CubeTimeIsItsWholeExtentOrItsLastStep()
    {
      // With the first flag false, the range is the whole extent, 2020-01-01 to 2020-12-31, and
      // the 2020-12-01 step start is not used.
      TimeRange whole = GenerateTheme.Range(false, "2020-01-01", "2020-12-31", "2020-12-01", true);
      Assert.Equal(new DateTime(2020, 1, 1), whole.Start);
      Assert.Equal(new DateTime(2020, 12, 31), whole.End);

      // With the first flag true and the last flag true, the range is the last step, from the step
      // start 2020-12-01 to the cube end 2020-12-31.
      TimeRange endAligned = GenerateTheme.Range(true, "2020-01-01", "2020-12-31", "2020-12-01", true);
      Assert.Equal(new DateTime(2020, 12, 1), endAligned.Start);
      Assert.Equal(new DateTime(2020, 12, 31), endAligned.End);

      // With the last flag false, only start equal to end is asserted, a single instant whose date
      // is not checked.
      TimeRange startAligned = GenerateTheme.Range(true, "2020-01-01", "2020-12-31", "2020-12-01", false);
      Assert.Equal(startAligned.Start, startAligned.End);
    }

    [Fact]
    public void SavedCubeMetadataRestoresTheChosenVariable()
    {
      var metadata = new Dictionary<string, string>
      {
        { "VARIABLES", "COUNT,SUM_VALUE" },
        { SpaceTimeCubeViewModel.key_VariableField, "SUM_VALUE" },
        { "num_rows", "10" }, { "num_cols", "12" },
      };
      var vm = new CubeViewModel("cube.nc", metadata, new List<FieldDescription>(), mitaDorType.mitaDorPolygon);

      // Index is 2 even though SUM_VALUE is second in the VARIABLES list.
      Assert.Equal(2, vm.SelectedVariable.Index);
      Assert.True(vm.HasRowsAndColumns());
      Assert.Equal(UGridType.Polygon, vm.GridType);
    }

    [Fact]
    public void CubeTimeStepIsReadTheSameUnderACommaCulture()
    {
      var metadata = new Dictionary<string, string>
      {
        { "left_start_time", "2020-01-01 00:00:00" }, { "right_start_time", "2020-01-01 01:00:00" },
        { "num_time", "2" }, { "time_units", "HOURS" }, { "time_step", "0.5" },
      };
      CultureInfo previous = CultureInfo.CurrentCulture;
      try
      {
        // In de-DE the comma is the decimal separator. Reading "0.5" by the current culture would
        // not give half an hour, so the 00:30 second start shows the step is read
        // culture-independently.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var vm = new CubeViewModel("cube.nc", metadata, new List<FieldDescription>(), mitaDorType.mitaDorPolygon);

        (List<string> starts, _, _, _, _) = vm.GetTimeStrings(null, null);

        // The expected string is formatted with "g" under the same de-DE culture, so the
        // comparison checks the instant, not a fixed text form.
        Assert.Equal(new DateTime(2020, 1, 1, 0, 30, 0).ToString("g"), starts[1]);
      }
      finally
      {
        CultureInfo.CurrentCulture = previous;
      }
    }

    [Fact]
    public void OffsetSavedUnderOneCultureIsRestoredUnderAnother()
    {
      var metadata = new Dictionary<string, string>();
      CultureInfo previous = CultureInfo.CurrentCulture;
      try
      {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Both models get the same metadata dictionary, and the second one is expected to read
        // back the 1.5 written by the first. A value stored with German formatting as 1,5 would
        // not read as 1.5 under en-US.
        new CubeViewModel("cube.nc", metadata, new List<FieldDescription>(), mitaDorType.mitaDorPolygon).Offset = 1.5;

        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        var restored = new CubeViewModel("cube.nc", metadata, new List<FieldDescription>(), mitaDorType.mitaDorPolygon);

        Assert.Equal(1.5, restored.Offset);
      }
      finally
      {
        CultureInfo.CurrentCulture = previous;
      }
    }
  }
}
