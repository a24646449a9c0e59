using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ElevationSourceDataSourcePropertiesTests
  {
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: the elevation source page lists its source's properties, one row each, marked broken when the source is not valid.
    [Fact]
    public async Task TheSourcesPropertiesAreListedWithTheSourcesValidity()
    {
      var rows = new DatasourcePropertiesViewModel();

      await rows.InitializeAsync(new PropertySet().Add("Data Type", "Raster").Add("Columns", 1024), null, null, false);

      Assert.Equal(new[] { "Data Type", "Columns" }, rows.DataSourceProperties.Select(r => r.PropertyName));
      Assert.Equal("1024", rows.DataSourceProperties[1].PropertyValue);
      Assert.All(rows.DataSourceProperties, r => Assert.False(r.IsDataSourceValid));
    }
  }
}
