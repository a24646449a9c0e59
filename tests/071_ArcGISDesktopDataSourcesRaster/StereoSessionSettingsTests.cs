using ArcGIS.Desktop.DataSourcesRaster.StereoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class StereoSessionSettingsTests
  {
    // A stereo session's settings written out read back; missing texts come back empty, a missing
    // point as a fresh one, a cursor smaller than 1 as 1, and text that is no JSON as nothing.
    [Fact]
    public void SessionSettingsReadBackWithTheirGaps()
    {
      var settings = new SMSessionSettings { CurrentPairIndex = 3, WhereClause = "OBJECTID < 10", CursorSize = 4 };
      var read = SMSessionSettings.FromStr(settings.ToStr());
      Assert.Equal(3, read.CurrentPairIndex);
      Assert.Equal("OBJECTID < 10", read.WhereClause);
      Assert.Equal(4, read.CursorSize);

      var partial = SMSessionSettings.FromStr("{\"WhereClause\":null,\"CursorPosition\":null,\"CursorSize\":0.5}");
      Assert.Equal(string.Empty, partial.WhereClause);
      Assert.NotNull(partial.CursorPosition);
      Assert.Equal(1, partial.CursorSize);

      Assert.Null(SMSessionSettings.FromStr("not json"));
    }
  }
}
