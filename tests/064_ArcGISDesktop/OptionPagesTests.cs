using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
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

    // A workspace update answers only for its own map and key, and only with a value of the asked type.
    [Fact]
    public void WorkspaceUpdateAnswersOnlyForItsMapKeyAndType()
    {
      var e = new FMVWorkspaceUpdatedEventArgs("CIMPATH=map/map1.json", Constants.Key_TimeSyncUpdateFrequency, 5);

      Assert.True(e.TryGetUpdatedValue("CIMPATH=map/map1.json", Constants.Key_TimeSyncUpdateFrequency, out int frequency));
      Assert.Equal(5, frequency);
      Assert.False(e.TryGetUpdatedValue("CIMPATH=map/map2.json", Constants.Key_TimeSyncUpdateFrequency, out int _));
      Assert.False(e.TryGetUpdatedValue("CIMPATH=map/map1.json", Constants.Key_DateTimeFormat, out int _));
      Assert.False(e.TryGetUpdatedValue("CIMPATH=map/map1.json", Constants.Key_TimeSyncUpdateFrequency, out bool _));
    }
  }
}
