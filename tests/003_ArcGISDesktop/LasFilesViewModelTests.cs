using ArcGIS.Desktop.Internal.Analyst3D.PropertyPages;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using Xunit;

namespace Tests.Analyst3D
{
  // The LAS dataset files page fills a file row a column at a time from the engine's files table (its text, in LasFileStatsIndex order).
  public class LasFilesViewModelTests
  {
    [Fact]
    public void AFileRowReadsTheEnginesColumnsAndIgnoresOthers()
    {
      var row = new StatsFileItem(null);

      row.SetPropsFromIndex((int)LasFileStatsIndex.FileIndex, "3");
      row.SetPropsFromIndex((int)LasFileStatsIndex.Name, "tile_3.las");
      row.SetPropsFromIndex((int)LasFileStatsIndex.PointCount, "1,234,567");
      row.SetPropsFromIndex((int)LasFileStatsIndex.Version, "1.4");
      row.SetPropsFromIndex(99, "ignored");

      Assert.Equal(3, row.FileIndex);
      Assert.Equal("tile_3.las", row.Name);
      Assert.Equal(1234567, row.PointCount);
      Assert.Equal(1.4f, row.Version);
    }

    // A file index or elevation the engine leaves blank keeps its "unknown" value, so the row
    // opens no other file's details and shows no false elevation.
    [Fact]
    public void ABlankFileIndexOrElevationStaysUnknown()
    {
      var row = new StatsFileItem(null);

      row.SetPropsFromIndex((int)LasFileStatsIndex.FileIndex, "");
      row.SetPropsFromIndex((int)LasFileStatsIndex.ZMin, "");
      row.SetPropsFromIndex((int)LasFileStatsIndex.ZMax, "");

      Assert.Equal(-1, row.FileIndex);
      Assert.Equal(double.MinValue, row.ZMin);
      Assert.Equal(double.MaxValue, row.ZMax);
    }
  }
}
