using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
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

    private sealed record Msg(GPMessageType Type, string Text = "", int ErrorCode = 0) : IGPMessage;

    // A task's result fails on an error message, with only the failing messages as its errors.
    [Fact]
    public void TaskResultFailsOnAnErrorMessage()
    {
      IGPResult result = new NATaskItemResult(new IGPMessage[] { new Msg(GPMessageType.Warning), new Msg(GPMessageType.Error) });
      Assert.True(result.IsFailed);
      Assert.False(result.IsCanceled);
      Assert.Equal(1, result.ErrorCode);
      Assert.Single(result.ErrorMessages);
    }
  }
}
