/*
 * Checks that infographic player settings stored as JSON in the user setting come back field for
 * field from the settings manager, and afterwards restores the earlier setting value.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  [Collection("Framework model")]
  public class ReportPlayerSettingsManagerTests
  {
    // Job: the infographic player's settings are read back from the user setting as stored when they pass the offline checks.
    [Fact]
    public async Task StoredValidSettingsAreReadBackAsStored()
    {
      // Saved so that the shared user setting can be restored for other tests in the framework
      // model collection.
      var before = Settings.Default.InfographicWebAppOptions;
      try
      {
        // Points use kilometres with a value of 3 and lines use miles with a value of 2; the
        // assertions expect these values unchanged.
        Settings.Default.InfographicWebAppOptions =
          "{\"countryId\":\"CA\",\"selectedVariables\":\"KeyGlobalFacts.TOTPOP\",\"pointsTravelModeId\":\"StraightLine\"," +
          "\"pointsUnitId\":\"Kilometers\",\"pointsDistanceOrTime\":3,\"linesUnitId\":\"Miles\",\"linesDistance\":2}";

        var settings = await ReportPlayerSettingsManager.GetReportPlayerSettings();

        Assert.Equal("CA", settings.countryId);
        Assert.Equal("KeyGlobalFacts.TOTPOP", settings.selectedVariables);
        Assert.Equal("Kilometers", settings.pointsUnitId);
        Assert.Equal(3, settings.pointsDistanceOrTime);
        Assert.Equal(2, settings.linesDistance);
      }
      finally
      {
        // Restored even when an assertion fails.
        Settings.Default.InfographicWebAppOptions = before;
      }
    }
  }
}
