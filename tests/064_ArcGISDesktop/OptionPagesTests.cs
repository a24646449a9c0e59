using ArcGIS.Desktop.Internal.MotionImagery.Properties;
using ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV;
using Xunit;

namespace Tests.MotionImagery
{
  public class OptionPagesTests
  {
    // Job: the video search options page writes the geodatabase that the user typed into the user settings
    // when the sheet commits it.
    [Fact]
    public void SearchOptionsPageCommitsTheTypedGeodatabaseToTheSettings()
    {
      var before = Settings.Default.CustomVideoSearchGeodatabase;
      try
      {
        var page = new VideoSearchOptionsViewModel();
        page.SearchGeodatabase = "/data/search.gdb";
        Assert.True(page.IsModified);

        page.CommitInternal();
        Assert.Equal("/data/search.gdb", Settings.Default.CustomVideoSearchGeodatabase);
      }
      finally
      {
        Settings.Default.CustomVideoSearchGeodatabase = before;
      }
    }
  }
}
