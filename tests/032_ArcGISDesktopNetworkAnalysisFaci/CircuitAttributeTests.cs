using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.NetworkAnalysis.Facility;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisFacility
{
  public class CircuitAttributeTests
  {
    // A value outside a range domain is dropped and the field keeps its last value.
    [Fact]
    public void ARangeFieldKeepsItsValueWhenANewOneIsOutOfRange()
    {
      var attribute = CircuitAttribute.CreateRangeCircuitAttribute("Telecom", "Pairs", "Pairs", esriFieldType.esriFieldTypeInteger, 12, 1, 24);

      attribute.Value = 30;
      Assert.Equal(12, attribute.Value);

      attribute.Value = 24;
      Assert.Equal(24, attribute.Value);
    }

    // A date picked outside the range is not taken; one inside becomes the field's value in the
    // picker's display form.
    [Fact]
    public void ADatePickedOutsideTheRangeIsNotTaken()
    {
      var attribute = CircuitAttribute.CreateRangeCircuitAttribute("Telecom", "Installed", "Installed", esriFieldType.esriFieldTypeDate,
        new DateTime(2020, 5, 1), new DateTime(2020, 1, 1), new DateTime(2020, 12, 31));
      object before = attribute.Value;
      Assert.NotNull(before);

      attribute.DateTimePickerHelper.Date = new DateTime(2021, 2, 1);
      Assert.Equal(before, attribute.Value);

      attribute.DateTimePickerHelper.Date = new DateTime(2020, 7, 1);
      Assert.Equal(attribute.DateTimePickerHelper.DisplayValue, attribute.Value);
      Assert.NotEqual(before, attribute.Value);
    }

    // A date with its offset picked on a range-domain timestamp-offset field becomes the field's
    // value.
    [Fact]
    public void ADatePickedOnARangeTimestampOffsetFieldIsTaken()
    {
      var attribute = CircuitAttribute.CreateRangeCircuitAttribute("Telecom", "Placed", "Placed", esriFieldType.esriFieldTypeTimestampOffset,
        null, new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2020, 12, 31, 0, 0, 0, TimeSpan.Zero));

      attribute.DateTimePickerHelper.Date = new DateTime(2020, 7, 1);
      Assert.NotNull(attribute.Value);
      Assert.Equal(attribute.DateTimePickerHelper.DisplayValue, attribute.Value);
    }
  }
}
