using System;
using ArcGIS.Desktop.Defense;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  [Collection("the module's clearing grids options")] // both set DefenseModule.ClearingGridsOptions: not side by side
  public class OmitLetterPageTests
  {
    // Job: the grids' omitted letters page takes letters (upper-cased), refuses other characters and the reference
    // grid's start letter, marking itself invalid.
    [Fact]
    public void TheOmitLetterPageTakesLettersAndRefusesOthersAndTheStartLetter()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel { ReferenceLabelStartAlpha = "A" };
      var page = new OmitLetterPageViewModel();
      page.GOOmitLetters = "i,o";
      Assert.Equal("I,O", page.GOOmitLetters);
      Assert.True(page.IsValid);
      Assert.Throws<Exception>(() => page.GOOmitLetters = "I1");
      Assert.False(page.IsValid);
      page.GOOmitLetters = "I";
      Assert.Throws<Exception>(() => page.GOOmitLetters = "A");
      Assert.False(page.IsValid);
    }

    // Job: the page opens with the stored omitted letters while the shared start letter is empty (as options read
    // without one leave it).
    [Fact]
    public void TheOmitLetterPageOpensWhenTheStartLetterIsEmpty()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel { ReferenceLabelStartAlpha = "", GOOmitLetters = "I,O" };
      var page = new SheetPage();
      try
      {
        Assert.Equal("I,O", page.GOOmitLetters);
        Assert.True(page.IsValid);
      }
      finally { page.Close(); }
    }

    private class SheetPage : OmitLetterPageViewModel { public void Close() => Uninitialize(); }
  }
}
