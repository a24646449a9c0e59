using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Tools;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisFacility
{
  // The connectivity pane's job: a network element as the service describes it (a property set) becomes the
  // element info that the pane's menu commands (flash, zoom, pan, select) locate it by.
  public class ConnectivityInfoTests
  {
    private static PropertySetProperty Property(string key, object value) => new PropertySetProperty { Key = key, Value = value };

    [Fact]
    public void AnElementReadFromTheServiceIsLocatedByItsMapClassAndObjectID()
    {
      var description = new PropertySet
      {
        PropertyArray = new[]
        {
          Property("ElementType", 1), Property("SourceID", 5), Property("SourceClassID", 12), Property("SourceOID", 4071L),
          Property("EID", "88"), Property("ElementGuid", "2c0f7a51-3e7c-4c43-9b38-0f1d5d2f6f10"), Property("TerminalID", 2)
        }
      };

      var element = new NetworkElement(description, 3, "CIMPATH=map/utility_network.xml");
      var info = new NetElementInfo(element);

      Assert.Equal(ElementType.esriETJunction, info.ElementType);
      Assert.Equal(3, info.MapID);
      Assert.Equal(12, info.ClassID);
      Assert.Equal(4071L, info.OID);
      Assert.Equal(88L, info.EID);
      Assert.True(info.IsValid());
    }

    // An element the service gives no network element id for can still be located, but is not valid.
    [Fact]
    public void AnElementWithoutANetworkElementIDIsNotValid()
    {
      var description = new PropertySet
      {
        PropertyArray = new[] { Property("SourceID", 5), Property("SourceClassID", 12), Property("SourceOID", 4071L) }
      };

      var info = new NetElementInfo(new NetworkElement(description, 3, "CIMPATH=map/utility_network.xml"));

      Assert.True(info.CanBeValid());
      Assert.False(info.IsValid());
    }
  }
}
