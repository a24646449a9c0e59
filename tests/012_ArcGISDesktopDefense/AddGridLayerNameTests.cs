using System;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class AddGridLayerNameTests
  {
    // Job: the new grid layer's name dialog starts with the default name and refuses a name that is no feature class
    // name, keeping what was typed.
    [Fact]
    public void TheNameDialogRefusesAnInvalidNameButKeepsIt()
    {
      var dialog = new AddGridLayerNameViewModel("Grid_1");
      Assert.Equal("Grid_1", dialog.InputLayerName);
      Assert.Throws<Exception>(() => dialog.InputLayerName = "1 grid");
      Assert.Equal("1 grid", dialog.InputLayerName);
    }
  }
}
