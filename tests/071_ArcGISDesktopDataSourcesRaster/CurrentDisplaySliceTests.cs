/*
 * Checks the current display slice view model against one variable, temp, with three times and two
 * depths. ShowAsync pairs that metadata with a proxy layer whose active slice is passed in, then
 * initializes the view model with the variable list and any dimension extents. The tests then read
 * the values the control offers and what it selects.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class CurrentDisplaySliceTests
  {
    private static MultidimensionalInfoHelper2 Info()
    {
      var helper = new MultidimensionalInfoHelper2();
      helper.Initialize("{\"variables\":[{\"name\":\"temp\",\"description\":\"Temperature\",\"dimensions\":[" +
        "{\"name\":\"StdTime\",\"values\":[\"2000-01-01T00:00:00\",\"2000-02-01T00:00:00\",\"2000-03-01T00:00:00\"]}," +
        "{\"name\":\"Depth\",\"values\":[\"0\",\"10\"]}]}]}");
      return helper;
    }

    private static async Task<CurrentDisplaySliceViewModel> ShowAsync(CIMRasterMultidimensionalDisplayDefinition slice,
      params (string, DimensionValue, DimensionValue)[] extents)
    {
      // Answer keys the proxy by method name, so the layer reports itself multidimensional and
      // returns the given slice from GetActiveSliceAsync; other value-returning members give their
      // type's default.
      var layer = ChangeDetectionPagesTests.Answer<IInternalBasicRasterLayer>(("get_IsMultidimensional", true),
        ("GetActiveSliceAsync", Task.FromResult(slice)));
      var vm = new CurrentDisplaySliceViewModel();
      await vm.InitializeAsync(layer, Info(), new[] { "temp" }, extents.ToList());
      return vm;
    }

    // Job: the display slice control offers the chosen variable's time and depth values, starts at the
    // layer's slice, and steps through the times (wrapping at the ends).
    [Fact]
    public async Task TheSliceControlStartsAtTheLayersSliceAndStepsThroughTimes()
    {
      var slice = new CIMRasterMultidimensionalDisplayDefinition
      {
        VariableName = "temp", HasRangeDimension = true, RangeDimensionName = "Depth", RangeDimensionValue = new CIMRange { Min = 10, Max = 10 }
      };
      var vm = await ShowAsync(slice);

      var times = (ReadOnlyCollection<DimensionValue>)vm.Settings.TimeValues;
      Assert.Equal(3, times.Count);
      Assert.Equal("temp", (string)vm.Settings.SelectedVariable);
      Assert.Equal("Depth", (string)vm.Settings.SelectedRangeDimension);
      // The selected depth comes from the slice's range value: Min 10 picks the "10" entry, not
      // the first one, "0".
      Assert.Equal("10", ((DimensionValue)vm.Settings.SelectedZ).Min);

      // From times[0], true steps forward to times[1]; the two false steps go back to times[0] and
      // then wrap to the last time, times[2].
      vm.Settings.StepThruTimeSliceCmd.Execute(true);
      Assert.Same(times[1], vm.Settings.SelectedTime);
      vm.Settings.StepThruTimeSliceCmd.Execute(false);
      vm.Settings.StepThruTimeSliceCmd.Execute(false);
      Assert.Same(times[2], vm.Settings.SelectedTime);
    }

    // The extent panel's time extent limits the times the control offers.
    [Fact]
    public async Task TheTimeExtentLimitsTheTimesOffered()
    {
      var helper = Info();
      var all = helper.GetDimensionValues("StdTime", true).ToList();
      // With no active slice, the offered times come only from this extent, which spans the second
      // and third times; the first offered time is then selected.
      var vm = await ShowAsync(null, ("StdTime", all[1], all[2]));

      Assert.Equal(all.Skip(1), (ReadOnlyCollection<DimensionValue>)vm.Settings.TimeValues);
      Assert.Equal(all[1], (DimensionValue)vm.Settings.SelectedTime);
    }
  }
}
