using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.ArcGISDesktopSearchExtractLocations
{
  public class ItemIndexSearcherTests
  {
    // A search over the items of a folder finds those whose names hold the text, leaves out the
    // excluded folder, and hands the results on a page at a time.
    [Fact]
    public async Task SearchingAFolderFindsItsMatchingItemsPageByPage()
    {
      string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(Path.Combine(folder, "roads.gdb"));
      Directory.CreateDirectory(Path.Combine(folder, "old"));
      File.WriteAllText(Path.Combine(folder, "roads.shp"), "");
      File.WriteAllText(Path.Combine(folder, "rivers.shp"), "");
      File.WriteAllText(Path.Combine(folder, "old", "roads_1990.shp"), "");
      try
      {
        var results = new List<SearchResult>();
        var searcher = new ItemIndexSearcher { Callback = results.Add };
        var parameters = new List<KeyValuePair<string, string>>
        {
          new KeyValuePair<string, string>("catalogpath", folder),
          new KeyValuePair<string, string>("-catalogpath", Path.Combine(folder, "old")),
        };

        await searcher.SearchAsync("ROADS", false, true, 0, 1, parameters, new List<KeyValuePair<string, string>>(),
                                   new List<KeyValuePair<string, string>>(), false, "token");
        await searcher.SearchMoreAsync(results[0].NextStart, 1, "token");

        Assert.Equal(2, results.Count);
        Assert.All(results, result => Assert.Equal(2, result.TotalCount));
        var items = results.SelectMany(result => result).OrderBy(item => item.name).ToList();
        Assert.Equal(new[] { "roads.gdb", "roads.shp" }, items.Select(item => item.name));
        Assert.Equal("folder_general", items[0].typeID);
        Assert.Equal("file_shp", items[1].typeID);
        Assert.Equal("roads", items[1].title);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }
  }
}
