using ArcGIS.Desktop.Internal.Mapping.M3D;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  // The 3D mouse options page (its commit goes through the mapping module, which needs WPF, so only
  // what it opens with and how edits mark it are tested here).
  [Collection("Framework model")]
  public class ThreeDInputDeviceOptionsTests
  {
    // Job: the page opens with the stereo cursor step the user's settings hold (read through the display
    // settings model); an edit marks the page modified and is not applied before the commit.
    [Fact]
    public void PageOpensWithTheSavedStereoCursorStepAndKeepsEditsUntilCommit()
    {
      var settings = Settings.Default;
      var before = (settings.UseDefaultStereoCursorZDelta, settings.StereoCursorZDelta);
      try
      {
        settings.UseDefaultStereoCursorZDelta = false;
        settings.StereoCursorZDelta = 4;

        var page = new ThreeDInputDeviceOptionsViewModel();
        Assert.False(page.UseDefaultStereoCursorZDelta);
        Assert.Equal(4, page.StereoCursorZDelta);
        Assert.False(page.IsModified);

        page.StereoCursorZDelta = 5;
        Assert.True(page.IsModified);
        Assert.Equal(4, DisplaySettings.Instance.StereoCursorZDelta);
      }
      finally
      {
        (settings.UseDefaultStereoCursorZDelta, settings.StereoCursorZDelta) = before;
      }
    }

    // A saved mouse model number that names no model opens as the Stealth S4, whose buttons are mapped as a Stealth's.
    [Fact]
    public void UnknownSavedMouseModelOpensAsStealthS4()
    {
      var before = Settings.Default.Default3DMouseType;
      try
      {
        Settings.Default.Default3DMouseType = 42;

        var page = new ThreeDInputDeviceOptionsViewModel();
        Assert.Equal(MouseType.StealthS4, page.MouseType);
        Assert.Equal(DevType.Stealth, page.GetDeviceType(page.MouseType));
      }
      finally
      {
        Settings.Default.Default3DMouseType = before;
      }
    }
  }
}
