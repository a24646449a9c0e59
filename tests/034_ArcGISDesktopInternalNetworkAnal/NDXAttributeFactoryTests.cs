/*
 * Checks that NAStructFactory.NDXAttributeFactory takes the data type and units domain of the
 * NDXAttribute it builds from the interop source, using a stub source that describes a double,
 * time-domain attribute.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class NDXAttributeFactoryTests
  {
    /// <summary>
    /// Every getter returns a constant, so the factory's result depends only on these values; the
    /// item type and units are zero and the parameter payload is null.
    /// </summary>
    private sealed class DoubleTimeAttribute : INDXAttributeInterop
    {
      public string GetName() => "TravelTime";
      public short GetItemTypeEnumValue() => 0;
      public short GetDataTypeEnumValue() => (short)NDAttributeDataType.Double;
      public short GetUnitsDomainEnumValue() => (short)NDAttributeUnitsDomainType.Time;
      public short GetUnitsEnumValue() => 0;
      public bool GetIsTimeAware() => false;
      public bool GetIsNonAdjustableTemporal() => false;
      public ICIMPayload GetParameterArrayPayload() => null;
    }

    // An attribute read from the network keeps its own data type and units domain.
    [Fact]
    public void AttributeRecordKeepsItsUnitsDomain()
    {
      NDXAttribute attribute = NAStructFactory.NDXAttributeFactory(new DoubleTimeAttribute());
      Assert.Equal(NDAttributeDataType.Double, attribute.DataType);
      Assert.Equal(NDAttributeUnitsDomainType.Time, attribute.UnitsDomain);
    }
  }
}
