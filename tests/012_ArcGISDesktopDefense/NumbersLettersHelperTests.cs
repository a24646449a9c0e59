using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class NumbersLettersHelperTests
  {
    // Rule: grid cells are lettered in the chosen format without the omitted letters, and a label goes back to its
    // position; a label outside the format is refused.
    [Fact]
    public void CellsAreLetteredInTheFormatWithoutOmittedLettersAndBack()
    {
      var excel = new NumbersLettersHelper(LetteringFormat.LetteringFormatExcel, "I,O");
      Assert.Equal("J", excel.NumberToLetter(9));
      Assert.Equal("AA", excel.NumberToLetter(25));
      Assert.Equal(25, excel.LetterToNumber("AA"));
      Assert.False(excel.ValidAlpha("AI"));
      Assert.Equal("", excel.NumberToLetter(0));

      var grid = new NumbersLettersHelper(LetteringFormat.LetteringFormatGrid, "");
      Assert.Equal("AB", grid.NumberToLetter(2));
      Assert.Equal("AAA", grid.NumberToLetter(677));
      Assert.Equal(677, grid.LetterToNumber("AAA"));

      var altGrid = new NumbersLettersHelper(LetteringFormat.LetteringFormatAltGrid, "");
      Assert.Equal("AAA", altGrid.NumberToLetter(27));
      Assert.Equal(28, altGrid.LetterToNumber("BBB"));
      Assert.False(altGrid.ValidAlpha("AB"));
    }
  }
}
