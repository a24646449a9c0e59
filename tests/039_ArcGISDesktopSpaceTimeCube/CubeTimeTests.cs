using System;
using System.Collections.Generic;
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
      TimeRange whole = GenerateTheme.Range(false, "2020-01-01", "2020-12-31", "2020-12-01", true);
      Assert.Equal(new DateTime(2020, 1, 1), whole.Start);
      Assert.Equal(new DateTime(2020, 12, 31), whole.End);

      TimeRange endAligned = GenerateTheme.Range(true, "2020-01-01", "2020-12-31", "2020-12-01", true);
      Assert.Equal(new DateTime(2020, 12, 1), endAligned.Start);
      Assert.Equal(new DateTime(2020, 12, 31), endAligned.End);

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

      Assert.Equal(2, vm.SelectedVariable.Index);
      Assert.True(vm.HasRowsAndColumns());
      Assert.Equal(UGridType.Polygon, vm.GridType);
    }
  }
}
