using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class SpectralLibrarySortTests
  {
    public class Node
    {
      public string Name { get; set; }
      public List<Node> Children { get; set; }
    }

    [Fact]
    public void HeaderSortOrdersTheLibrarysSamplesByTheColumnsProperty()
    {
      var root = new Node { Children = new List<Node> { new Node { Name = "b" }, new Node { Name = "c" }, new Node { Name = "a" } } };
      var adapter = new DefaultSpecLibTreeViewItemAdapter { ChildrenPath = nameof(Node.Children) };

      adapter.SortDescription = new SortDescription(nameof(Node.Name), ListSortDirection.Descending);
      Assert.Equal(new[] { "c", "b", "a" }, adapter.GetChildren(null, root).Cast<Node>().Select(n => n.Name));

      adapter.SortDescription = null;
      Assert.Equal(new[] { "b", "c", "a" }, adapter.GetChildren(null, root).Cast<Node>().Select(n => n.Name));
    }
  }
}
