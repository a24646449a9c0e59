/*
 * Checks an EnumList that pairs scale bar frequencies with labels by row. It maps rows to values
 * and labels and back, gives the invalid value, an empty label or -1 on a miss, and lets the first
 * row win when two labels are equal.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using Xunit;

namespace Tests.Layouts
{
  public class EnumListTests
  {
    /// <summary>
    /// The third item reuses the label "Divisions" to test duplicate labels; XXInvalidXX is the
    /// value given back on a miss.
    /// </summary>
    private static EnumList<ScaleBarFrequency> Frequencies() => new EnumList<ScaleBarFrequency>(new[] {
      new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.Divisions, "Divisions"),
      new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.MajorDivisions, "Major divisions"),
      new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstMidpoint, "Divisions") }, ScaleBarFrequency.XXInvalidXX);

    [Fact]
    public void APickerRowMapsToItsValueAndLabelAndBack()
    {
      var list = Frequencies();
      Assert.Equal(ScaleBarFrequency.MajorDivisions, list.Value(1));
      Assert.Equal("Major divisions", list.Label(1));
      Assert.Equal(1, list.Index(ScaleBarFrequency.MajorDivisions));
      Assert.Equal(1, list.Index("Major divisions"));
    }

    [Fact]
    public void MissesGiveTheInvalidValueAnEmptyLabelOrMinusOne()
    {
      var list = Frequencies();
      // Both -1 and 3, one past the last of the three rows, fall outside the list.
      Assert.Equal(ScaleBarFrequency.XXInvalidXX, list.Value(-1));
      Assert.Equal(ScaleBarFrequency.XXInvalidXX, list.Value(3));
      Assert.Equal("", list.Label(3));
      Assert.Equal(-1, list.Index(ScaleBarFrequency.Division2));
      // Label lookup is case-sensitive: "major divisions" does not find "Major divisions".
      Assert.Equal(-1, list.Index("major divisions"));
      Assert.Equal(ScaleBarFrequency.XXInvalidXX, list.Value("Nowhere"));
    }

    [Fact]
    public void TheFirstOfTwoEqualLabelsWins()
    {
      var list = Frequencies();
      Assert.Equal(0, list.Index("Divisions"));
      Assert.Equal(ScaleBarFrequency.Divisions, list.Value("Divisions"));
    }
  }
}
