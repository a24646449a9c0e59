using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Defense;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  [Collection("the module's clearing grids options")] // sets DefenseModule.ClearingGridsOptions
  public class ReferenceGridPageTests
  {
    // Job: the reference grid page, as the options sheet makes it, shows the module's label colour and omitted letters;
    // it takes a start letter upper-cased and refuses one that is omitted.
    [Fact]
    public void TheReferenceGridPageShowsTheOptionsAndRefusesAnOmittedStartLetter()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel { GOOmitLetters = "I,O", ReferenceLabelColor = "#64FF0000" };
      var page = new SheetPage();
      try
      {
        var color = Assert.IsType<CIMRGBColor>(page.ReferenceLabelFontColor);
        Assert.Equal(255, color.R);
        Assert.Equal(100, color.Alpha);
        Assert.Equal("I,O", page.GOOmitLetters);

        page.ReferenceLabelStartAlpha = "b";
        Assert.Equal("B", page.ReferenceLabelStartAlpha);
        Assert.True(page.IsValid);
        Assert.Throws<Exception>(() => page.ReferenceLabelStartAlpha = "o");
        Assert.False(page.IsValid);
      }
      finally { page.Close(); } // as the sheet closes its pages, so its handlers leave the mediator
    }

    // Job: after the start letter is changed on the page, omitted letters holding the new start letter are refused.
    [Fact]
    public void OmittedLettersHoldingTheNewStartLetterAreRefused()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel { GOOmitLetters = "I,O" };
      var page = new SheetPage();
      try
      {
        page.ReferenceLabelStartAlpha = "b";
        Assert.Throws<Exception>(() => page.GOOmitLetters = "B,I");
        Assert.False(page.IsValid);
      }
      finally { page.Close(); }
    }

    private class SheetPage : ReferenceGridPageViewModel { public void Close() => Uninitialize(); }
  }
}
