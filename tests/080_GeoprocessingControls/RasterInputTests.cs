using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Geoprocessing.Controls;
using Xunit;

namespace Tests.GeoprocessingControls
{
  // The raster input control: its paths are read for the raster type that the parameter it depends on names, and
  // paths changed in its data source info are handed back to the tool as the value.
  public class RasterInputTests
  {
    private sealed class Host : IValueEdit
    {
      public IValueControl[] Dependencies = Array.Empty<IValueControl>();
      public readonly List<string> Updates = new List<string>();
      public Task<string> GetValueAsync(IValueControl paramViewModel) => Task.FromResult<string>(null);
      public void UpdateValue(IValueControl param) => Updates.Add(param.getValueRaw());
      public Task<string> getMetadataAsync(string paramName) => Task.FromResult<string>(null);
      public bool NoLabels() => false;
      public bool add_many(IValueControl param, string[] values) => false;
      public IValueControl[] GetDependency(IValueControl from) => Dependencies;
      public void SetBusy(bool busy) { }
    }

    [Fact]
    public void Value_IsReadAsPathsOfTheRasterType_AndEditedPathsGoBack()
    {
      var type = new rasterType();
      type.setValueRaw("Raster Dataset");
      var host = new Host { Dependencies = new IValueControl[] { type } };
      var input = new rasterInput();
      input.bind(host);

      input.setValueRaw(@"C:\data\a.tif;C:\data\b.tif");
      Assert.Equal("Raster Dataset", input.RasterTypeDataSourceInfo.RasterTypeName);
      Assert.Equal(new[] { @"C:\data\a.tif", @"C:\data\b.tif" }, input.RasterTypeDataSourceInfo.Paths);
      Assert.Empty(host.Updates);

      input.RasterTypeDataSourceInfo.Paths = new List<string> { @"C:\data\c.tif" };
      Assert.Equal(@"C:\data\c.tif", input.Value);
      Assert.Equal(new[] { @"C:\data\c.tif" }, host.Updates);
    }
  }
}
