using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class UnitSettingsTests
  {
    // Job: choosing a list's default unit in the unit settings: the chosen record is marked default, the
    // one before is not, and the settings are marked modified.
    [Fact]
    public void ChosenDefaultUnitIsMarkedAndSettingsModified()
    {
      var settings = new UnitSettingsViewModel();
      var mgrs = new LocationDisplayUnitRecord(settings) { PECode = 909000 };
      var usng = new LocationDisplayUnitRecord(settings) { PECode = 909001 };
      settings.LocationUnitsDisplayInfo.Units.Add(mgrs);
      settings.LocationUnitsDisplayInfo.Units.Add(usng);

      mgrs.SetDefaultUnit();
      usng.SetDefaultUnit();

      Assert.Same(usng, settings.LocationUnitsDisplayInfo.DefaultUnit);
      Assert.True(usng.IsDefault);
      Assert.False(mgrs.IsDefault);
      Assert.True(settings.IsModified);
    }

    // A unit not defined (code -1) can't become the default: the default stays as it was.
    [Fact]
    public void UndefinedUnitIsRefusedAsDefault()
    {
      var settings = new UnitSettingsViewModel();
      var meters = new LocationDisplayUnitRecord(settings) { PECode = 9001 };
      var undefined = new LocationDisplayUnitRecord(settings) { PECode = -1 };
      meters.SetDefaultUnit();

      undefined.SetDefaultUnit();

      Assert.Same(meters, settings.LocationUnitsDisplayInfo.DefaultUnit);
      Assert.True(meters.IsDefault);
      Assert.False(undefined.IsDefault);
    }

    // A linear location unit's precision goes into its numeric format as decimal places.
    [Fact]
    public void LinearUnitPrecisionSetsRoundingToDecimals()
    {
      var meters = new LocationDisplayUnitRecord(new UnitSettingsViewModel()) { PECode = 9001 };
      meters.NumericFormat = new ArcGIS.Core.CIM.CIMNumericFormat { RoundingOption = ArcGIS.Core.CIM.esriRoundingOptionEnum.esriRoundNumberOfSignificantDigits, RoundingValue = 3 };

      meters.Precision = 2;

      Assert.Equal(ArcGIS.Core.CIM.esriRoundingOptionEnum.esriRoundNumberOfDecimals, meters.NumericFormat.RoundingOption);
      Assert.Equal(2, meters.NumericFormat.RoundingValue);
    }
  }
}
