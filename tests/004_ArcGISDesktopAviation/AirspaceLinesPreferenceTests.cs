using ArcGIS.Desktop.Aviation.Models.PreferenceModels;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class AirspaceLinesPreferenceTests
  {
    // Job: an airspace lines preference is modified while its types differ from the loaded ones, and no longer once
    // the edit is taken back.
    [Fact]
    public void TypeEditIsModifiedUntilTakenBack()
    {
      var preference = new AirspaceLinesPreference();
      Assert.False(preference.Modified);

      preference.AddType("Boundary");
      Assert.True(preference.Modified);

      preference.RemoveType("Boundary");
      Assert.False(preference.Modified);
    }
  }
}
