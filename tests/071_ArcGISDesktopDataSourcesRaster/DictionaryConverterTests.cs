using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster;
using Newtonsoft.Json;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class DictionaryConverterTests
  {
    // A dictionary's null values, arrays of numbers and nested dictionaries of plain values are
    // written out whole, so the JSON reads back to the same entries.
    [Fact]
    public void DictionaryWithNullsNumberArraysAndTypedDictionariesIsWrittenWhole()
    {
      var values = new Dictionary<string, object>
      {
        { "name", null },
        { "bands", new[] { 1, 2, 3 } },
        { "stats", new Dictionary<string, int> { { "min", 0 } } },
        { "valid", true },
      };

      string json = JsonConvert.SerializeObject(values, new DictionaryConverter());

      Assert.Equal("{\"name\":null,\"bands\":[1,2,3],\"stats\":{\"min\":0},\"valid\":true}", json);
    }
  }
}
