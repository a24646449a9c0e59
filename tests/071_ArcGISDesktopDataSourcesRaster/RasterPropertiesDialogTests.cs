/*
 * Builds a source property set of raster information and extent, hands it to the dialog through an
 * Engine, and checks the rows the dialog lists. A second dialog gets an Engine that returns null
 * and must show as broken. Properties keeps its pairs in a list, so the rows follow the order they
 * were added. Any Engine call other than QueryRasterSourceInfo throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterPropertiesDialogTests
  {
    // The raster properties dialog lists the engine's source info of a raster (its raster information
    // rows in the engine's order and its extent as top, bottom, left, right); a raster the engine
    // can't describe shows as broken.
    [Fact]
    public async Task TheDialogListsTheRastersSourceInfo()
    {
      var info = new Properties();
      info.AddKeyValue("Columns", 100.0);
      info.AddKeyValue("BandCount", 3);
      var extent = new Properties();
      extent.AddKeyValue("Left", 0.0);
      extent.AddKeyValue("Right", 20.0);
      extent.AddKeyValue("Top", 10.0);
      extent.AddKeyValue("Bottom", 0.0);
      var source = new Properties();
      source.AddKeyValue("RasterInfo", info);
      source.AddKeyValue("ExtentInfo", extent);

      var dialog = new RasterPropertiesDialogViewModel();
      // The Engine returns the same source set whatever id it is asked for, so the id 7 and the
      // name and path do not choose the data.
      await dialog.InitializeAsync(new Engine(source), 7, "dem", "/data/dem.tif");
      var broken = new RasterPropertiesDialogViewModel();
      // A null source set is the only difference from the first dialog, and it is what makes this
      // one broken.
      await broken.InitializeAsync(new Engine(null), 8, "gone", "/data/gone.tif");

      Assert.False(dialog.IsBroken);
      Assert.False(dialog.PropertiesVM.IsLoading);
      Assert.Equal(new[] { "Columns", "BandCount" }, dialog.PropertiesVM.RasterInfo.Select(r => (string)r.Name));
      // Index 1 is BandCount, the second pair added, stored as the int 3.
      Assert.Equal(3, (int)dialog.PropertiesVM.RasterInfo[1].Value);
      // The extent was added as left 0, right 20, top 10, bottom 0, but the rows read top, bottom,
      // left, right: 10, 0, 0, 20.
      Assert.Equal(new[] { 10.0, 0.0, 0.0, 20.0 }, dialog.PropertiesVM.Extent.Select(r => (double)r.Value));
      Assert.True(broken.IsBroken);
    }

    private sealed class Properties : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _pairs = new List<KeyValuePair<string, object>>();
      public int Count() => _pairs.Count;
      /// <summary>
      /// Position p is the p-th pair still in the list; SetValue removes the key and adds it again,
      /// which moves it to the end.
      /// </summary>
      public void GetKeyValue(int p, out string key, out object value) { key = _pairs[p].Key; value = _pairs[p].Value; }
      /// <summary>
      /// A missing key yields the default pair, whose Value is null.
      /// </summary>
      public object GetValue(string Key) => _pairs.FirstOrDefault(p => p.Key == Key).Value;
      public bool ContainsKey(string key) => _pairs.Any(p => p.Key == key);
      public void AddKeyValue(string key, object value) => _pairs.Add(new KeyValuePair<string, object>(key, value));
      public void SetValue(string key, object value) { RemoveKey(key); AddKeyValue(key, value); }
      public void RemoveKey(string key) => _pairs.RemoveAll(p => p.Key == key);
    }

    private sealed class Engine : IRasterInfoHelper
    {
      private readonly INativePropertySet _sourceInfo;
      public Engine(INativePropertySet sourceInfo) { _sourceInfo = sourceInfo; }
      /// <summary>
      /// The id is ignored; the set given to the constructor is returned, null included.
      /// </summary>
      public INativePropertySet QueryRasterSourceInfo(long id) => _sourceInfo;
      public RasterInfo GetRasterInfo(long id) => throw new NotSupportedException();
      public object GetRasterProperty(long id, string name) => throw new NotSupportedException();
      public object GetRasterBandProperty(long id, string name, int bandIndex) => throw new NotSupportedException();
      public object GetRasterKeyProperty(long id, string name) => throw new NotSupportedException();
      public object GetRasterBandKeyProperty(long id, string name, int bandIndex) => throw new NotSupportedException();
      public IRasterFunctionInputTable GetRasterAttributeTable(long id) => throw new NotSupportedException();
      public IReadOnlyList<Field> GetRasterAttributeTableFields(long id) => throw new NotSupportedException();
      public IReadOnlyList<Field> GetCatalogFieldsIfCollection(long id) => throw new NotSupportedException();
      public object[] QueryUniqueValues(long id, string fieldName) => throw new NotSupportedException();
    }
  }
}
