using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Geoprocessing.Controls;
using Xunit;

namespace Tests.GeoprocessingControls
{
  // The reclassification control (GPSARemap) keeps a remap table's rows from the parameter's value and writes them back.
  public class ReclassTests
  {
    private sealed class Host : IValueEdit
    {
      public string Updated;
      public Task<string> GetValueAsync(IValueControl paramViewModel) => Task.FromResult<string>(null);
      public void UpdateValue(IValueControl param) => Updated = param.getValueRaw();
      public Task<string> getMetadataAsync(string paramName) => Task.FromResult<string>(null);
      public bool NoLabels() => false;
      public bool add_many(IValueControl param, string[] values) => false;
      public void SetBusy(bool busy) { }
    }

    // Reversing the new values mirrors the New column of the range rows and hands the rewritten remap to the host.
    [Fact]
    public void ReverseNewValues_MirrorsTheNewColumnIntoTheValue()
    {
      var host = new Host();
      var control = new saReclass();
      control.bind(host);
      control.setValueRaw("0 10 1;10 20 2;20 30 3");

      control.OnReverseNewValues.Execute(null);

      Assert.Equal(new int?[] { 3, 2, 1 }, Array.ConvertAll(new[] { 0, 1, 2 }, i => control.RangeItems[i].New));
      Assert.EndsWith("0 10 3;10 20 2;20 30 1 ", host.Updated);
    }
  }
}
