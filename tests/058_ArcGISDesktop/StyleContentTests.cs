using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class StyleContentTests
  {
    // Job: a style's contents are searched and the search is given up: the style no longer shows
    // as loading and the search counts as cancelled.
    [Fact]
    public void GivenUpSearchEndsTheLoading()
    {
      var content = new StyleContentViewModel(StyleItemType.PointSymbol, "", sortByName: true);
      var items = new List<StyleItemInternal>();

      content.Initialize("/styles/given-up.stylx", 32, 10, items);
      bool loadingWhileSearching = content.Loading;
      content.CancelSearch();

      Assert.True(loadingWhileSearching);
      Assert.False(content.Loading);
      Assert.True(content.IsCancelled());
      Assert.Empty(items);
    }
  }
}
