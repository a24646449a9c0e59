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

    // Job: a type is taken back under another case; a preference loaded without JSON takes a type.
    [Fact]
    public void TypeTakenBackInOtherCaseOrAddedWithoutJson()
    {
      var preference = new AirspaceLinesPreference();
      preference.AddType("Boundary");
      preference.RemoveType("boundary");
      Assert.Empty(preference.Types);
      Assert.False(preference.Modified);

      var loaded = new AirspaceLinesPreference("", "Lines", 1);
      loaded.AddType("Boundary");
      Assert.True(loaded.Modified);
    }

    // Job: an airspace area preference loaded from JSON is modified by its flight level override and by a type
    // taken out under another case, and no longer once the edits are undone.
    [Fact]
    public void AreaOverrideAndTypeEditsAreModifiedUntilUndone()
    {
      const string json = "{\"name\":\"A\",\"type\":\"AirspaceArea\",\"tags\":[],\"filter\":\"\",\"highlevel\":999,"
        + "\"lowlevel\":0,\"units\":\"FlightLevel\",\"flightleveloverride\":\"None\",\"types\":[\"Class A\"]}";
      var area = new AirspaceAreaPreference(json, "Area", 1);
      Assert.False(area.Modified);

      area.SetAreaFLOverride("FL100");
      Assert.True(area.Modified);
      area.UndoChanges();
      Assert.False(area.Modified);

      area.RemoveType("class a");
      Assert.Empty(area.Types);
      Assert.True(area.Modified);
    }
  }
}
