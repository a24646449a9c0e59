using System.Linq;
using ArcGIS.Desktop.DefenseMapping.Internal.Models;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using Xunit;

namespace Tests.ArcGISDesktopDefenseMapping
{
  public class SettingsValidationTests
  {
    // Job: the populate angle settings take a comma-separated field list; a space anywhere is an error
    // on that property, and a corrected value clears it.
    [Fact]
    public void AngleFieldsWithASpaceAreFlaggedUntilCorrected()
    {
      var settings = new PopulateAngleSettings();

      settings.AngleFields = "AOO, DOF";
      Assert.True(settings.HasErrors);
      Assert.Equal(PopulateAngleResource.ValidationNoSpaces, settings.GetErrors(nameof(PopulateAngleSettings.AngleFields)).Cast<string>().Single());

      settings.AngleFields = "AOO,DOF";
      Assert.False(settings.HasErrors);
    }

    // Rule: an area bound that does not parse gets only the not-a-number message (no sign check),
    // and a negative one the less-than-zero message.
    [Fact]
    public void AnAreaBoundMustBeANumberOfZeroOrMore()
    {
      var settings = new StructureSettings();
      var name = nameof(StructureSettings.PointAreaLessThan);

      settings.PointAreaLessThan = "abc";
      Assert.Equal(new[] { CreateStructureViewRes.ValidationMustBeANumber }, settings.GetErrors(name).Cast<string>());

      settings.PointAreaLessThan = "-1";
      Assert.Equal(new[] { CreateStructureViewRes.ValidationLessThanZero }, settings.GetErrors(name).Cast<string>());

      settings.PointAreaLessThan = "12";
      Assert.False(settings.HasErrors);
    }
  }
}
