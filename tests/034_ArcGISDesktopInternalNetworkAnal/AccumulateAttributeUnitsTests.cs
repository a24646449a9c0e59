using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class AccumulateAttributeUnitsTests
  {
    // The accumulate drop-down offers cost attributes only, each with the units descriptor its
    // network units map to (the attribute's units sit one above the CIM units).
    [Fact]
    public void CostAttributeGetsItsUnitsDescriptor()
    {
      var item = AccumulateAttributeItemViewModel.AccumulateAttributeItemViewModelFactory(
        new NDXAttribute { Name = "TravelTime", ItemType = NDAttributeItemType.Cost, Units = NDAttributeUnitsType.Minutes }, true, false);
      Assert.Equal(esriNetworkAttributeUnits.esriNAUMinutes, item.NetworkAttributeUnitsDescriptor.EnumValue);
      Assert.Equal(UnitsDomain.Time, item.NetworkAttributeUnitsDescriptor.DomainEnumValue);
      Assert.Null(AccumulateAttributeItemViewModel.AccumulateAttributeItemViewModelFactory(
        new NDXAttribute { Name = "Oneway", ItemType = NDAttributeItemType.Restriction }, true, false));
    }

    // The directions features turn route totals into meters and minutes.
    [Fact]
    public void DirectionsTotalsConvertToMetersAndMinutes()
    {
      Assert.Equal(1000.0, 1.0.EsriNetworkAttributeUnitsToMeters(esriNetworkAttributeUnits.esriNAUKilometers), 6);
      Assert.Equal(120.0, 2.0.EsriNetworkAttributeUnitsToMinutes(esriNetworkAttributeUnits.esriNAUHours), 6);
    }
  }
}
