using ArcGIS.Desktop.Defense;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  [Collection("the module's clearing grids options")] // sets DefenseModule.ClearingGridsOptions
  public class GridLinePageTests
  {
    // Job: the grid line page refuses a size of 0.1 or less and on commit stores the colour as hex, the size and the
    // chosen style by path and key. (Its loading and preview use WPF images, so
    // without WPF the page starts unloaded.)
    [Fact]
    public void TheGridLinePageCommitsTheGridSymbol()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel();
      var page = new SheetPage();
      page.GridSymbolSize = 0.1;
      Assert.Equal(0, page.GridSymbolSize);
      page.GridSymbolSize = 3;
      page.GridSymbolStyleItem = new SymbolStyleItem { StylePath = "styles/grid.stylx", Key = "solid_1" };
      // The options are stored before the project is marked changed; without WPF the project can't be reached.
      try { page.Commit(); } catch (System.IO.FileNotFoundException) { }

      var options = DefenseModule.ClearingGridsOptions;
      Assert.Equal("#64000000", options.GridSymbolColor); // no colour chosen
      Assert.Equal(3, options.GridSymbolSize);
      Assert.Equal("styles/grid.stylx", options.GridSymbolStylePath);
      Assert.Equal("solid_1", options.GridSymbolStyleKey);
    }

    private class SheetPage : GridLinePageViewModel { public void Commit() => CommitAsync().Wait(); }
  }
}
